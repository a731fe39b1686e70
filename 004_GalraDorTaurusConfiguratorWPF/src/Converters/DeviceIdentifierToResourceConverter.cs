/*
 * Turns a DeviceIdentifier bound in the view into one of three resources from
 * DeviceResourcesHelper: an icon, a name string or a description string. The Output property set
 * on the converter instance picks which one. A null value passes through as null, any other type
 * throws, and conversion back is refused.
 */
namespace GalraDor.TaurusConfigurator.WPF.Converters
{
    using System;
    using System.Globalization;
    using System.Windows.Data;
    using Data.DataTypes.Devices;
    using Resources;

    internal class DeviceIdentifierToResourceConverter : IValueConverter
    {
        public enum OutputType
        {
            Image,
            Name,
            Description
        }

        public OutputType Output { get; set; }

        public DeviceIdentifierToResourceConverter()
        {
            // Image is the default, so a converter declared without setting Output yields the
            // icon.
            Output = OutputType.Image;
        }

        public object Convert(object value, Type targetType, object parameter,
            CultureInfo culture)
        {
            if (value == null) return null;
            if (value is not DeviceIdentifier deviceIdentifierValue)
                throw new ArgumentException("'value' is not a valid DeviceIdentifier");

            switch (Output)
            {
                case OutputType.Image:
                    return DeviceResourcesHelper.GetDeviceIcon(deviceIdentifierValue);

                case OutputType.Name:
                    return DeviceResourcesHelper.GetDeviceNameString(deviceIdentifierValue);

                case OutputType.Description:
                    return DeviceResourcesHelper.GetDeviceDescriptionString(deviceIdentifierValue);
            }

            // Reached only when Output holds a value outside the three named members, for example
            // one cast from an integer.
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter,
            CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
