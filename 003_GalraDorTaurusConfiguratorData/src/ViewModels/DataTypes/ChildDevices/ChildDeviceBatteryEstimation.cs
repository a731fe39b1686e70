namespace GalraDor.TaurusConfigurator.Data.ViewModels.DataTypes.ChildDevices
{
    /// <summary>
    /// Values 0 to 6 go from most to least charge, so a lower value means more charge.
    /// </summary>
    public enum ChildDeviceBatteryEstimation : byte
    {
        MoreThan50Percent = 0,
        MoreThan40Percent = 1,
        MoreThan30Percent = 2,
        MoreThan20Percent = 3,
        MoreThan10Percent = 4,
        MoreThan5Percent = 5,
        LessThan5Percent = 6,
        NotAvailable = 7,
        /// <summary>
        /// Zero is 0xFF, outside the 0 to 7 order, so test it before any range comparison.
        /// </summary>
        Zero = 0xFF
    }
}
