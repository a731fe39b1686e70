/*
 * Compatibility option bits for a Vega coordinator: bits 0 to 3 are named options and bits 4 to 7
 * are reserved.
 */
using System;

namespace GalraDor.TaurusConfigurator.Data.Models.DataTypes.NetworkDevices
{
    [Flags]
    public enum VegaCoordinatorCompatibilityModeFlags : byte
    {
        None = 0x00,
        SeparateThermalDetectorType = (1 << 0),
        ExposeExpandersOnLoop = (1 << 1),
        ShowRemoteIndicators = (1 << 2),

        //For Mark 2 program hub only
        DisableBackwardIDMode = (1 << 3),

        _Reserved_b4 = (1 << 4),
        _Reserved_b5 = (1 << 5),
        _Reserved_b6 = (1 << 6),
        _Reserved_b7 = (1 << 7),

        /// <summary>
        /// Sets all eight bits, reserved ones included, so a value of All passes HasFlag for every
        /// member.
        /// </summary>
        All = 0xFF
    }
}
