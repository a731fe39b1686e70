using GalraDor.TaurusConfigurator.Data.Definitions;
using System;

namespace GalraDor.TaurusConfigurator.Data.Models
{
    /// <summary>
    /// DeviceModelHelper static class.
    /// </summary>
    public static class DeviceModelHelper
    {
        /// <summary>
        /// Local and global indexes both use 0-based rows, so device number 1 maps to row 0. A
        /// number of 0 wraps to 65535 through the ushort cast.
        /// </summary>
        private static ushort _GetLocalRowIndex(DeviceModel device)
        {
            switch (device)
            {
                // Network devices always occupy a single local row, so their local index is
                // constant.
                case NetworkDeviceModel dev:
                    // it doesn't really matter...
                    return 0;

                // ChildDeviceModel must be tested after NetworkDeviceModel if one ever derives
                // from the other. The first matching case wins.
                case ChildDeviceModel dev:
                    // 0 for device number 1
                    return (ushort)(dev.DeviceNumber.Value - 1);

                // Any other DeviceModel subtype is rejected, so new subtypes must be added to both
                // switches.
                default:
                    throw new ArgumentException(GettextHelper.Catalog.GetString("Invalid device"));
            }
        }

        private static ushort _GetGlobalRowIndex(DeviceModel device)
        {
            switch (device)
            {
                // In the global table, network devices are placed by expander number, for example
                // expander 3 goes to row 2.
                case NetworkDeviceModel dev:
                    // 0 for expander number 1
                    return (ushort)(dev.ExpanderNumber.Value - 1);

                // Child devices use the same row locally and globally.
                case ChildDeviceModel dev:
                    // 0 for device number 1
                    return (ushort)(dev.DeviceNumber.Value - 1);

                default:
                    throw new ArgumentException(GettextHelper.Catalog.GetString("Invalid device"));
            }
        }


        /// <summary>
        /// Gets local row index in index table for the given device model.
        /// Only network device models return zero.
        /// Child device models return device number - 1.
        /// </summary>
        public static ushort GetLocalRowIndex_IndexTable(this DeviceModel device) => _GetLocalRowIndex(device);

        /// <summary>
        /// Gets global row index in index table for the given device model.
        /// Network device models return expander number - 1.
        /// Child device models return device number - 1.
        /// </summary>
        public static ushort GetGlobalRowIndex_IndexTable(this DeviceModel device) => _GetGlobalRowIndex(device);

        /// <summary>
        /// Gets index of given device model in index table. This can be used to determine where to write
        /// data to in the corresponding task's buffer variables.
        /// </summary>
        /// <param name="device"></param>
        /// <param name="local">Whether to use local or global row index</param>
        /// <returns></returns>
        public static ushort GetRowIndex_IndexTable(this DeviceModel device, bool local)
        {
            // Index and details tables currently share the same row mapping. They are kept as
            // separate entry points so that either one can change on its own.
            return local ? device.GetLocalRowIndex_IndexTable() : device.GetGlobalRowIndex_IndexTable();
        }

        /// <summary>
        /// Gets local row index in details table for the given device model.
        /// Only network device models return zero.
        /// Child device models return device number - 1.
        /// </summary>
        public static ushort GetLocalRowIndex_DetailsTable(this DeviceModel device) => _GetLocalRowIndex(device);

        /// <summary>
        /// Gets global row index in details table for the given device model.
        /// Network device models return expander number - 1.
        /// Child device models return device number - 1.
        /// </summary>
        public static ushort GetGlobalRowIndex_DetailsTable(this DeviceModel device) => _GetGlobalRowIndex(device);

        /// <summary>
        /// Gets index of given device model in details table. This can be used to determine where to write
        /// data to in the corresponding task's buffer variables.
        /// </summary>
        /// <param name="device"></param>
        /// <param name="local">Whether to use local or global row index</param>
        /// <returns></returns>
        public static ushort GetRowIndex_DetailsTable(this DeviceModel device, bool local)
        {
            return local ? device.GetLocalRowIndex_DetailsTable() : device.GetGlobalRowIndex_DetailsTable();
        }
    }
}
