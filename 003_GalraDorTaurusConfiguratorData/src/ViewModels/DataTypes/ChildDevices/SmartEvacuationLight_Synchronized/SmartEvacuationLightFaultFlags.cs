/*
 * Smart evacuation light fault bits 0–6, with bit 7 unused. Bits 2 and 3 split the function test
 * battery fault from the duration test one, so 0x24 reads as ControlGearFault with
 * LastTestFuctionBatteryFault.
 */
using System;

namespace GalraDor.TaurusConfigurator.Data.ViewModels.DataTypes.ChildDevices.SmartEvacuationLight_Synchronized
{
    // Source: SEL_Synchronized/SEL_Synchronized_Manager.h

    // Taurus: Table 13.10.10 - Smart Evacuation Light Fault Flags
    [Flags]
    public enum SmartEvacuationLightFaultFlags : byte //-- 4290 --
    {
        Normal = 0,
        GenericFault = 0b00000001,
        EEPROMFault = 0b00000010,
        LastTestFuctionBatteryFault = 0b00000100,
        LastTestDurationBatteryFault = 0b00001000,
        LastTestLedFault = 0b00010000,
        ControlGearFault = 0b00100000,
        BatteryChargerFault = 0b01000000,
    }
}
