/*
 * Child device tamper flags; both set gives 0x03. An enum of the same name exists in the
 * NetworkDevices namespace, so importing both needs qualified names.
 */
using GalraDor.TaurusConfigurator.Localization;
using GalaSoft.MvvmLight;
using System;

namespace GalraDor.TaurusConfigurator.Data.Models.DataTypes.ChildDevices
{
    // Taurus: Table 13.11 - Tamper Settings Flags
    [Flags]
    public enum TamperSettingsFlags : byte
    {
        Disabled = 0x00,
        WallTamperEnabled = 0b00000001,
        IntrusionTamperEnabled = 0b00000010,
    }
}
