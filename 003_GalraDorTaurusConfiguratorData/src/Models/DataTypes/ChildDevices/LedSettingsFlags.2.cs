/*
 * LED option bits in a byte: bit 0 communication, bit 1 fault, bit 6 tamper relation; the rest are
 * unnamed.
 */
using System;

namespace GalraDor.TaurusConfigurator.Data.Models.DataTypes.ChildDevices
{
    [Flags]
    public enum LedSettingsFlags : byte
    {
        Disabled = 0x00,
        CommunicationEnabled = (1 << 0),
        FaultEnabled = (1 << 1),
        TamperRelationEnabled = (1 << 6)
    }
}
