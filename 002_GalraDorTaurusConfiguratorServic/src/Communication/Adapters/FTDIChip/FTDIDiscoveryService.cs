/*
 * Enumerates the FTDI chips attached to the machine and turns the usable ones into AdapterInfo
 * records for the channel services. Each call creates a fresh driver object, reads the device
 * count and list, and keeps only X-series chips. It hands each remaining entry to one of
 * FTDIAdapter's parsers, which drop entries whose serial numbers they do not accept. Nothing is
 * cached, so every call reflects the devices present at that moment.
 */
using GalraDor.TaurusConfigurator.Services.Communication.Channels;
using System.Collections.Generic;

namespace GalraDor.TaurusConfigurator.Services.Communication.Adapters.FTDIChip
{
    public class FTDIDiscoveryService
    { 
        #region Public Functions

        public AdapterInfo[] GetAvailableAdapters()
        {
            uint numOfDevices = 0;
            var ftdi = new FTD2XX_NET.FTDI();

            ftdi.GetNumberOfDevices(ref numOfDevices).EnsureSuccess();

            // With no devices attached an empty array is returned before the list is requested;
            // any driver failure throws ChannelException.
            if (numOfDevices == 0)
                return new ChannelInfo[]{};

            var allDevices = new FTD2XX_NET.FTDI.FT_DEVICE_INFO_NODE[numOfDevices];

            ftdi.GetDeviceList(allDevices).EnsureSuccess();

            var adaptersInfos = new List<AdapterInfo>();
            foreach (var deviceInfo in allDevices)
            {
                // Chips of other types are skipped before their serial numbers are parsed.
                if (deviceInfo.Type != FTD2XX_NET.FTDI.FT_DEVICE.FT_DEVICE_X_SERIES)
                    continue;

                var adapterInfo = FTDIAdapter.TryGetAdapterInfo(deviceInfo);
                if (adapterInfo != null)
                {
                    adaptersInfos.Add(adapterInfo);
                }
            }

            return adaptersInfos.ToArray();
        }

        public AdapterInfo[] GetUnknownAdapters()
        {
            uint numOfDevices = 0;
            var ftdi = new FTD2XX_NET.FTDI();

            ftdi.GetNumberOfDevices(ref numOfDevices).EnsureSuccess();

            if (numOfDevices == 0)
                return new ChannelInfo[] { };

            var allDevices = new FTD2XX_NET.FTDI.FT_DEVICE_INFO_NODE[numOfDevices];

            ftdi.GetDeviceList(allDevices).EnsureSuccess();

            var adaptersInfos = new List<AdapterInfo>();
            foreach (var deviceInfo in allDevices)
            {
                if (deviceInfo.Type != FTD2XX_NET.FTDI.FT_DEVICE.FT_DEVICE_X_SERIES)
                    continue;

                // Differs from GetAvailableAdapters only in parsing the serial number with
                // TryGetUnknownAdapterInfo.
                var adapterInfo = FTDIAdapter.TryGetUnknownAdapterInfo(deviceInfo);
                if (adapterInfo != null)
                {
                    adaptersInfos.Add(adapterInfo);
                }
            }

            return adaptersInfos.ToArray();
        }


        /// <summary>
        /// Enumerates the devices again and returns the first whose Moniker equals the serial
        /// number exactly, with case counted, or null when none matches.
        /// </summary>
        public AdapterInfo TryGetAdapterInfo(string serialNumber)
        {
            System.Diagnostics.Debug.Assert(serialNumber != null);
            var availableAdapters = GetAvailableAdapters();

            foreach (var availableAdapter in availableAdapters)
            {
                if (availableAdapter.Moniker.Equals(serialNumber))
                {
                    return availableAdapter;
                }
            }

            return null;
        }
        #endregion
    }
}
