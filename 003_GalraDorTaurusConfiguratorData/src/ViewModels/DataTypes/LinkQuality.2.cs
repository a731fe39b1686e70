namespace GalraDor.TaurusConfigurator.Data.ViewModels.DataTypes
{
    /// <summary>
    /// Values 0 to 3 are ordered by quality; Unknown is 0xFF, so exclude it before comparing.
    /// </summary>
    public enum LinkQuality : byte
    {
        Worst = 0,
        Low = 1,
        Good = 2,
        Excellent = 3,
        Unknown = 0xFF,

        // Other names of the same values, as the callers write them.
        WORST = Worst,
        VeryBad = Worst,
        LOW = Low,
        Bad = Low,
        GOOD = Good,
        EXCELLENT = Excellent,
        VeryGood = Excellent,
        AllAvailable = Excellent,
        UNKNOWN = Unknown,
        QualityUnknown = Unknown
    }
}
