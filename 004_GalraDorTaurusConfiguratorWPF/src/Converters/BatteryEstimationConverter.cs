/*
 * Turns a child device's ChildDeviceBatteryEstimation into a translated label for display, one-way
 * only.
 */
using static GalraDor.TaurusConfigurator.WPF.GettextHelper;
using System;
using System.Globalization;
using System.Windows.Data;
using GalraDor.TaurusConfigurator.Data.ViewModels.DataTypes.ChildDevices;

namespace GalraDor.TaurusConfigurator.WPF.Converters;

public class BatteryEstimationConverter : IValueConverter
{
    public object Convert(
        object value,
        Type targetType,
        object parameter,
        CultureInfo culture)
    {
        // Null or any value that is not a ChildDeviceBatteryEstimation yields an empty string
        // instead of an error.
        if (value is ChildDeviceBatteryEstimation batteryEstimation)
        {            
            // Each band is labelled by its lower bound, so Level100To30 shows '≥ 30%', and
            // Level5To0 is the only band shown with '<'. An enum value not listed here leaves the
            // switch and ends up as the empty string below.
            switch (batteryEstimation) 
            {
                case ChildDeviceBatteryEstimation.Level100To50:
                    return Catalog.GetString("≥ 50%");
                case ChildDeviceBatteryEstimation.Level100To40:
                    return Catalog.GetString("≥ 40%");
                case ChildDeviceBatteryEstimation.Level100To30:
                    return Catalog.GetString("≥ 30%");
                case ChildDeviceBatteryEstimation.Level100To20:
                    return Catalog.GetString("≥ 20%");
                case ChildDeviceBatteryEstimation.Level100To10:
                    return Catalog.GetString("≥ 10%");
                case ChildDeviceBatteryEstimation.Level100To5:
                    return Catalog.GetString("≥ 5%");
                case ChildDeviceBatteryEstimation.Level5To0:
                    return Catalog.GetString("< 5%");
                case ChildDeviceBatteryEstimation.LevelNotAvailable:
                    return Catalog.GetString("Not available");
            }            
        }
        return String.Empty;
    }

    /// <summary>
    /// Throws, since a label can't be mapped back to an estimation.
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
