using System;

namespace GalraDor.TaurusConfigurator.Data.Models.DataTypes.NetworkDevices
{
    /// <summary>
    /// Only bit 0 is a feature; bit 7 marks the value as not known.
    /// </summary>
    [Flags]
    public enum VegaCoordinatorFeatureFlags : byte
    {
        None_00 = 0x00,
        ControlPanelSensitivityControlEnabled = (1 << 0),
        _Reserved_b1 = (1 << 1),
        _Reserved_b2 = (1 << 2),
        _Reserved_b3 = (1 << 3),
        _Reserved_b4 = (1 << 4),
        _Reserved_b5 = (1 << 5),
        _Reserved_b6 = (1 << 6),
        UnsupportedFeatureFlags = (1 << 7), //When the eprom value is this, it means "I don't know"

        /// <summary>
        /// 0xFF sets every bit, bit 7 included, so it also reads as not known.
        /// </summary>
        None_FF = 0xFF
    }
}
