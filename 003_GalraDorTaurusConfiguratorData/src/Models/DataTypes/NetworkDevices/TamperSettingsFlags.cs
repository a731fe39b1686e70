/*
 * Network device tamper flags. Their numbers equal the child device TamperSettingsFlags, but the
 * two are separate types.
 */
using System;

namespace GalraDor.TaurusConfigurator.Data.Models.DataTypes.NetworkDevices
{
    // Taurus: Table 15.17 - Tamper settings flags
    [Flags]
    public enum TamperSettingsFlags : byte
    {
        Disabled = 0x00,
        WallTamperEnabled = 0b00000001,
        IntrusionTamperEnabled = 0b00000010,
    }
}
