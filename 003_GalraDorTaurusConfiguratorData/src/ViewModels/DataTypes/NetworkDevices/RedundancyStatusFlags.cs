/*
 * Redundancy status bits 0 to 3, with bits 4 to 7 reserved and zero meaning None.
 */
using System;

namespace GalraDor.TaurusConfigurator.Data.ViewModels.DataTypes.NetworkDevices
{
    [Flags]
    public enum RedundancyStatusFlags : byte
    {
        None = 0x00,

        IsRedundancyEnabled = (1 << 0),
        IsStarting = (1 << 1),
        IsActualMaster = (1 << 2),
        IsCheckingOld = (1 << 3),

        _Reserved4 = (1 << 4),
        _Reserved5 = (1 << 5),
        _Reserved6 = (1 << 6),
        _Reserved7 = (1 << 7),

        // Other names of the same values, as the callers write them.
        Redundant = IsRedundancyEnabled,
        /// <summary>
        /// These aliases share values with bits 0, 2 and 3, so a status may print under either
        /// name.
        /// </summary>
        Master = IsActualMaster,
        OtherDataValid = IsCheckingOld
    }
}
