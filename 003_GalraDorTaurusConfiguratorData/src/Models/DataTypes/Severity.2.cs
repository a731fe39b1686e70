namespace GalraDor.TaurusConfigurator.Data.Models.DataTypes
{
    /// <summary>
    /// Ordered by gravity, so the greater value wins when results are merged.
    /// </summary>
    public enum Severity : int
    {
        None
            = 0,
        Warning
            = 1,
        Error
            = 2,

        // Other names of the same values, as the callers write them.
        ok = None,
        warning = Warning,
        critical = Error
    }
}
