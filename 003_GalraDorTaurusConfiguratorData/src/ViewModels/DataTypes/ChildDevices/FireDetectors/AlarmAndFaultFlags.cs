/*
 * Alarm and fault flags reported by fire detectors, each using bits 0–3 with Normal as 0. Several
 * causes can be set at once: Optical | Thermal_RoR is 0x06, and a fault byte of 0x05 means
 * GenericFault with Contamination.
 */
using System;

namespace GalraDor.TaurusConfigurator.Data.ViewModels.DataTypes.ChildDevices.FireDetectors
{
    // Source: FD_FireAlarm/FD_AsychronousEvents_manager.h

    // Taurus: Table 13.19 – Fire Detector Alarm Flags
    [Flags]
    public enum FireDetectorAlarmFlags : byte //-- 4118 --
    {
        Normal = 0,
        ReedSwitch      = 0b00000001,
        Optical         = 0b00000010,
        Thermal_RoR     = 0b00000100,
        Thermal_HT      = 0b00001000,
    }

    // Taurus: Table 13.20 - Fire Detector Fault Flags
    [Flags]
    public enum FireDetectorFaultFlags : byte //-- 4119 --
    {
        Normal = 0,
        GenericFault    = 0b00000001,
        EEPROMFault     = 0b00000010,
        Contamination   = 0b00000100,
        GeneralFault    = 0b00001000,
    }
}
