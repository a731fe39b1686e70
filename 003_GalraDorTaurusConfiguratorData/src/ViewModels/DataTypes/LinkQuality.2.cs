/*
 * Link quality grades from 0 (worst) to 3 (excellent), with 0xFF for unknown.
 */
namespace GalraDor.TaurusConfigurator.Data.ViewModels.DataTypes
{
    public enum LinkQuality : byte
    {
        Worst = 0,
        Low = 1,
        Good = 2,
        Excellent = 3,
        Unknown = 0xFF
    }
}
