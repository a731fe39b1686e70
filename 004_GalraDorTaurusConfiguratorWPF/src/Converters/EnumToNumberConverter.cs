/*
 * Converts an enum value to its underlying integral type, so a byte-backed member yields a byte.
 * ConvertBack turns a number into a member of the target enum type. Both directions return null
 * for null input or a non-enum type instead of throwing.
 */
namespace GalraDor.TaurusConfigurator.WPF.Converters
{
    using System;
    using System.Globalization;
    using System.Windows.Data;

    public class EnumToNumberConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            object convertedValue = null;

            if (value != null && value.GetType().IsEnum)
            {
                convertedValue = System.Convert.ChangeType(value, Enum.GetUnderlyingType(value.GetType()));
            }

            return convertedValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter,
            CultureInfo culture)
        {
            object convertedValue = null;

            if (value != null && targetType.IsEnum)
            {
                convertedValue = Enum.ToObject(targetType, value);
            }

            return convertedValue;
        }
    }
}
