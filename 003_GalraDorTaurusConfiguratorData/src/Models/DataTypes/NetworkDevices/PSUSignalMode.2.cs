namespace GalraDor.TaurusConfigurator.Data.Models.DataTypes.NetworkDevices
{
    /// <summary>
    /// Values match one two-bit field of PSUSettingsFlags; value 2 is not defined.
    /// </summary>
    public enum PSUSignalMode : byte
    {
        Disabled = 0,
        Open = 1,
        Low = 3,

        // The remaining value of the two-bit mode.
        Latching = 2
    }

}
