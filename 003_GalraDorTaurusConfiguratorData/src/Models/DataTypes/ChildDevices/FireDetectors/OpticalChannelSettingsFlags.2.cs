/*
 * Optical channel option bits: bit 0 ChannelEnabled, bit 3 DoubleAngleEnabled; no member is zero.
 */
using System;

namespace GalraDor.TaurusConfigurator.Data.Models.DataTypes.ChildDevices.FireDetectors
{
    [Flags]
    public enum OpticalChannelSettingsFlags : byte
    {
        ChannelEnabled = (1 << 0),
        DoubleAngleEnabled = (1 << 3)
    }
}
