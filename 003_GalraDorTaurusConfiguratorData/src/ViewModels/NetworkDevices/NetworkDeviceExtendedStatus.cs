using System;

namespace GalraDor.TaurusConfigurator.Data.ViewModels.NetworkDevices
{
    /// <summary>
    /// Extends NetworkDeviceStatus; only bits 0 to 4 are defined.
    /// </summary>
    [Flags]
    public enum NetworkDeviceExtendedStatus : UInt16
    {
        Normal = 0x0000,
        SubstitutionAttempt = (1 << 0),
        CloudNotConnected = (1 << 1),
        ConfigurationFault = (1 << 2),
        SerialFault = (1 << 3),
        Inoffensive = (1 << 4),

        // Other names of the same values, as the callers write them.
        None = Normal
    }
}
