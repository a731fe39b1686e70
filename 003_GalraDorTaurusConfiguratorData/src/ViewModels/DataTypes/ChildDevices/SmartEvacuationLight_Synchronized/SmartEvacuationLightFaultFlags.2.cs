/*
 * Fault bits of an evacuation light: bits 0 and 1 are generic and EEPROM, bits 2 to 4 are
 * last-test results, and bits 5 and 6 are control gear and charger. Bit 7 is unnamed.
 */
using System;

namespace GalraDor.TaurusConfigurator.Data.ViewModels.DataTypes.ChildDevices.SmartEvacuationLight_Synchronized
{
    [Flags]
    public enum SmartEvacuationLightFaultFlags : byte
    {
        Normal = 0x00,
        GenericFault = (1 << 0),
        EEPROMFault = (1 << 1),
        LastTestFuctionBatteryFault = (1 << 2),
        LastTestDurationBatteryFault = (1 << 3),
        LastTestLedFault = (1 << 4),
        ControlGearFault = (1 << 5),
        BatteryChargerFault = (1 << 6)
    }
}
