/*
 * Bits for two batteries: battery A uses bits 0 and 1, battery B uses bits 2 and 3, each as low
 * then fault. Zero is Normal.
 */
using System;

namespace GalraDor.TaurusConfigurator.Data.ViewModels.DataTypes.ChildDevices
{
    [Flags]
    public enum ChildDeviceBatteryStatusFlags : byte
    {
        Normal = 0x00,
        BatteryALow = (1 << 0),
        BatteryAFault = (1 << 1),
        BatteryBLow = (1 << 2),
        BatteryBFault = (1 << 3)
    }
}
