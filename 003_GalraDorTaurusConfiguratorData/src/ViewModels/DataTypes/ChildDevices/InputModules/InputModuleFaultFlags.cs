/*
 * Input module fault bits 0–3. Short and open circuit are separate bits, so a byte of 0x0C reports
 * both.
 */
using System;

namespace GalraDor.TaurusConfigurator.Data.ViewModels.DataTypes.ChildDevices.InputModules
{
    // Source: IM_InputModuleLayer/IM_AsynchronousEvents_Manager.h

    // Taurus: Table 13.32 – Input Module Fault Flags
    [Flags]
    public enum InputModuleFaultFlags : byte //-- 4122 --
    {
        Normal = 0,
        GenericFault    = 0b00000001,
        EEPROMFault     = 0b00000010,
        InputShort      = 0b00000100,
        InputOpen       = 0b00001000,
    }
}
