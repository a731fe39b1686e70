using System;
using System.Globalization;
using System.Windows.Data;

namespace GalraDor.TaurusConfigurator.WPF.Converters;

/// <summary>
/// Turns a Unix time stamp (seconds since 1970-01-01 UTC) into the local date and time.
/// </summary>
public class UnixTimeStampToLocalTimeConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        if (value == null)
        {
            return null;
        }
        long seconds = System.Convert.ToInt64(value, culture);
        return DateTimeOffset.FromUnixTimeSeconds(seconds).LocalDateTime;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotSupportedException();
    }
}
