/*
 * Extends the events monitor with status items, a check that all devices are programmed, and link
 * quality refresh and restore.
 */
using GalraDor.TaurusConfigurator.Data.DataTypes.Events;
using GalraDor.TaurusConfigurator.Data.ViewModels.NetworkDevices;
using System.Collections.Generic;

namespace GalraDor.TaurusConfigurator.Data.ViewModels
{
    public interface IStatusMonitorViewModel : IEventsMonitorViewModel
    {
        /// <summary>
        /// The local argument selects which set of status items is returned.
        /// </summary>
        IList<DeviceStatusMonitorItem> GetItems(bool local);

        bool AllDevicesProgrammed { get; }

        /* Link Quality */

        void TryUpdateNetworkDeviceLinkQualityValues(NetworkDeviceViewModel networkDevice);

        void RestoreUnknownNetworkDeviceLinkQualityValues();
    }
}
