/*
 * Byte identifiers of virtual tables: network and child status tables, notification flags,
 * checksum and link quality.
 */
namespace GalraDor.TaurusConfigurator.Data.Models.DataTypes
{
    public enum VirtualTableID : byte
    {
        None = 0,

        NetworkDeviceStatusTable = 1,

        /// <summary>
        /// Child status table n has ID n + 1, so table 01 is 2 and table 16 is 17.
        /// </summary>
        ChildDeviceStatusTable_01 = 2,
        ChildDeviceStatusTable_02 = 3,
        ChildDeviceStatusTable_03 = 4,
        ChildDeviceStatusTable_04 = 5,
        ChildDeviceStatusTable_05 = 6,
        ChildDeviceStatusTable_06 = 7,
        ChildDeviceStatusTable_07 = 8,
        ChildDeviceStatusTable_08 = 9,
        ChildDeviceStatusTable_09 = 10,
        ChildDeviceStatusTable_10 = 11,
        ChildDeviceStatusTable_11 = 12,
        ChildDeviceStatusTable_12 = 13,
        ChildDeviceStatusTable_13 = 14,
        ChildDeviceStatusTable_14 = 15,
        ChildDeviceStatusTable_15 = 16,
        ChildDeviceStatusTable_16 = 17,

        NotificationFlagsTable = 18,
        ChecksumTable = 19,

        NetworkLinkQualityTable = 20,

        /// <summary>
        /// Takes the value 21 implicitly, as the member after 20. Inserting a member before it
        /// shifts it, while the explicit aliases below leave it unchanged.
        /// </summary>
        _Count,

        // Other names of the same tables, as the callers write them.
        NetworkDevicesStatus_Table = NetworkDeviceStatusTable,
        LinkQualityAssessment = NetworkLinkQualityTable,
    }
}
