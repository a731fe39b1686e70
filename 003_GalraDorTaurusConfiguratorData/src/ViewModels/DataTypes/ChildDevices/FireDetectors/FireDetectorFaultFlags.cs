/*
 * Fault bits of a fire detector in bits 0 to 3; zero means that no fault bit is set.
 */
using System;

namespace GalraDor.TaurusConfigurator.Data.ViewModels.DataTypes.ChildDevices.FireDetectors
{
    [Flags]
    public enum FireDetectorFaultFlags : byte
    {
        Normal = 0x00,
        GenericFault = (1 << 0),
        EEPROMFault = (1 << 1),
        Contamination = (1 << 2),
        GeneralFault = (1 << 3)
    }
}
