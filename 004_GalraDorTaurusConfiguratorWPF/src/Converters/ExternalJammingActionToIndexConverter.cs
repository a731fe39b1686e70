/*
 * Converts an ExternalJammingAction to its numeric value as an int, for use as an index.
 * ConvertBack reads the number as a byte and casts it to the enum. Neither direction validates, so
 * null throws.
 */
namespace GalraDor.TaurusConfigurator.WPF.Converters
{
    using System;
    using System.Globalization;
    using System.Windows.Data;
    using Data.Models.DataTypes;

    public class ExternalJammingActionToIndexConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter,
            CultureInfo culture)
        {
            var jammingAction = (ExternalJammingAction)value;
            return (int)jammingAction;
        }

        public object ConvertBack(object value, Type targetType, object parameter,
            CultureInfo culture)
        {
            var action = System.Convert.ToByte(value);
            return (ExternalJammingAction)action;
        }
    }
}
