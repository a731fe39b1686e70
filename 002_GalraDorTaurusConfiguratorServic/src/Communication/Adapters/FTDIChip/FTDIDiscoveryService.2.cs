namespace GalraDor.TaurusConfigurator.Services.Communication.Adapters.FTDIChip
{
    using System.Collections.Generic;
    using System.Diagnostics;

    using GalraDor.TaurusConfigurator.Services.Communication.Adapters;
    using GalraDor.TaurusConfigurator.Services.Communication.Channels;

    /// <summary>
    /// Discovery Service for FTDI based adapters.
    /// </summary>
    public class FTDIDiscoveryService
    {
        /// <summary>
        /// Gets the available adapters.
        /// </summary>
        /// <returns>Returns an array of type AdapterInfo.</returns>
        public AdapterInfo[] GetAvailableAdapters()
        {
            uint numDevs = 0;
            var device = new FTD2XX_NET.FTDI();
							
            // Determine the number of FTDI devices connected to the machine
            FTD2XXHelper.EnsureSuccess(device.GetNumberOfDevices(ref numDevs));

            if (numDevs == 0)
            {
                // An empty ChannelInfo array is returned, which implies ChannelInfo derives from
                // AdapterInfo.
                return new ChannelInfo[0];
            }

            var devices = new FTD2XX_NET.FTDI.FT_DEVICE_INFO_NODE[numDevs];
			
            // Get the device information list for the connected devices
            FTD2XXHelper.EnsureSuccess(device.GetDeviceList(devices));

            var adapters = new List<AdapterInfo>();

            foreach (var dev in devices)
            {
                // Only X-series and 232R chips are considered; other FTDI chips are ignored.
                if (dev.Type == FTD2XX_NET.FTDI.FT_DEVICE.FT_DEVICE_X_SERIES ||
                    dev.Type == FTD2XX_NET.FTDI.FT_DEVICE.FT_DEVICE_232R)
                {
                    var ainfo = FTDIAdapter.TryGetAdapterInfo(dev);
                    if (ainfo != null)
                    {
                        adapters.Add(ainfo);
                    }
                }
            }

            return adapters.ToArray();
        }

        /// <summary>
        /// Gets the available unknown device adapters.
        /// </summary>
        /// <returns>Returns an array of type AdapterInfo.</returns>
        public AdapterInfo[] GetUnknownAdapters()
        {
            uint numDevs = 0;
            var device = new FTD2XX_NET.FTDI();

            // Determine the number of FTDI devices connected to the machine
            FTD2XXHelper.EnsureSuccess(device.GetNumberOfDevices(ref numDevs));

            if (numDevs == 0)
            {
                return new ChannelInfo[0];
            }

            var devices = new FTD2XX_NET.FTDI.FT_DEVICE_INFO_NODE[numDevs];

            // Get the device information list for the connected devices
            FTD2XXHelper.EnsureSuccess(device.GetDeviceList(devices));

            var adapters = new List<AdapterInfo>();

            foreach (var dev in devices)
            {
                // Unknown devices are searched only among X-series chips.
                if (dev.Type == FTD2XX_NET.FTDI.FT_DEVICE.FT_DEVICE_X_SERIES)
                {
                    var ainfo = FTDIAdapter.TryGetUnknownAdapterInfo(dev);
                    if (ainfo != null)
                    {
                        adapters.Add(ainfo);
                    }
                }
            }

            return adapters.ToArray();
        }

        /// <summary>
        /// Tries to retrieve adapter info.
        /// </summary>
        /// <param name="serialNumber">The serial number.</param>
        /// <returns>Returns an instance of type AdapterInfo, or null if not found.</returns>
        public AdapterInfo TryGetAdapterInfo(string serialNumber)
        {
            Debug.Assert(serialNumber != null);

            // Enumerates every device again on each call; the comparison is exact and
            // case-sensitive, and the first match wins.
            var adapters = GetAvailableAdapters();

            foreach (var ainfo in adapters)
            {
                if (ainfo.Moniker.Equals(serialNumber))
                {
                    return ainfo;
                }
            }

            return null;
        }
    }
}
