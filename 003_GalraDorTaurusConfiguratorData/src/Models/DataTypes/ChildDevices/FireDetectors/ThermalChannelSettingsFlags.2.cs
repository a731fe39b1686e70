/*
 * Thermal channel bits in the same layout as the optical ones: bit 0 ChannelEnabled, bit 3
 * DifferentialChannelEnabled.
 */
using System;

namespace GalraDor.TaurusConfigurator.Data.Models.DataTypes.ChildDevices.FireDetectors
{
    [Flags]
    public enum ThermalChannelSettingsFlags : byte
    {
        ChannelEnabled = (1 << 0),
        DifferentialChannelEnabled = (1 << 3)
    }
}
