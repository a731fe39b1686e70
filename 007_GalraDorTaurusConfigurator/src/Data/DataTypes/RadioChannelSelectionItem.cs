/*
 * Builds selection items for network channels A and B of the application's frequency band, each
 * item wrapping one channel with an IsUsed flag that starts false. The band is read only once,
 * when the helper class is first touched, by casting Application.Current to
 * IApplicationParameters. So the class must run inside an application that implements that
 * interface, and it does not see later band changes.
 */
using System.Collections.Generic;
using System.Windows;
using GalraDor.TaurusConfigurator.Services;

namespace GalraDor.TaurusConfigurator.Data.DataTypes;

public static class RadioChannelSelectionHelper
{
    #region Fields

    static readonly FrequencyBand _frequencyBand;

    #endregion

    #region Constructor

    /// <summary>
    /// If this cast fails, the exception surfaces as a TypeInitializationException on every later
    /// use of the class.
    /// </summary>
    static RadioChannelSelectionHelper()
    {
        var applicationParameters = (IApplicationParameters)Application.Current;
        _frequencyBand = applicationParameters.FrequencyBand;
    }

    #endregion

    #region Method

    /// <summary>
    /// Keying by channel drops repeated channels. Each call gives fresh items, so IsUsed marks set
    /// by one caller do not show up in another caller's list.
    /// </summary>
    public static IEnumerable<RadioChannelSelectionItem> GetNetworkChannelsA()
    {
        var channels = new Dictionary<RadioChannel, RadioChannelSelectionItem>();

        var networkChannelsA = RadioChannelHelper.GetNetworkChannelsA(_frequencyBand);
        foreach (var item in networkChannelsA)
        {
            channels[item] = new(item);
        }

        return channels.Values;
    }

    public static IEnumerable<RadioChannelSelectionItem> GetNetworkChannelsB()
    {
        var channels = new Dictionary<RadioChannel, RadioChannelSelectionItem>();

        var networkChannelsB = RadioChannelHelper.GetNetworkChannelsB(_frequencyBand);
        foreach (var item in networkChannelsB)
        {
            channels[item] = new(item);
        }

        return channels.Values;
    }

    #endregion
}

public class RadioChannelSelectionItem
{
    public RadioChannel Channel { get; set; }

    #region Properties

    /// <summary>
    /// Plain property with no change notification, unlike VirtualAddressSelectionItem.IsUsed, so a
    /// bound view is not told of later changes.
    /// </summary>
    public bool IsUsed { get; set; }

    #endregion

    #region Constructor

    public RadioChannelSelectionItem(RadioChannel channel)
    {
        Channel = channel;
    }

    #endregion
}
