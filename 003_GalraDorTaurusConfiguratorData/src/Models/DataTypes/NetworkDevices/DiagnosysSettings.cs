/*
 * Flag byte holding the diagnostics settings of a network device.
 */
using System;

namespace GalraDor.TaurusConfigurator.Data.Models.DataTypes.NetworkDevices
{
    // Taurus: Table 15.11 - Diagnosys settings flags
    [Flags]
    public enum DiagnosysSettings : byte
    {
        Disabled = 0x00,
        LogLQChange = 0b00000000,
    }
}
