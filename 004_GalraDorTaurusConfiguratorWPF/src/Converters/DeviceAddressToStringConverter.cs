using GalraDor.TaurusConfigurator.Data.DataTypes;
using System;
using System.Globalization;
using System.Windows.Data;

namespace GalraDor.TaurusConfigurator.WPF.Converters;

/// <summary>
/// Shows a radio address as "expander:device", or "-" when the device has no address.
/// </summary>
public class DeviceAddressToStringConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        if (value is not DeviceAddress address)
        {
            throw new ArgumentException("'value' is not a valid DeviceAddress");
        }
        return address.IsEmpty ? "-" : address.ToString();
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotSupportedException();
    }
}
