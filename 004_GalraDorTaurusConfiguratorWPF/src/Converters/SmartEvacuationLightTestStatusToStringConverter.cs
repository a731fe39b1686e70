/*
 * Turns a smart evacuation light test status into translated text for display. The conversion is
 * one-way, and ConvertBack throws. A non-null value of any other type throws ArgumentException.
 */
using GalraDor.TaurusConfigurator.Data.ViewModels.DataTypes.ChildDevices.SmartEvacuationLight_Synchronized;
using System;
using System.Globalization;
using System.Windows.Data;
using static GalraDor.TaurusConfigurator.WPF.GettextHelper;

namespace GalraDor.TaurusConfigurator.WPF.Converters;

internal class SmartEvacuationLightTestStatusToStringConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        // Null is checked before the type test, so an absent status shows a dash instead of
        // throwing.
        if (value == null)
            return "-";

        if (value is not SmartEvacuationLightTestStatus)
            throw new ArgumentException($"'{nameof(value)}' is not a valid {nameof(SmartEvacuationLightTestStatus)}");

        switch ((SmartEvacuationLightTestStatus)value)
        {
            case SmartEvacuationLightTestStatus.None:
                return Catalog.GetString("Not active");
            case SmartEvacuationLightTestStatus.FunctionTest:
                return Catalog.GetString("Function test active");
            case SmartEvacuationLightTestStatus.DurationTest:
                return Catalog.GetString("Duration test active");
        }

        // Values outside the three handled members fall through the switch to the same
        // untranslated dash used for null.
        return "-";
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotImplementedException();
}
