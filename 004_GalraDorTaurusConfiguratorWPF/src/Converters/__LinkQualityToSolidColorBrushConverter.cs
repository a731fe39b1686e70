/*
 * Translates a LinkQuality grade into a shared brush on a five-step scale: red for Bad, gold for
 * Poor, a lighter green for Good, a darker green for Excellent and grey for Unknown. In
 * alternative-colour mode both greens are replaced by light sky blue and deep sky blue, which
 * keeps the light-to-dark order between Good and Excellent. The static constructor makes that
 * choice once, when the type is first used.
 */
using GalraDor.TaurusConfigurator.Data.ViewModels.DataTypes;
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace GalraDor.TaurusConfigurator.WPF.Converters
{
    internal class __LinkQualityToSolidColorBrushConverter :IValueConverter
    {
        #region  Private Fields

        private static readonly SolidColorBrush _greyBrush;
        private static readonly SolidColorBrush _redBrush;
        private static readonly SolidColorBrush _yellowBrush;
        /// <summary>
        /// Used for Good, a lighter shade than _greenBrush, which is kept for Excellent.
        /// </summary>
        private static readonly SolidColorBrush _lightGreenBrush;
        private static readonly SolidColorBrush _greenBrush;

        #endregion //Private Fields
        
        
        #region Constructors/Destructors

        /// <summary>
        /// Casts Application.Current to App, so the type has to be first touched while the App is
        /// running.
        /// </summary>
        static __LinkQualityToSolidColorBrushConverter()
        {
            var app = (App)System.Windows.Application.Current;

            _greyBrush = new SolidColorBrush(Colors.Gray);
            _redBrush = new SolidColorBrush(Colors.Firebrick);
            _yellowBrush = new SolidColorBrush(Colors.Gold);
            // Read only here, so changing UseAlternativeColors later does not recolour brushes
            // that have already been created.
            if (app.UseAlternativeColors)
            {
                _lightGreenBrush = new SolidColorBrush(Colors.LightSkyBlue);
                _greenBrush = new SolidColorBrush(Colors.DeepSkyBlue);
            }
            else
            {
                _lightGreenBrush = new SolidColorBrush(Colors.LimeGreen);
                _greenBrush = new SolidColorBrush(Colors.ForestGreen);
            }
        }

        #endregion Constructors/Destructors
        
        #region  Public Methods

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null or any value that is not a LinkQuality throws an ArgumentException.
            if (!(value is LinkQuality deviceConsistency))
                throw new ArgumentException("'value' is not a valid LinkQuality");

            switch (deviceConsistency)
            {
                case LinkQuality.Bad:
                    return _redBrush;
                case LinkQuality.Poor:
                    return _yellowBrush;
                case LinkQuality.Good:
                    return _lightGreenBrush;
                case LinkQuality.Excellent:
                    return _greenBrush;
                case LinkQuality.Unknown:
                    return _greyBrush;
            }

            // Returned only for LinkQuality values without a case above.
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion //Public Methods
    }
}
