/*
 * Output channel bits: bit 0 ChannelEnabled, bit 1 SupervisionEnabled, the same values as the
 * relay channel flags.
 */
using System;

namespace GalraDor.TaurusConfigurator.Data.Models.DataTypes.ChildDevices.OutputModules
{
    [Flags]
    public enum OutputChannelSettingsFlags : byte
    {
        ChannelEnabled = (1 << 0),
        SupervisionEnabled = (1 << 1)
    }
}
