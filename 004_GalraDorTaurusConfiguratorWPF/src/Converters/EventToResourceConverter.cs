using GalraDor.TaurusConfigurator.Data.DataTypes.Events;
using GalraDor.TaurusConfigurator.Data.Resources;
using System;
using System.Globalization;
using System.Windows.Data;

namespace GalraDor.TaurusConfigurator.WPF.Converters;

/// <summary>
/// Gives the translated description of an event, as the Data part's event strings build it.
/// </summary>
public class EventToResourceConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        if (value is not Event eventData)
        {
            throw new ArgumentException("'value' is not a valid Event");
        }
        return EventStrings.GetString(eventData);
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotSupportedException();
    }
}
