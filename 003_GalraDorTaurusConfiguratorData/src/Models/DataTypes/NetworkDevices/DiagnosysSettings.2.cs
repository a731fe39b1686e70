/*
 * One byte of network-device diagnostic options, declared as flags, with Disabled as zero.
 */
using System;

namespace GalraDor.TaurusConfigurator.Data.Models.DataTypes.NetworkDevices
{
    [Flags]
    public enum DiagnosysSettings : byte
    {
        Disabled = 0x00,
        LogLQChange = 0x00
    }
}
