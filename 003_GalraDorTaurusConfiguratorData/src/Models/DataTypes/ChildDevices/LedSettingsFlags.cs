/*
 * Child device LED flags at bits 0, 1 and 6. They can be combined: 0x43 enables all three.
 */
using System;

namespace GalraDor.TaurusConfigurator.Data.Models.DataTypes.ChildDevices
{
    // Taurus: Table 13.14 – Led settings flags
    [Flags]
    public enum LedSettingsFlags : byte
    {
        Disabled = 0x00,
        CommunicationEnabled = 0b00000001,
        FaultEnabled = 0b00000010,
        TamperRelationEnabled = 0b01000000,
    }
}
