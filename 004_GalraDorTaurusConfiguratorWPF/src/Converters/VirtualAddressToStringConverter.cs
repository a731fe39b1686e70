using System;
using System.Globalization;
using System.Windows.Data;

namespace GalraDor.TaurusConfigurator.WPF.Converters;

/// <summary>
/// Shows a virtual address as its number, or "-" for 65535, the value that marks no virtual
/// address.
/// </summary>
public class VirtualAddressToStringConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        if (value is not ushort virtualAddress)
        {
            throw new ArgumentException("'value' is not a valid virtual address");
        }
        return (virtualAddress == 65535) ? "-" : virtualAddress.ToString(culture);
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotSupportedException();
    }
}
