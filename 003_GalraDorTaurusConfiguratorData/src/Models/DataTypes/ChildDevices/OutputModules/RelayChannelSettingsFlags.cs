/*
 * Relay channel flags: enabled at bit 0 and supervision at bit 1; both together give 0x03.
 */
using GalraDor.TaurusConfigurator.Localization;
using GalaSoft.MvvmLight;
using System;

namespace GalraDor.TaurusConfigurator.Data.Models.DataTypes.ChildDevices.OutputModules
{
    // Taurus: Table 13.39 – Relay channel settings flags
    [Flags]
    public enum RelayChannelSettingsFlags : byte
    {
        ChannelEnabled = 0b00000001,
        SupervisionEnabled = 0b00000010,
    }
}
