/*
 * Maps a device to its row number in the index and details tables, which use the same mapping. A
 * network device is row 0 in a local table and ExpanderNumber − 1 in a global one. A child device
 * is DeviceNumber − 1 in both. Any other device type throws an ArgumentException with a localized
 * message.
 */
using System;
using System.Text;
using GalraDor.TaurusConfigurator.Localization;

namespace GalraDor.TaurusConfigurator.Data.Models
{
    public static class DeviceModelHelper
    {
        private static ushort _GetLocalRowIndex(DeviceModel device)
        {
            switch (device)
            {
                case NetworkDeviceModel networkDevice:
                    return 0;

                case ChildDeviceModel childDevice:
                    // DeviceNumber is one-based, so device 5 maps to row 4.
                    return (ushort)(childDevice.DeviceNumber.Value - 1);
            };

            throw new ArgumentException(GettextHelper.Catalog.GetString("Invalid device"));
        }

        private static ushort _GetGlobalRowIndex(DeviceModel device)
        {
            switch (device)
            {
                case NetworkDeviceModel networkDevice:
                    // ExpanderNumber is also one-based, so expander 3 maps to global row 2.
                    return (ushort)(networkDevice.ExpanderNumber.Value - 1);

                case ChildDeviceModel childDevice:
                    int childDeviceNumber = childDevice.DeviceNumber.Value - 1;
                    return (ushort)(childDeviceNumber);
            };

            throw new ArgumentException(GettextHelper.Catalog.GetString("Invalid device"));
        }

        public static ushort GetLocalRowIndex_IndexTable(this DeviceModel device) => _GetLocalRowIndex(device);
        public static ushort GetGlobalRowIndex_IndexTable(this DeviceModel device) => _GetGlobalRowIndex(device);
        /// <summary>
        /// local selects the local mapping and false the global one. For a child device both give
        /// the same row.
        /// </summary>
        public static ushort GetRowIndex_IndexTable(this DeviceModel device, bool local) => (local) ? device.GetLocalRowIndex_IndexTable() : device.GetGlobalRowIndex_IndexTable();

        public static ushort GetLocalRowIndex_DetailsTable(this DeviceModel device) => _GetLocalRowIndex(device);
        public static ushort GetGlobalRowIndex_DetailsTable(this DeviceModel device) => _GetGlobalRowIndex(device);
        public static ushort GetRowIndex_DetailsTable(this DeviceModel device, bool local) => (local) ? device.GetLocalRowIndex_DetailsTable() : device.GetGlobalRowIndex_DetailsTable();
    }
}
