/*
 * Alarm LED mode and alarm settings flags for child devices.
 */
using System;

namespace GalraDor.TaurusConfigurator.Data.Models.DataTypes.ChildDevices
{
    // Taurus: Table 13.3 - Alarm LED settings
    public enum AlarmLedSettings : byte
    {
        Disabled = 0x00,
        Automatic = 0b00010000,
        OnExternalCommand = 0b00100000,
        /// <summary>
        /// The mode fills bits 4–5. 0x30 equals Automatic | OnExternalCommand as a number but is
        /// its own mode, so compare whole values.
        /// </summary>
        OnExpanderAck = 0b00110000,
    }

    // Taurus: Table 13.8 – Alarm settings flags
    [Flags]
    public enum AlarmSettingsFlags : byte
    {
        Disabled = 0x00,
        AlarmLatchEnabled = 0b00000001,
    }
}
