/*
 * Locates a child device's row in the status tables. Local devices use the first table, and other
 * devices use the table offset by their expander number. The row is the device number minus one.
 */
using GalraDor.TaurusConfigurator.Data.Models.DataTypes;
using System.Diagnostics;

namespace GalraDor.TaurusConfigurator.Data.ViewModels
{
    public class ChildDeviceStatusMonitorItem : DeviceStatusMonitorItem
    {
        /// <summary>
        /// The device owning the status.
        /// </summary>
        public ChildDeviceViewModel Device { get; private set; }

        public ChildDeviceStatusMonitorItem(ChildDeviceViewModel device, bool local = false)
        {
            Debug.Assert(device != null);

            Device = device;
            if (local)
            {
                TableID = VirtualTableID.ChildDeviceStatusTable_01;
            }
            else
            {
                // For example, expander 3 gives ChildDeviceStatusTable_01 + 2, and expander 1
                // gives the first table.
                TableID = (VirtualTableID)(VirtualTableID.ChildDeviceStatusTable_01 + device.ExpanderNumber - 1);
            }
            RowIndex = (ushort)(device.DeviceNumber - 1);
        }
    }
}
