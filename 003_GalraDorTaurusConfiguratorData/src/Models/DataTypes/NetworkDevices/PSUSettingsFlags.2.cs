using System;

namespace GalraDor.TaurusConfigurator.Data.Models.DataTypes.NetworkDevices
{
    /// <summary>
    /// Each PSU signal uses a two-bit field: the low bit is Open and the high bit is ActiveLow.
    /// </summary>
    [Flags]
    public enum PSUSettingsFlags : byte
    {
        Disabled = 0x00,

        //for control devices with two PSU outputs (Galaxy, Taurus, Polaris 2)
        MainFault_Open = (1 << 0),
        /// <summary>
        /// A field of 0b11 matches PSUSignalMode.Low (3). For example, Mains set to Low and Battery
        /// set to Open give 0x07.
        /// </summary>
        MainFault_ActiveLow = (1 << 1),

        BatteryFault_Open = (1 << 2),
        BatteryFault_ActiveLow = (1 << 3),

        //for control devices with four PSU outputs (Vega and Neptune)
        BatteryHighImpedance_Open = (1 << 4),
        BatteryHighImpedance_ActiveLow = (1 << 5),

        BatteryChargerFault_Open = (1 << 6),
        BatteryChargerFault_ActiveLow = (1 << 7)
    }
}
