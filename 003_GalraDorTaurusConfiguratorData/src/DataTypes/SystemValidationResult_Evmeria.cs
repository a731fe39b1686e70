/*
 * Reports system check outcomes as bit flags that can be combined. For example, 0x0A is
 * NeedProgramming_NetworkDevice plus NeedProgramming_ChildDevice, and zero, Success, means no flag
 * is set.
 */
using System;

namespace GalraDor.TaurusConfigurator.Data.DataTypes
{
    [Flags]
    public enum SystemValidationResult_Evmeria : byte
    {
        Success = 0x00,
        NeedDiscovery = 0x01,
        NeedProgramming_NetworkDevice = 0x02,
        NeedLink_ChildDevice = 0x04,
        NeedProgramming_ChildDevice = 0x08,
        NoChildDevices = 0x10,
        InvalidBaseSoundersSequence = 0x20,
    }
}
