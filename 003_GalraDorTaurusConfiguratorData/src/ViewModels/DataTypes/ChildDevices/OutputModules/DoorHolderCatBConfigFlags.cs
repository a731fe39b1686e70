/*
 * Door holder configuration byte with one named bit, bit 0, for CatB.
 */
using System;

namespace GalraDor.TaurusConfigurator.Data.ViewModels.DataTypes.ChildDevices.OutputModules
{
    [Flags]
    public enum DoorHolderCatBConfigFlags : byte
    {
        None = 0x00,
        IsCatBEnabled = (1 << 0)
    }
}
