/*
 * Each power supply signal takes two adjacent bits, with _Open at the even bit and _ActiveLow just
 * above it. MainFault uses bits 0–1 and BatteryChargerFault bits 6–7, which fills the byte.
 */
using System;

namespace GalraDor.TaurusConfigurator.Data.Models.DataTypes.NetworkDevices
{
    // Taurus: Table 15.15 - PSU settings flags
    [Flags]
    public enum PSUSettingsFlags : byte
    {
        Disabled = 0x00,
        MainFault_Open = 0b00000001,
        MainFault_ActiveLow = 0b00000010,
        BatteryFault_Open = 0b00000100,
        BatteryFault_ActiveLow = 0b00001000,
        BatteryHighImpedance_Open = 0b00010000,
        BatteryHighImpedance_ActiveLow = 0b00100000,
        BatteryChargerFault_Open = 0b01000000,
        BatteryChargerFault_ActiveLow = 0b10000000,
    }
}
