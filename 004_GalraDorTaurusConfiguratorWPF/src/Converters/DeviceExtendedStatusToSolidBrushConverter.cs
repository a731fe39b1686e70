using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace GalraDor.TaurusConfigurator.WPF.Converters;

/// <summary>
/// Converts a <see cref="bool"/> in a <see cref="SolidColorBrush"/>.<br/>
/// Useful to convert a BindingExpression in a <see cref="Style"/>.<br/>
/// NOTE: It can be used only in one-way binding.
/// </summary>
public class DeviceExtendedStatusToSolidBrushConverter : IValueConverter
{
    private static readonly SolidColorBrush _greyBrush;
    private static readonly SolidColorBrush _yellowBrush;

    /// <summary>
    /// These brushes are static and not frozen, so every binding gets the same instance. Changing
    /// one changes every control that uses it.
    /// </summary>
    static DeviceExtendedStatusToSolidBrushConverter()
    {
        _greyBrush = new(Colors.Gray);
        _yellowBrush = new(Colors.Gold);
    }

    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        if (value is bool deviceUnderReplacement)
        {
            if (deviceUnderReplacement) 
                return _yellowBrush;
            else 
                return _greyBrush;
        }
        // A non-bool value, including null, gives null, which leaves the target without a brush.
        return null;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotImplementedException();
    }
}
