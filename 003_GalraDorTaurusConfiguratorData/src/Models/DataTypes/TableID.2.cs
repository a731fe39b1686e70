/*
 * Byte identifiers of stored tables: the fixed tables, sixteen child index and details pairs, a
 * virtual address table at 37, and many alias names.
 */
namespace GalraDor.TaurusConfigurator.Data.Models.DataTypes
{
    public enum TableID : byte
    {
        /// <summary>
        /// Zero names no table.
        /// </summary>
        None = 0,

        ProductionDataTable = 1,

        SystemTable = 2,
        NetworkDeviceIndexTable = 3,
        NetworkDeviceDetailsTable = 4,
        /// <summary>
        /// Declared beside the network tables but numbered 37, after the last child details table
        /// at 36.
        /// </summary>
        VirtualAddressTable = 37,

        /// <summary>
        /// Child table n has index ID 4 + n and details ID 20 + n, so each details ID is its index
        /// ID plus 16. For example, table 03 has index 7 and details 23, and table 16 has index 20
        /// and details 36.
        /// </summary>
        ChildDeviceIndexTable_01 = 5,
        ChildDeviceDetailsTable_01 = 21,

        ChildDeviceIndexTable_02 = 6,
        ChildDeviceDetailsTable_02 = 22,

        ChildDeviceIndexTable_03 = 7,
        ChildDeviceDetailsTable_03 = 23,

        ChildDeviceIndexTable_04 = 8,
        ChildDeviceDetailsTable_04 = 24,

        ChildDeviceIndexTable_05 = 9,
        ChildDeviceDetailsTable_05 = 25,

        ChildDeviceIndexTable_06 = 10,
        ChildDeviceDetailsTable_06 = 26,

        ChildDeviceIndexTable_07 = 11,
        ChildDeviceDetailsTable_07 = 27,

        ChildDeviceIndexTable_08 = 12,
        ChildDeviceDetailsTable_08 = 28,

        ChildDeviceIndexTable_09 = 13,
        ChildDeviceDetailsTable_09 = 29,

        ChildDeviceIndexTable_10 = 14,
        ChildDeviceDetailsTable_10 = 30,

        ChildDeviceIndexTable_11 = 15,
        ChildDeviceDetailsTable_11 = 31,

        ChildDeviceIndexTable_12 = 16,
        ChildDeviceDetailsTable_12 = 32,

        ChildDeviceIndexTable_13 = 17,
        ChildDeviceDetailsTable_13 = 33,

        ChildDeviceIndexTable_14 = 18,
        ChildDeviceDetailsTable_14 = 34,

        ChildDeviceIndexTable_15 = 19,
        ChildDeviceDetailsTable_15 = 35,

        ChildDeviceIndexTable_16 = 20,
        ChildDeviceDetailsTable_16 = 36,

        // Other names of the same tables, as the callers write them.
        System = SystemTable,
        /// <summary>
        /// These aliases share values with the tables above, so ToString may return any of the
        /// names. The child-table aliases point only at table 01.
        /// </summary>
        SystemID = SystemTable,
        SystemInformation = SystemTable,
        DevicesIndex_Table = NetworkDeviceIndexTable,
        NetworkIndexTableID = NetworkDeviceIndexTable,
        Devices_Operational = NetworkDeviceIndexTable,
        C_CNFG_NETW_DEV = NetworkDeviceIndexTable,
        IT_20CC = NetworkDeviceIndexTable,
        DevicesDetails_Table = NetworkDeviceDetailsTable,
        NetworkDetailsTableID = NetworkDeviceDetailsTable,
        SystemStatus_Network = NetworkDeviceDetailsTable,
        C_CNFG_NETW_DEV_PROPS = NetworkDeviceDetailsTable,
        IT_21CC = NetworkDeviceDetailsTable,
        VirtualAddresses_Table = VirtualAddressTable,
        SystemVirtualAddressMapTable = VirtualAddressTable,
        ChildDevicesIndex_Table = ChildDeviceIndexTable_01,
        ChildIndexTableID = ChildDeviceIndexTable_01,
        ParameterIndexChildDevice = ChildDeviceIndexTable_01,
        ChildDevicesDetails_Table = ChildDeviceDetailsTable_01,
        ChildDetailsTableID = ChildDeviceDetailsTable_01,
        ParameterDetailsChildDevice = ChildDeviceDetailsTable_01,

        /// <summary>
        /// One past the highest ID, 37, so an array indexed by table ID needs 38 slots, 0 to 37.
        /// The value is set by hand, so it has to be raised if a higher ID is added.
        /// </summary>
        _Count = 38
    }
}
