/*
 * Door holder fault bits 0 to 5: bit 4 is reserved, and bit 5 is DoorReleased.
 */
using System;

namespace GalraDor.TaurusConfigurator.Data.ViewModels.DataTypes.ChildDevices.OutputModules
{
    [Flags]
    public enum DoorHolderFaultFlags : byte
    {
        Normal = 0x00,
        GenericFault = (1 << 0),
        EEPROMFault = (1 << 1),
        RemoteSwitchFault = (1 << 2),
        MagnetFault = (1 << 3),
        _Reserved = (1 << 4),
        DoorReleased = (1 << 5)
    }
}
