/*
 * Numbers the status and notification tables separately from TableID. NetworkDeviceStatusTable is
 * 1, ChildDeviceStatusTable_01 to _16 are 2 to 17, NotificationFlagsTable is 18, ChecksumTable is
 * 19 and _Count is 20. The same byte therefore names different tables in the two enums.
 */
namespace GalraDor.TaurusConfigurator.Data.Models.DataTypes
{
    public enum VirtualTableID : byte
    {
        // Source: TelvanorLinkageServices\Xpander_Core_Sys\include\XPANDER_Core_Sys_Getters.h
        None = 0x00,
        NetworkDeviceStatusTable,
        ChildDeviceStatusTable_01,
        ChildDeviceStatusTable_02,
        ChildDeviceStatusTable_03,
        ChildDeviceStatusTable_04,
        ChildDeviceStatusTable_05,
        ChildDeviceStatusTable_06,
        ChildDeviceStatusTable_07,
        ChildDeviceStatusTable_08,
        ChildDeviceStatusTable_09,
        ChildDeviceStatusTable_10,
        ChildDeviceStatusTable_11,
        ChildDeviceStatusTable_12,
        ChildDeviceStatusTable_13,
        ChildDeviceStatusTable_14,
        ChildDeviceStatusTable_15,
        ChildDeviceStatusTable_16,
        NotificationFlagsTable,
        ChecksumTable,
        _Count
    };
}
