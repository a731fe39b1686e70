/*
 * Picks a background brush for an Event by checking its state in a fixed order of priority. A
 * restored event is light green whatever its type. Otherwise alarm types get light coral, fault
 * types get light goldenrod yellow, and every other event stays white. The four tints are created
 * once and shared, and they do not depend on the application's colour setting.
 */
using GalraDor.TaurusConfigurator.Data.DataTypes;
using GalraDor.TaurusConfigurator.Data.DataTypes.Events;
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;


namespace GalraDor.TaurusConfigurator.WPF.Converters
{
    class __EventToSolidBrushConverter : IValueConverter
    {
        #region  Private Fields

        private static readonly SolidColorBrush _whiteBrush;
        private static readonly SolidColorBrush _redBrush;
        private static readonly SolidColorBrush _yellowBrush;
        private static readonly SolidColorBrush _greenBrush;

        #endregion //Private Fields
        
        #region Constructors/Destructors

        static __EventToSolidBrushConverter()
        {
            _whiteBrush = new SolidColorBrush(Colors.White);
            _redBrush = new SolidColorBrush(Colors.LightCoral);
            _yellowBrush = new SolidColorBrush(Colors.LightGoldenrodYellow);
            _greenBrush = new SolidColorBrush(Colors.LightGreen);
        }

        #endregion Constructors/Destructors

        #region  Public Methods

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null or any non-Event value throws, so the binding source must always be an Event.
            if (!(value is Event eventData))
                throw new ArgumentException("'value' is not a valid Event");

            // Checked first, so a restored alarm or fault turns green instead of keeping its alarm
            // or fault colour.
            if (eventData.Restored)
                return _greenBrush;

            // Alarm is tested before fault, so a type for which both helpers return true is shown
            // in the alarm colour.
            if (EventTypeHelper.IsAlarm(eventData.EventType))
                return _redBrush;

            if (EventTypeHelper.IsFault(eventData.EventType))
                return _yellowBrush;

            // Example: an unrestored event that is neither an alarm nor a fault ends up white.
            return _whiteBrush;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion //Public Methods
    }
}
