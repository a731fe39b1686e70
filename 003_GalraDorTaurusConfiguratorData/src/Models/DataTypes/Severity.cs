/*
 * Values rise with severity, so the worst of several results is their numeric maximum.
 */
using GalraDor.TaurusConfigurator.Localization;
using GalaSoft.MvvmLight;

namespace GalraDor.TaurusConfigurator.Data.Models.DataTypes
{
    public enum Severity : int
    {
        // Order-dependent
        None = 0,
        Warning = 1,
        Error = 2,
    }
}
