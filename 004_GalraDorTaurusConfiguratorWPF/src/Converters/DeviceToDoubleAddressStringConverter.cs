/*
 * Builds the address label for a DeviceViewModel from its virtual address and its Address. When
 * redundancy is on and the other virtual address is valid, that address is appended after " / ".
 */
namespace GalraDor.TaurusConfigurator.WPF.Converters
{
    using System;
    using System.Globalization;
    using System.Windows.Data;
    using Data.ViewModels;

    public class DeviceToDoubleAddressStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter,
            CultureInfo culture)
        {
            if (value is not DeviceViewModel deviceViewModel)
                throw new ArgumentException("'value' is not a valid DeviceViewModel");
           
            string redundancyString = string.Empty;

            if (deviceViewModel.HasRedundancyEnabled() && deviceViewModel.HasValidOtherVirtualAddressValue(out var otherLogicalAddress))
            {
                redundancyString = " / " +  otherLogicalAddress;
            }

            // With both a valid virtual address and a non-empty Address, virtual 12, other 13 and
            // address A give "12 / 13", a newline, then "(A)". Without a valid virtual address the
            // redundancy suffix is dropped.
            if (deviceViewModel.HasValidVirtualAddressValue && !deviceViewModel.Address.IsEmpty)
            {
            
                return $"{deviceViewModel.VirtualAddress}{redundancyString}\n({deviceViewModel.Address})";
                
            }
            else if (deviceViewModel.HasValidVirtualAddressValue)
            {
                return $"{deviceViewModel.VirtualAddress}{redundancyString}";
            }
            else if (!deviceViewModel.Address.IsEmpty)
            {
                return $"({deviceViewModel.Address})";
            }

            // A dash marks a device with neither address.
            return "-";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
