/*
 * Maps a Severity to a light background brush for bindings: ok to green, warning to yellow,
 * critical to coral. The conversion is one-way, and ConvertBack throws.
 */
using GalraDor.TaurusConfigurator.Data.Models.DataTypes;
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace GalraDor.TaurusConfigurator.WPF.Converters;

internal class SeverityToSolidColorBrushConverter : IValueConverter
{
    private static readonly SolidColorBrush _greenBrush;
    private static readonly SolidColorBrush _yellowBrush;
    private static readonly SolidColorBrush _redBrush;

    /// <summary>
    /// The brushes are built once here, and the same three objects are returned on every call and
    /// shared by all converter instances.
    /// </summary>
    static SeverityToSolidColorBrushConverter()
    {
        _greenBrush = new SolidColorBrush(Colors.LightGreen);
        _yellowBrush = new SolidColorBrush(Colors.LightGoldenrodYellow);
        _redBrush = new SolidColorBrush(Colors.LightCoral);
    }

    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        if (value is not Severity)
            throw new ArgumentException($"'{nameof(value)}' is not a valid {nameof(Severity)}");

        switch ((Severity)value)
        {
            case Severity.ok:
                return _greenBrush;
            case Severity.warning:
                return _yellowBrush;
            case Severity.critical:
                return _redBrush;
            // Any other Severity value yields null, so the target property receives no brush.
            default:
                return null!;
        }
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotImplementedException();
}
