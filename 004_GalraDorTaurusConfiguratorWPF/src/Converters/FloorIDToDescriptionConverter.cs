/*
 * Looks up the description of the floor whose FloorID matches a bound integer. It searches the
 * Floors collection of the BaseContextViewModel given at construction. The internal constructor
 * needs that context, so the converter cannot be created from markup through a parameterless
 * constructor.
 */
namespace GalraDor.TaurusConfigurator.WPF.Converters
{
    using System;
    using System.Diagnostics;
    using System.Globalization;
    using System.Linq;
    using System.Windows.Data;
    using ViewModel;

    public class FloorIDToDescriptionConverter : IValueConverter
    {
        private readonly BaseContextViewModel _context;

        internal FloorIDToDescriptionConverter(BaseContextViewModel context)
        {
            Debug.Assert(context != null);
            _context = context;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            int floorID;

            if (value == null) return null;
            if (value is not int floorValue)
                throw new ArgumentException("'value' is not a valid floor ID");

            floorID = floorValue;

            // FirstOrDefault takes the first floor when IDs repeat and gives null when none match.
            // The null-conditional then turns that into a null description.
            var floor = _context.Floors.Where(f => f.FloorID == floorID).FirstOrDefault();
            return floor?.Description;
        }

        public object ConvertBack(object value, Type targetType, object parameter,
            CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
