/*
 * Turns a DeviceConsistency into one of five shared SolidColorBrush instances, and the Output
 * property chooses whether the brush is for a fill or a stroke. The brushes are built once in the
 * static constructor, which reads the App's UseAlternativeColors flag for the Ok brush, so that
 * choice is fixed after the type is first used. For NotObserved, UniqueID_NotSetOnBus,
 * Consistent_UniqueID_Mismatch and DecommissioningRequired the fill is white and only the stroke
 * carries the state colour. An element bound through two instances, one per OutputType, therefore
 * shows those states as outlined and the remaining states as filled.
 */
using GalraDor.TaurusConfigurator.Data.Models.DataTypes;
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace GalraDor.TaurusConfigurator.WPF.Converters
{
    internal class __DeviceConsistencyToSolidColorBrushConverter : IValueConverter
    {

        #region  Public Properties

        /// <summary>
        /// Set per converter instance, for example in XAML, and read on every Convert call; the
        /// instance constructor defaults it to FillBrush.
        /// </summary>
        public OutputType Output { get; set; }

        #endregion //Public Properties        
        
        #region  Private Fields

        private static readonly SolidColorBrush _greyBrush;
        private static readonly SolidColorBrush _redBrush;
        private static readonly SolidColorBrush _yellowBrush;
        private static readonly SolidColorBrush _greenBrush;
        private static readonly SolidColorBrush _whiteBrush;

        #endregion //Private Fields
        
        
        #region Constructors/Destructors

        /// <summary>
        /// Runs once before the type is first used and casts Application.Current to App, so it
        /// needs the App to be the running application at that moment.
        /// </summary>
        static __DeviceConsistencyToSolidColorBrushConverter()
        {
            var app = (App)System.Windows.Application.Current;

            _greyBrush = new SolidColorBrush(Colors.Gray);
            _redBrush = new SolidColorBrush(Colors.Firebrick);
            _yellowBrush = new SolidColorBrush(Colors.Gold);
            _greenBrush = app.UseAlternativeColors ? new SolidColorBrush(Colors.DeepSkyBlue) : new SolidColorBrush(Colors.ForestGreen);
            _whiteBrush = new SolidColorBrush(Colors.White);
        }

        public __DeviceConsistencyToSolidColorBrushConverter()
        {
            // Without this default a new instance would still get FillBrush, the enum's zero
            // value, but setting it here keeps the default explicit.
            Output = OutputType.FillBrush;
        }

        #endregion Constructors/Destructors

        #region  Public Methods

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is DeviceConsistency deviceConsistency))
                throw new ArgumentException("'value' is not a valid DeviceConsistency");

            switch (deviceConsistency)
            {
                case DeviceConsistency.NotObserved:
                    // Example: NotObserved gives grey with StrokeBrush and white with FillBrush,
                    // which draws a grey outline on a white shape.
                    return Output == OutputType.StrokeBrush ? _greyBrush : _whiteBrush;
                case DeviceConsistency.CommonError:
                    return _greyBrush;
                case DeviceConsistency.UniqueID_NotSetOnBus:
                case DeviceConsistency.Consistent_UniqueID_Mismatch:
                    return Output == OutputType.StrokeBrush ? _redBrush : _whiteBrush;
                // These two states are red for both fill and stroke, whereas the two states above
                // only get a red outline.
                case DeviceConsistency.UniqueID_Duplicate:
                case DeviceConsistency.Surplus:
                    return _redBrush;
                case DeviceConsistency.Ok:
                    return _greenBrush;
                case DeviceConsistency.DecommissioningRequired:
                    return Output == OutputType.StrokeBrush ? _yellowBrush : _whiteBrush;
                case DeviceConsistency.CommissioningRequired:
                    return _yellowBrush;
            }

            // Returned only for enum values without a case above.
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        public enum OutputType
        {
            FillBrush = 0,
            StrokeBrush = 1
        }

        #endregion //Public Methods		
    }
}
