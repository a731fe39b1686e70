/*
 * Levels 0 to 3 index a four-entry array. Unknown must be filtered out before indexing, because
 * 255 lies far outside it.
 */
namespace GalraDor.TaurusConfigurator.Data.ViewModels.DataTypes
{
    public enum LinkQuality : byte
    {
        // Values Start from Worst since the array indexes used directly - Do not modify pls.
        Worst = 0,
        Low = 1,
        Good = 2,
        Excellent = 3,

        Unknown = 255, // Hardcoded reserved value for unknown LQ values
    }
}
