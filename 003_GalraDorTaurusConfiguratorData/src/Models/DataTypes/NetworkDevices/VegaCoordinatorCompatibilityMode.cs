/*
 * Compatibility flags with two defined bits and six reserved ones. All is 0xFF, so it sets the
 * reserved bits too. To turn on only the defined options, use SeparateThermalDetectorType |
 * ExposeExpandersOnLoop, which is 0x03.
 */
using GalraDor.TaurusConfigurator.Localization;
using GalaSoft.MvvmLight;
using System;

namespace GalraDor.TaurusConfigurator.Data.Models.DataTypes.NetworkDevices
{
    /// <summary>
    /// Taurus: Table 15.3 – VEGA Coordinator Compatibility mode
    /// </summary>
    [Flags]
    public enum VegaCoordinatorCompatibilityMode : byte
    {
        None = 0x00,
        SeparateThermalDetectorType = 0b00000001,
        ExposeExpandersOnLoop = 0b00000010,
        _Reserved_b2 = 0b00000100,
        _Reserved_b3 = 0b00001000,
        _Reserved_b4 = 0b00010000,
        _Reserved_b5 = 0b00100000,
        _Reserved_b6 = 0b01000000,
        _Reserved_b7 = 0b10000000,
        All = 0b11111111,
    }
}
