/*
 * Network-device tamper bits, valued exactly like the child-device TamperSettingsFlags, so a cast
 * between the two keeps every bit.
 */
using System;

namespace GalraDor.TaurusConfigurator.Data.Models.DataTypes.NetworkDevices
{
    [Flags]
    public enum TamperSettingsFlags : byte
    {
        Disabled = 0x00,
        WallTamperEnabled = (1 << 0),
        IntrusionTamperEnabled = (1 << 1)
    }
}
