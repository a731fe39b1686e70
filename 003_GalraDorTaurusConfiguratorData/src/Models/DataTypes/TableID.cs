/*
 * Numbers the tables by implicit steps from None = 0. ChildDeviceIndexTable_01 to _16 are 5 to 20,
 * ChildDeviceDetailsTable_01 to _16 are 21 to 36, VirtualAddressTable is 37 and _Count is 38.
 * Table n of either series is the _01 member plus n − 1. Inserting any member shifts every later
 * value.
 */
namespace GalraDor.TaurusConfigurator.Data.Models.DataTypes
{
    public enum TableID : byte
	{
		// Source: TelvanorLinkageServices\Xpander_Core_Sys\include\XPANDER_Core_Sys_Getters.h
		None = 0x00,
		ProductionDataTable,
		SystemTable,
		NetworkDeviceIndexTable,
		NetworkDeviceDetailsTable,
		ChildDeviceIndexTable_01,
		ChildDeviceIndexTable_02,
		ChildDeviceIndexTable_03,
		ChildDeviceIndexTable_04,
		ChildDeviceIndexTable_05,
		ChildDeviceIndexTable_06,
		ChildDeviceIndexTable_07,
		ChildDeviceIndexTable_08,
		ChildDeviceIndexTable_09,
		ChildDeviceIndexTable_10,
		ChildDeviceIndexTable_11,
		ChildDeviceIndexTable_12,
		ChildDeviceIndexTable_13,
		ChildDeviceIndexTable_14,
		ChildDeviceIndexTable_15,
		ChildDeviceIndexTable_16,
		ChildDeviceDetailsTable_01,
		ChildDeviceDetailsTable_02,
		ChildDeviceDetailsTable_03,
		ChildDeviceDetailsTable_04,
		ChildDeviceDetailsTable_05,
		ChildDeviceDetailsTable_06,
		ChildDeviceDetailsTable_07,
		ChildDeviceDetailsTable_08,
		ChildDeviceDetailsTable_09,
		ChildDeviceDetailsTable_10,
		ChildDeviceDetailsTable_11,
		ChildDeviceDetailsTable_12,
		ChildDeviceDetailsTable_13,
		ChildDeviceDetailsTable_14,
        ChildDeviceDetailsTable_15,
        ChildDeviceDetailsTable_16,
		VirtualAddressTable,
        _Count,
	};
}
