/*
 * Maps a PSUSignalMode to a radio button's checked state and back. Convert reports whether the
 * bound mode equals the mode given as converter parameter. ConvertBack turns a checked button into
 * that parameter mode. Both directions throw ArgumentException on wrongly typed input.
 */
using System;
using System.Windows.Data;
using System.Globalization;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes.NetworkDevices;

namespace GalraDor.TaurusConfigurator.WPF.Converters
{
    public class PSUSignalModeMatchConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter,
                                CultureInfo culture)
        {
            // Check 'value'
            if( !( value is PSUSignalMode signalMode ) )
            {
                // A null value also fails this type test, so an unset source throws rather than
                // yielding false.
                throw new ArgumentException( "'value' is not a valid PSUSignalMode" );
            }

            // Check 'parameter'
            if( !( parameter is PSUSignalMode paramSignalMode ) )
            {
                throw new ArgumentException( "'parameter' is not a valid PSUSignalMode" );
            }

            // Return comperation result
            return signalMode == paramSignalMode;
        }

        public object ConvertBack( object value, Type targetType, object parameter,
                                    CultureInfo culture )
        {
            // Check 'value'
            if( !( value is bool rbIsChecked ) )
            {
                throw new ArgumentException( "'value' is not a valid bool" );
            }

            // Check 'parameter'
            if( !( parameter is PSUSignalMode paramSignalMode ) )
            {
                // Each button in the group must pass its own mode as parameter, or no mode can be
                // written back.
                throw new ArgumentException( "'parameter' is not a valid PSUSignalMode" );
            }

            // Only the button being checked writes back its mode; the one its group unchecks
            // writes nothing.
            return rbIsChecked ? paramSignalMode : Binding.DoNothing;
        }
    }
}
