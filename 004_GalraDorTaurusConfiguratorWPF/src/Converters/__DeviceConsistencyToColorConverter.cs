/*
 * Maps a DeviceConsistency value to a plain Color for WPF bindings by grouping the states into
 * four colours: gray for unobserved or common-error devices, firebrick for unique-ID and surplus
 * problems, gold for pending commissioning or decommissioning, and green or deep sky blue for Ok.
 */
using GalraDor.TaurusConfigurator.Data.Models.DataTypes;
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace GalraDor.TaurusConfigurator.WPF.Converters
{
    internal class __DeviceConsistencyToColorConverter : IValueConverter
    {
        #region  Public Methods

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Any value that is not a DeviceConsistency, null included, throws instead of falling
            // back to a default colour.
            if(!(value is DeviceConsistency deviceConsistency))
                throw new ArgumentException("'value' is not a valid DeviceConsistency");
            
            switch (deviceConsistency)
            {
                case DeviceConsistency.NotObserved:
                case DeviceConsistency.CommonError:
                    return Colors.Gray;
                case DeviceConsistency.UniqueID_NotSetOnBus:
                case DeviceConsistency.UniqueID_Duplicate:
                case DeviceConsistency.Consistent_UniqueID_Mismatch:
                case DeviceConsistency.Surplus:
                    return Colors.Firebrick;
                case DeviceConsistency.Ok:
                    // The alternative-colour flag is read on every call here, so a change to
                    // UseAlternativeColors shows up on the next conversion.
                    var app = (App)System.Windows.Application.Current;
                    return app.UseAlternativeColors ? Colors.DeepSkyBlue : Colors.ForestGreen;
                case DeviceConsistency.DecommissioningRequired:
                case DeviceConsistency.CommissioningRequired:
                    return Colors.Gold;
            }

            // Reached only for a DeviceConsistency value not listed above, such as an undefined
            // number cast to the enum.
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The binding must be one-way, since converting a colour back to a state throws.
            throw new NotImplementedException();
        }

        #endregion //Public Methods
    }
}
