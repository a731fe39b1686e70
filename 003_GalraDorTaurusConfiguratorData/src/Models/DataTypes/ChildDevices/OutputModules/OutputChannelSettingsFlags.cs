/*
 * Output channel flags with the same bits as RelayChannelSettingsFlags but a separate type, so
 * converting between them needs an explicit cast.
 */
using GalraDor.TaurusConfigurator.Localization;
using GalaSoft.MvvmLight;
using System;

namespace GalraDor.TaurusConfigurator.Data.Models.DataTypes.ChildDevices.OutputModules
{
    /// <summary>
    /// Taurus: Table 13.29 – Output channel settings flags
    /// </summary>
    [Flags]
    public enum OutputChannelSettingsFlags : byte
    {
        ChannelEnabled = 0b00000001,
        SupervisionEnabled = 0b00000010,
    }
}
