/*
 * Binds a group of radio buttons to one ChannelType. Each button passes its own channel as the
 * converter parameter, is checked when it matches the selected channel, and writes that channel
 * back when it becomes checked.
 */
using static GalraDor.TaurusConfigurator.WPF.GettextHelper;
using GalraDor.TaurusConfigurator.Services.Communication.Channels;
using System;
using System.Globalization;
using System.Windows.Controls;
using System.Windows.Data;

namespace GalraDor.TaurusConfigurator.WPF.Converters;

/// <summary>
/// Converts a <see cref="ChannelType"/> in a <see cref="bool"/> and back.<br/>
/// Useful to convert a BindingExpression in a <see cref="Style"/>.
/// </summary>
public class CommunicationChannelTypeEqualityConverter : IValueConverter
{
    public object Convert(
        object value,
        Type targetType,
        object parameter,
        CultureInfo culture)
    {
        // Both value and parameter must be ChannelType values; any other type or null throws.
        if (value is not ChannelType selectedChannel)
        {
            throw new ArgumentException(Catalog.GetString("'{0}' is not a valid ChannelType", nameof(value)));
        }
        if (parameter is not ChannelType thisRadioButtonChannel)
        {
            throw new ArgumentNullException(Catalog.GetString("'{0}' is not a valid ChannelType", nameof(parameter)));
        }
        return selectedChannel == thisRadioButtonChannel;
    }

    public object ConvertBack(
        object value,
        Type targetType,
        object parameter,
        CultureInfo culture)
    {
        if (value is not bool thisChannelIsSelected)
        {
            throw new ArgumentException(Catalog.GetString("'{0}' is not a valid bool", nameof(value)));
        }
        if (parameter is not ChannelType thisRadioButtonChannel)
        {
            throw new ArgumentNullException(Catalog.GetString("'{0}' is not a valid ChannelType", nameof(parameter)));
        }
        // When a button is unchecked, Binding.DoNothing leaves the source unchanged, so only the
        // button being checked writes its channel.
        if (!thisChannelIsSelected)
        {
            return Binding.DoNothing;
        }
        return thisRadioButtonChannel;
    }
}
