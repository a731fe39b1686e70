// Stand-in for Syncfusion.SfGridConverter.WPF's time converter (not served here): a Unix time
// stamp (seconds) shown as local date and time.
using System;
using System.Globalization;
using System.Windows.Data;

namespace Syncfusion.UI.Xaml.Grid.Converter;

public class UnixTimeStampToLocalTimeConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        return value is null ? null : DateTimeOffset.FromUnixTimeSeconds(System.Convert.ToInt64(value, culture)).LocalDateTime;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        return value is DateTime time ? new DateTimeOffset(time).ToUnixTimeSeconds() : null;
    }
}
