/*
 * Output module fault bits 0–5. The output and relay circuits each have their own short and open
 * bit, so 0x14 is OutputShort with RelayShort.
 */
using System;

namespace GalraDor.TaurusConfigurator.Data.ViewModels.DataTypes.ChildDevices.OutputModules
{
    // Source: OM_OutputModuleLayer/OM_AsynchronousEvents_Manager.h

    // Taurus: Table 13.42 - Output Module Fault Flags
    [Flags]
    public enum OutputModuleFaultFlags : byte //-- 4123 --
    {
        Normal = 0,
        GenericFault    = 0b00000001,
        EEPROMFault     = 0b00000010,
        OutputShort     = 0b00000100,
        OutputOpen      = 0b00001000,
        RelayShort      = 0b00010000,
        RelayOpen       = 0b00100000,
    }
}
