/*
 * Gives a translated display label for each HushButtonBuzzerOption; used one-way.
 */
using static GalraDor.TaurusConfigurator.WPF.GettextHelper;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes.ChildDevices.InputModules;
using System;
using System.Globalization;
using System.Windows.Data;

namespace GalraDor.TaurusConfigurator.WPF.Converters;

public class HushButtonOptionConverter : IValueConverter
{
    public object Convert(
        object value,
        Type targetType,
        object parameter,
        CultureInfo culture)
    {
        // A value that is not a HushButtonBuzzerOption, or an option missing from the switch,
        // returns an empty string instead of throwing, so a new enum member shows as a blank label
        // until a case is added.
        if (value is HushButtonBuzzerOption hushButtonBuzzerOption)
        {
            switch (hushButtonBuzzerOption)
            {
                case HushButtonBuzzerOption.Off:
                    return Catalog.GetString("Off");
                case HushButtonBuzzerOption.On:
                    return Catalog.GetString("On");
                case HushButtonBuzzerOption.StartOfPeriod:
                    return Catalog.GetString("Start of period");
                case HushButtonBuzzerOption.EndOfPeriod:
                    return Catalog.GetString("End of period");
                case HushButtonBuzzerOption.DrivenByControlPanel:
                    return Catalog.GetString("Driven by Control Panel");
            }
        }
        return String.Empty;
    }

    /// <summary>
    /// Throws NotImplementedException, so the binding must not be two-way.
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
