/*
 * Maps an EvacuationHubDurationTest to a plain number: M1 gives 1, M3 gives 3 and M8 gives 8.
 * ConvertBack does not use that table. It casts the incoming number, read as a byte, straight to
 * the enum and accepts it only when it equals a defined member's numeric value.
 */
namespace GalraDor.TaurusConfigurator.WPF.Converters
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Windows.Data;
    using Data.Models.DataTypes.NetworkDevices;

    internal class EvacuationHubDurationTestToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter,
            CultureInfo culture)
        {
            // Null passes through as null in both directions.
            if (value == null) return null;
            if (value is not EvacuationHubDurationTest evacuationHubDurationTestValue)
                throw new ArgumentException("'value' is not a valid EvacuationHubDurationTest");

            switch (evacuationHubDurationTestValue)
            {
                case EvacuationHubDurationTest.M1:
                    return 1;

                case EvacuationHubDurationTest.M3:
                    return 3;

                case EvacuationHubDurationTest.M8:
                    return 8;
            }

            // Reached for any value other than the three listed members.
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter,
            CultureInfo culture)
        {
            if (value == null) return null;

            // System.Convert.ToByte turns the string "3" into 3, but throws for 300 or for input
            // that cannot be read as a number.
            EvacuationHubDurationTest evacuationHubDurationTestValue = (EvacuationHubDurationTest)System.Convert.ToByte(value);
            IEnumerable<EvacuationHubDurationTest> optionsTestList = Enum.GetValues(typeof(EvacuationHubDurationTest)).Cast<EvacuationHubDurationTest>();

            // Rejects a byte that no named member of the enum carries.
            if (!optionsTestList.Contains(evacuationHubDurationTestValue))
                throw new ArgumentException("'value' is not a valid EvacuationHubDurationTest");

            return evacuationHubDurationTestValue;
        }
    }
}
