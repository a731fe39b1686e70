/*
 * Maps a ChildDeviceEfficiency to a translated word for display; one-way.
 */
using static GalraDor.TaurusConfigurator.WPF.GettextHelper;
using System;
using System.Globalization;
using System.Windows.Data;
using GalraDor.TaurusConfigurator.Data.ViewModels.DataTypes.ChildDevices;

namespace GalraDor.TaurusConfigurator.WPF.Converters;

public class EfficiencyConverter : IValueConverter
{
    public object Convert(
        object value,
        Type targetType,
        object parameter,
        CultureInfo culture)
    {
        // Null, other types and efficiency values not listed below all produce an empty string, so
        // an unknown value shows as blank rather than failing.
        if (value is ChildDeviceEfficiency efficiency)
        {
            switch (efficiency)
            {
                case ChildDeviceEfficiency.Good:
                    return Catalog.GetString("Good");
                case ChildDeviceEfficiency.Normal:
                    return Catalog.GetString("Normal");
                case ChildDeviceEfficiency.Bad:
                    return Catalog.GetString("Bad");
                case ChildDeviceEfficiency.NotAvailable:
                    return Catalog.GetString("Not available");
            }
        }
        return String.Empty;
    }

    /// <summary>
    /// Throws; the text labels are never parsed back into an enum value.
    /// </summary>
    public object ConvertBack(
        object value,
        Type targetType,
        object parameter,
        CultureInfo culture)
    {
        throw new NotImplementedException();
    }
}
