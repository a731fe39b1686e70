/*
 * Builds the text shown for a NetworkDeviceViewModel in a selector. The address goes in
 * parentheses, the virtual address is prefixed when valid, and " - " plus the unique ID string is
 * appended when one exists. Virtual 5, address A and ID X give "5 (A) - X", and null input gives
 * null.
 */
namespace GalraDor.TaurusConfigurator.WPF.Converters
{
    using System;
    using System.Globalization;
    using System.Windows.Data;
    using Data.ViewModels;

    public class NetworkDeviceSelectorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter,
            CultureInfo culture)
        {
            if (value == null) return null;
            if (value is not NetworkDeviceViewModel device)
                throw new ArgumentException("'device' is not a valid NetworkDeviceViewModel");

            string str = $"({device.Address})";
            if (device.HasValidVirtualAddressValue) str = $"{device.VirtualAddress} {str}";
            if (device.HasUniqueID) str = $"{str} - {device.UniqueIDString}";
            
            return str;
        }

        public object ConvertBack(object value, Type targetType, object parameter,
            CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
