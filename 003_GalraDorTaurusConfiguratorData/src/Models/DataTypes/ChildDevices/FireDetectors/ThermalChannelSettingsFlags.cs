/*
 * Thermal channel flags with the optical layout, bits 0 and 3, so 0x09 means both are set.
 */
using System;

namespace GalraDor.TaurusConfigurator.Data.Models.DataTypes.ChildDevices.FireDetectors
{
    // Source: FD_FireAlarm/include/FD_FireAlarm_Definitions.h

    // Taurus: Table 13.25 - Thermal channel settings flags
    [Flags]
    public enum ThermalChannelSettingsFlags : byte
    {
        ChannelEnabled = 0b00000001,
        DifferentialChannelEnabled = 0b00001000,
    }
}
