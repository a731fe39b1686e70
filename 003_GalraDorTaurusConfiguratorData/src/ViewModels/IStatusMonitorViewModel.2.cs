/*
 * An event monitor that also returns lists of device status items, reports whether all devices are
 * programmed, and updates or restores network link quality values.
 */
using GalraDor.TaurusConfigurator.Data.DataTypes.Events;
using GalraDor.TaurusConfigurator.Data.Models;
using GalraDor.TaurusConfigurator.Data.ViewModels.DataTypes;
using GalraDor.TaurusConfigurator.Data.ViewModels.NetworkDevices;
using System.Collections.Generic;

namespace GalraDor.TaurusConfigurator.Data.ViewModels
{
    public interface IStatusMonitorViewModel : IEventsMonitorViewModel
    {
        /// <summary>
        /// The bool argument picks which list of items is returned.
        /// </summary>
        IList<DeviceStatusMonitorItem> GetItems(bool local);
        bool AllDevicesProgrammed { get; }

        void TryUpdateNetworkDeviceLinkQualityValues(NetworkDeviceViewModel networkDevice);
        void RestoreUnknownNetworkDeviceLinkQualityValues();
    }
}
