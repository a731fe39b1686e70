/*
 * Converts a ushort virtual address to its display text through DevicesHelper, so screens match
 * the PDF reports, showing "-" for the default address.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using GalraDor.TaurusConfigurator.WPF.Services.Report;

namespace GalraDor.TaurusConfigurator.WPF.Converters;

/// <summary>
/// Shows a virtual address as the reports do.
/// </summary>
public class VirtualAddressToStringConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        // Only a boxed ushort matches, so an int or null value throws instead of being converted.
        if (value is not ushort virtualAddress)
        {
            throw new ArgumentException("'value' is not a valid virtual address");
        }
        return DevicesHelper.GetVirtualAddressString(virtualAddress);
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotSupportedException();
    }
}
