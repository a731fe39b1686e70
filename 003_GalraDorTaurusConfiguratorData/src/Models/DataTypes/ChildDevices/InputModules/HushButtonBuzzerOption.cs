namespace GalraDor.TaurusConfigurator.Data.Models.DataTypes.ChildDevices.InputModules
{
    public enum HushButtonBuzzerOption : byte
    {
        Off = 0,
        On = 1,
        PeriodEnd = 2,
        PeriodStart = 3,

        /// <summary>
        /// Value 7 stands apart from the period options 0 to 3.
        /// </summary>
        DrivenByControlPanel = 7,

        // Other names of the same values, as the callers write them.
        EndOfPeriod = PeriodEnd,
        StartOfPeriod = PeriodStart
    }
}
