using System;
using System.Globalization;
using System.Windows.Data;

namespace GalraDor.TaurusConfigurator.WPF.Xaml
{
    /// <summary>
    /// Lets a numeric box that edits a double show and write back a ushort value; null stays null.
    /// </summary>
    public class UInt16Converter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value == null ? null : System.Convert.ToDouble(value, culture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value == null ? null : System.Convert.ToUInt16(value, culture);
        }
    }
}
