/*
 * Relay channel bits with the same values as OutputChannelSettingsFlags, but kept as a separate
 * type.
 */
using System;

namespace GalraDor.TaurusConfigurator.Data.Models.DataTypes.ChildDevices.OutputModules
{
    [Flags]
    public enum RelayChannelSettingsFlags : byte
    {
        ChannelEnabled = (1 << 0),
        SupervisionEnabled = (1 << 1)
    }
}
