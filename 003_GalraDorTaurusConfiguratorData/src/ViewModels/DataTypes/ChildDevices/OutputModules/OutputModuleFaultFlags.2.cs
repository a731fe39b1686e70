/*
 * Output module fault bits: generic and EEPROM in bits 0 and 1, then short and open pairs for the
 * output (bits 2 and 3) and the relay (bits 4 and 5).
 */
using System;

namespace GalraDor.TaurusConfigurator.Data.ViewModels.DataTypes.ChildDevices.OutputModules
{
    [Flags]
    public enum OutputModuleFaultFlags : byte
    {
        Normal = 0x00,
        GenericFault = (1 << 0),
        EEPROMFault = (1 << 1),
        OutputShort = (1 << 2),
        OutputOpen = (1 << 3),
        RelayShort = (1 << 4),
        RelayOpen = (1 << 5)
    }
}
