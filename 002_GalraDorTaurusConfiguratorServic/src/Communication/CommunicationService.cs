/*
 * Owns one discovery service per adapter kind and the four channel services built on them, and
 * hands out a Channel for a target endpoint. A single FTDI discovery service is shared by both USB
 * services. The TI Bluetooth LE adapter backs the dongle BLE service, and the ST adapter backs the
 * network-device BLE service. GetChannel routes purely on the endpoint's ChannelInfo.ChannelType.
 */
using GalraDor.TaurusConfigurator.Services.Communication.Adapters.FTDIChip;
using GalraDor.TaurusConfigurator.Services.Communication.Channels;
using GalraDor.TaurusConfigurator.Services.Communication.Channels.DongleBLE;
using GalraDor.TaurusConfigurator.Services.Communication.Channels.DongleUSB;
using GalraDor.TaurusConfigurator.Services.Communication.Channels.NetworkDeviceBLE;
using GalraDor.TaurusConfigurator.Services.Communication.Channels.NetworkDeviceUSB;

namespace GalraDor.TaurusConfigurator.Services.Communication
{
    public class CommunicationService : ICommunicationService
    {
		private readonly FTDIDiscoveryService      _ftdiService;
		private readonly Adapters.BluetoothLE_TI.BluetoothLEDiscoveryService _bluetoothLE_TI_Service;
		private readonly Adapters.BluetoothLE_ST.BluetoothLEDiscoveryService _bluetoothLE_ST_Service;

		public NetworkDeviceUSBService             NetworkDeviceUSB { get; }
		public DongleUSBService                    DongleUSB { get; }
		public DongleBLEService                    DongleBLE { get; }
		public NetworkDeviceBLEService             NetworkDeviceBLE { get; }

		/// <summary>
		/// The discovery services must exist before the channel services, since each channel
		/// service takes one in its constructor.
		/// </summary>
		public CommunicationService(IDispatcherService dispatcher)
		{
            _ftdiService = new FTDIDiscoveryService();
			_bluetoothLE_TI_Service = new Adapters.BluetoothLE_TI.BluetoothLEDiscoveryService(dispatcher);
			_bluetoothLE_ST_Service = new Adapters.BluetoothLE_ST.BluetoothLEDiscoveryService(dispatcher);

			NetworkDeviceUSB = new NetworkDeviceUSBService(_ftdiService);
			DongleUSB        = new DongleUSBService(_ftdiService);

			DongleBLE        = new DongleBLEService(_bluetoothLE_TI_Service);
			NetworkDeviceBLE = new NetworkDeviceBLEService(_bluetoothLE_ST_Service);
		}

		public Channel GetChannel(TargetEndpointInfo endpointInfo)
		{
			switch (endpointInfo.ChannelInfo.ChannelType)
			{
				case ChannelType.NetworkDeviceUSB:
					return NetworkDeviceUSB.GetChannel(endpointInfo);

				case ChannelType.DongleUSB:
					return DongleUSB.GetChannel(endpointInfo);

				case ChannelType.DongleBLE:
					return DongleBLE.GetChannel(endpointInfo);
				
				case ChannelType.NetworkDeviceBLE:
					return NetworkDeviceBLE.GetChannel(endpointInfo);

				// A channel type without a case yields null rather than an exception, so callers
				// must check the result.
				default:
					return null;
			}
		}
	}

}
