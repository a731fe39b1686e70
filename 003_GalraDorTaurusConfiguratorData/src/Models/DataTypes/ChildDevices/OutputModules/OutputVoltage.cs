namespace GalraDor.TaurusConfigurator.Data.Models.DataTypes.ChildDevices.OutputModules
{
    /// <summary>
    /// An index 0 or 1, not a voltage value.
    /// </summary>
    public enum OutputVoltage : int
    {
        Output_12V = 0,
        Output_24V = 1,

        // Other names of the same values, as the callers write them.
        Output12V = Output_12V,
        Output24V = Output_24V
    }
}
