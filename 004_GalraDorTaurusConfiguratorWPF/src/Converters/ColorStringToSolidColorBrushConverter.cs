/*
 * Parses a colour string into a new SolidColorBrush and, in reverse, turns a brush's Color back
 * into a string.
 */
using static GalraDor.TaurusConfigurator.WPF.GettextHelper;
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace GalraDor.TaurusConfigurator.WPF.Converters;

/// <summary>
/// Converts a <see cref="string"/>in a <see cref="SolidColorBrush"/>.<br/>
/// Useful to convert a BindingExpression in a <see cref="Style"/>.
/// </summary>
internal class ColorStringToSolidColorBrushConverter : IValueConverter
{
    public object Convert(
        object value,
        Type targetType,
        object parameter,
        CultureInfo culture)
    {
        // A non-string value, null included, throws rather than falling back to a default colour.
        if(value is not string stringRappresentationOfColor)
        {
            throw new ArgumentException(Catalog.GetString("'{0}' is not a valid Color string", nameof(value)));
        }
        // ColorConverter accepts named colours and hex forms such as '#FF0000', and throws on text
        // it can't parse.
        Color color = (Color)ColorConverter.ConvertFromString(stringRappresentationOfColor);
        return new SolidColorBrush(color);
    }
    public object ConvertBack(
        object value,
        Type targetType,
        object parameter,
        CultureInfo culture)
    {
        if(!(value is SolidColorBrush))
        {
            throw new ArgumentException(Catalog.GetString("'{0}' is not a valid SolidColorBrush", nameof(value)));
        }
        SolidColorBrush colorBrush = (SolidColorBrush)value;
        // Color.ToString gives the '#AARRGGBB' form, so a brush made from 'Red' comes back as
        // '#FFFF0000' rather than as the name.
        return colorBrush.Color.ToString();
    }
}
