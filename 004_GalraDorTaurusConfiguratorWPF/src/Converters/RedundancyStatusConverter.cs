/*
 * One-way WPF converter that turns a RedundancyState into translated status text from the gettext
 * catalog. A value of another type throws ArgumentException, and ConvertBack throws, so bindings
 * that use it must be one-way.
 */
using GalraDor.TaurusConfigurator.WPF.ViewModel.Status.DeviceInfo;
using System;
using System.Globalization;
using System.Windows.Data;
using static GalraDor.TaurusConfigurator.WPF.GettextHelper;

namespace GalraDor.TaurusConfigurator.WPF.Converters;

public class RedundancyStatusConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        if (value is not RedundancyState)
            throw new ArgumentException(Catalog.GetString($"'{nameof(value)}' is not a valid {nameof(RedundancyState)}"));

        switch ((RedundancyState)value)
        {
            case RedundancyState.IdleReady:
                return Catalog.GetString("Idle / Ready");
            case RedundancyState.Active:
                return Catalog.GetString("Active");
            case RedundancyState.NotOperational:
                return Catalog.GetString("Not operational");
            // RedundancyState.Unknown has no case of its own and, like any value outside the
            // enum's members, lands here.
            default:
                return Catalog.GetString("Unknown");
        }
    }

    public object ConvertBack(object value, Type targetType, object? parameter, CultureInfo culture) => throw new NotImplementedException();
}
