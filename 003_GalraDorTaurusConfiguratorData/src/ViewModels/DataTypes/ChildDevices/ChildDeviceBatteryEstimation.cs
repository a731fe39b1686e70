/*
 * Battery level bands for a child device: codes 0 to 6 run from above 50 percent down to below 5
 * percent, 7 means not available, and 0xFF means Zero.
 */
namespace GalraDor.TaurusConfigurator.Data.ViewModels.DataTypes.ChildDevices
{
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
        Zero = 0xFF,

        // Other names of the same values, as the callers write them.
        GreaterThen50 = MoreThan50Percent,
        /// <summary>
        /// These aliases reuse the band codes, so a lower code means more charge. Enum.ToString may
        /// print any alias for a value.
        /// </summary>
        GreaterThen40 = MoreThan40Percent,
        GreaterThen30 = MoreThan30Percent,
        GreaterThen20 = MoreThan20Percent,
        GreaterThen10 = MoreThan10Percent,
        GreaterThen5 = MoreThan5Percent,
        LessThen5 = LessThan5Percent,
        Level100To50 = MoreThan50Percent,
        Level100To40 = MoreThan40Percent,
        Level100To30 = MoreThan30Percent,
        Level100To20 = MoreThan20Percent,
        Level100To10 = MoreThan10Percent,
        Level100To5 = MoreThan5Percent,
        Level5To0 = LessThan5Percent,
        LevelNotAvailable = NotAvailable,
        UNKNOWN_VALUE = NotAvailable,
        Used = Zero,
        BAD = Zero
    }
}
