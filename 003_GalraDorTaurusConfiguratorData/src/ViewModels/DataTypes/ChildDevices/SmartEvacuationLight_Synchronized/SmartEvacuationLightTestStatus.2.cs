namespace GalraDor.TaurusConfigurator.Data.ViewModels.DataTypes.ChildDevices.SmartEvacuationLight_Synchronized
{
    /// <summary>
    /// At most one test is active at a time.
    /// </summary>
    public enum SmartEvacuationLightTestStatus : byte
    {
        Idle = 0,
        FunctionTestActive = 1,
        DurationTestActive = 2,

        // Other names of the same values, as the callers write them.
        None = Idle,
        FunctionTest = FunctionTestActive,
        DurationTest = DurationTestActive
    }
}
