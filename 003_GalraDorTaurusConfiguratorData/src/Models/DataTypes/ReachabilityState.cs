/*
 * Each value matches the number of paths in its name, so numeric comparison orders states by
 * redundancy.
 */
using GalraDor.TaurusConfigurator.Localization;
using GalaSoft.MvvmLight;

namespace GalraDor.TaurusConfigurator.Data.Models.DataTypes
{
    public enum ReachabilityState : int
    {
        // Order-dependent
        Unreachable = 0,
        SinglePath = 1,
        DoublePath = 2,
    }
}
