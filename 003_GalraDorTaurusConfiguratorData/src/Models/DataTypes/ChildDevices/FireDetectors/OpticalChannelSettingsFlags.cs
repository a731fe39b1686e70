/*
 * Optical channel flags at bits 0 and 3. There is no zero member, so a cleared value prints as the
 * plain number 0.
 */
using System;

namespace GalraDor.TaurusConfigurator.Data.Models.DataTypes.ChildDevices.FireDetectors
{
    // Source: FD_FireAlarm/include/FD_FireAlarm_Definitions.h

    // Taurus: Table 13.22 - Optical Channel Settings Flags
    [Flags]
    public enum OpticalChannelSettingsFlags : byte
    {
        ChannelEnabled = 0b00000001,
        DoubleAngleEnabled = 0b00001000,
    }
}
