/*
 * Input module fault bits: bits 0 and 1 match the fire detector layout, and bits 2 and 3 report
 * input short and input open.
 */
using System;

namespace GalraDor.TaurusConfigurator.Data.ViewModels.DataTypes.ChildDevices.InputModules
{
    [Flags]
    public enum InputModuleFaultFlags : byte
    {
        Normal = 0x00,
        GenericFault = (1 << 0),
        EEPROMFault = (1 << 1),
        InputShort = (1 << 2),
        InputOpen = (1 << 3)
    }
}
