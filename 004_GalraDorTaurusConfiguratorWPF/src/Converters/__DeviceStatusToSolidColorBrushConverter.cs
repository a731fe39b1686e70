/*
 * Maps a SimplifiedDeviceStatus to a shared brush: red for both fault states, gold for Warning,
 * green for Default and grey for Unknown. The four brushes are created once in the static
 * constructor. Default uses deep sky blue instead of green when the App's alternative-colour flag
 * is set at the time the type is first used. Later changes to that flag have no effect on these
 * brushes.
 */
using GalraDor.TaurusConfigurator.Data.Models.DataTypes;
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace GalraDor.TaurusConfigurator.WPF.Converters
{
    internal class __DeviceStatusToSolidColorBrushConverter : IValueConverter
    {
        #region  Private Fields

        private static readonly SolidColorBrush _greyBrush;
        private static readonly SolidColorBrush _redBrush;
        private static readonly SolidColorBrush _yellowBrush;
        private static readonly SolidColorBrush _greenBrush;

        #endregion //Private Fields
        
        
        #region Constructors/Destructors

        /// <summary>
        /// Runs once, before the first conversion; the cast requires Application.Current to be the
        /// App instance.
        /// </summary>
        static __DeviceStatusToSolidColorBrushConverter()
        {
            var app = (App)System.Windows.Application.Current;

            _greyBrush = new SolidColorBrush(Colors.Gray);
            _redBrush = new SolidColorBrush(Colors.Firebrick);
            _yellowBrush = new SolidColorBrush(Colors.Gold);
            _greenBrush = app.UseAlternativeColors
                ? new SolidColorBrush(Colors.DeepSkyBlue)
                : new SolidColorBrush(Colors.ForestGreen);
        }

        #endregion Constructors/Destructors

        #region  Public Methods

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Any other type, including null, throws instead of returning a neutral brush.
            if(!(value is SimplifiedDeviceStatus status))
                throw new ArgumentException("'value' is not a valid SimplifiedDeviceStatus");

            switch (status)
            {
                case SimplifiedDeviceStatus.Fault:
                // An acknowledged fault keeps the same red as an active one.
                case SimplifiedDeviceStatus.FaultAckn:
                    return _redBrush;
                case SimplifiedDeviceStatus.Warning:
                    return _yellowBrush;
                case SimplifiedDeviceStatus.Default:
                    return _greenBrush;
                case SimplifiedDeviceStatus.Unknown:
                    return _greyBrush;
            }

            // Returned only for status values that have no case above.
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion //Public Methods		
    }
}
