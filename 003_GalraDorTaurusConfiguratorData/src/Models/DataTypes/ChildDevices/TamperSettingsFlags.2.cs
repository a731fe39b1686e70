/*
 * Child-device tamper bits: bit 0 wall, bit 1 intrusion. The NetworkDevices namespace holds an
 * enum of the same name with identical values.
 */
using System;

namespace GalraDor.TaurusConfigurator.Data.Models.DataTypes.ChildDevices
{
    [Flags]
    public enum TamperSettingsFlags : byte
    {
        Disabled = 0x00,
        WallTamperEnabled = (1 << 0),
        IntrusionTamperEnabled = (1 << 1)
    }
}
