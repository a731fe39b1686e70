using System;
using System.Globalization;
using System.Windows.Data;
using static GalraDor.TaurusConfigurator.WPF.GettextHelper;

namespace GalraDor.TaurusConfigurator.WPF.Converters;

/// <summary>
/// Marks a boolean property with:
///     true     for: "match"
///     false    for: "no match"
/// 
/// points on https://stackoverflow.com/questions/398341/how-to-bind-radiobuttons-to-an-enum
/// </summary>
public class BooleanMatchConverter : IValueConverter
{
    /// <summary>
    /// Compares a bool binding with the bool in ConverterParameter, e.g. for radio buttons bound to
    /// one property.
    /// </summary>
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        if (value is not bool)
            throw new ArgumentException(Catalog.GetString($"'{nameof(value)}' is not a valid bool"));

        if (parameter == null) throw new ArgumentNullException("parameter");

        var boolVal = (bool)value;
        // The parameter is often the XAML string "True" or "False"; Convert.ToBoolean parses these
        // and throws on other text.
        var targetBool = System.Convert.ToBoolean(parameter);

        return boolVal == targetBool;
    }

    /// <summary>
    /// ConvertBack returns the parameter only for a checked button, so it writes its own value; the
    /// button its group unchecks writes nothing.
    /// </summary>
    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        if (value is not bool)
            throw new ArgumentException(Catalog.GetString($"'{nameof(value)}' is not a valid bool"));

        if (parameter == null) throw new ArgumentNullException("parameter");

        if (!(bool)value) return Binding.DoNothing;

        return System.Convert.ToBoolean(parameter);
    }
}
