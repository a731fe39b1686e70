/*
 * Maps a device status flag to a brush. True becomes red when Output is Alarm, which is the
 * default, or gold when it is Fault, and false is grey in both modes. The three brushes are static
 * and shared by every instance, so callers receive the same brush objects each time. Anything that
 * is not a bool, null included, throws.
 */
namespace GalraDor.TaurusConfigurator.WPF.Converters
{
    using System;
    using System.Globalization;
    using System.Windows.Data;
    using System.Windows.Media;

    internal class DeviceStatusBoolToSolidColorBrushConverter : IValueConverter
    {
        public enum OutputType
        {
            Alarm,
            Fault
        }

        public OutputType Output { get; set; }

        private static readonly SolidColorBrush _greyBrush = new(Colors.Gray);
        private static readonly SolidColorBrush _redBrush = new(Colors.Firebrick);
        private static readonly SolidColorBrush _yellowBrush = new(Colors.Gold);

        public DeviceStatusBoolToSolidColorBrushConverter()
        {
            Output = OutputType.Alarm;
        }

        public object Convert(object value, Type targetType, object parameter,
            CultureInfo culture)
        {
            if (value is not bool deviceStatusValue)
                throw new ArgumentException("'value' is not a valid bool");

            switch (Output)
            {
                case OutputType.Alarm:
                    return deviceStatusValue ? _redBrush : _greyBrush;

                case OutputType.Fault:
                    return deviceStatusValue ? _yellowBrush : _greyBrush;
            }

            // Only reached when Output holds an undefined enum value.
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter,
            CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
