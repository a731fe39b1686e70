/*
 * Formats a byte command id as 'id- NAME' using a fixed table of translated command names; one-way
 * only.
 */
using static GalraDor.TaurusConfigurator.WPF.GettextHelper;
using System;
using System.Globalization;
using System.Windows.Data;

namespace GalraDor.TaurusConfigurator.WPF.Converters;

/// <summary>
/// Converts a <see cref="byte"/> in a <see cref="string"/><br/>
/// </summary>
public class CommandTypeToStringConverter : IValueConverter
{
    /// <summary>
    /// The index equals the command id, with ten entries for ids 0 to 9. The translations are
    /// looked up once, when the type is first initialised.
    /// </summary>
    private static string[] COMMANDS = { Catalog.GetString("RESERVED"), Catalog.GetString("RESET"), Catalog.GetString("OUTPUT"), Catalog.GetString("SYNCHRONIZATION"), Catalog.GetString("LINKEND"),
            Catalog.GetString("SET_DAILY_MODE"), Catalog.GetString("SET_LED"), Catalog.GetString("TEST"), Catalog.GetString("GOTOSLEEP"), Catalog.GetString("SET_WUL") };

    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        string result = null;
        if (value is byte id)
        {
            // Ids past the table keep the number with an empty name: id 2 gives '2- OUTPUT', while
            // id 12 gives '12- '.
            if (System.Convert.ToInt32(id) < COMMANDS.Length)
                result = id.ToString() + "- " + COMMANDS[System.Convert.ToInt32(id)];
            else
                result = id.ToString() + "- ";
        }
        // Stays null when value is not a byte, including when it is null.
        return result;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotImplementedException();
    }
}
