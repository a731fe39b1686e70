/*
 * Alarm source bits of a fire detector: reed switch, optical, and two thermal kinds in bits 2 and
 * 3.
 */
using System;

namespace GalraDor.TaurusConfigurator.Data.ViewModels.DataTypes.ChildDevices.FireDetectors
{
    [Flags]
    public enum FireDetectorAlarmFlags : byte
    {
        Normal = 0x00,
        ReedSwitch = (1 << 0),
        Optical = (1 << 1),
        Thermal_RoR = (1 << 2), //Rate of Rise
        Thermal_HT = (1 << 3)
    }
}
