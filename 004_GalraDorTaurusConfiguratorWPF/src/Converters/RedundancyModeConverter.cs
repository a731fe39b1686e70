/*
 * One-way WPF converter that turns a RedundancyMode into its translated display name from the
 * gettext catalog. A value of any other type throws ArgumentException, and ConvertBack throws, so
 * bindings that use it must not write back.
 */
using GalraDor.TaurusConfigurator.Data.Models.DataTypes.NetworkDevices;
using System;
using System.Globalization;
using System.Windows.Data;
using static GalraDor.TaurusConfigurator.WPF.GettextHelper;

namespace GalraDor.TaurusConfigurator.WPF.Converters;

public class RedundancyModeConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        if (value is not RedundancyMode)
            throw new ArgumentException(Catalog.GetString($"'{nameof(value)}' is not a valid {nameof(RedundancyMode)}"));

        switch ((RedundancyMode)value)
        {
            case RedundancyMode.Master:
                return Catalog.GetString("Master");
            case RedundancyMode.Slave:
                return Catalog.GetString("Slave");
            case RedundancyMode.Disabled:
                return Catalog.GetString("Disabled");
            // Reached by any value without a named member, such as an integer cast to the enum.
            default:
                return Catalog.GetString("Unknown");
        }
    }

    public object ConvertBack(object value, Type targetType, object? parameter, CultureInfo culture) => throw new NotImplementedException();
}
