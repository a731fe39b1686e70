/*
 * Network-device consistency bits: zero is Consistent, bit 0 is NeedProgramming and bit 1 is
 * NeedRedundancyAlignment. When both are set the value is 3.
 */
using System;

namespace GalraDor.TaurusConfigurator.Data.Models.DataTypes.NetworkDevices
{
    [Flags]
    public enum NetworkDeviceConsistencyFlags : byte
    {
        Consistent = 0x00,
        NeedProgramming = (1 << 0),
        NeedRedundancyAlignment = (1 << 1)
    }
}
