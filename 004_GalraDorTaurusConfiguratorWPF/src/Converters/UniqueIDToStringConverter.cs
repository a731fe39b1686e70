/*
 * Converts in both directions between a numeric unique ID and its text form through
 * UniqueIDHelper.
 */
using GalraDor.TaurusConfigurator.Data.DataTypes;
using System; 
using System.Globalization;
using System.Windows.Data;

namespace GalraDor.TaurusConfigurator.WPF.Converters;

public class UniqueIDToStringConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        // Any convertible numeric value is accepted; a negative or non-numeric value makes the
        // conversion throw.
        var uniqueID = System.Convert.ToUInt64(value);
        return UniqueIDHelper.ToString(uniqueID);
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        var text = value.ToString();
        return UniqueIDHelper.FromString(text!);
    }
}
