/*
 * Alarm option bits in one byte: zero is Disabled, and only bit 0, AlarmLatchEnabled, is named.
 */
using System;

namespace GalraDor.TaurusConfigurator.Data.Models.DataTypes.ChildDevices
{
    [Flags]
    public enum AlarmSettingsFlags : byte
    {
        Disabled = 0x00,
        AlarmLatchEnabled = (1 << 0)
    }
}
