/*
 * Wraps the radio channels of the application's frequency band in selectable items for lists. The
 * band is read once, on first use of the helper class. Each getter builds fresh items, so changes
 * to IsUsed on one list don't affect another.
 */
using System.Collections.Generic;
using GalaSoft.MvvmLight.CommandWpf;
using GalraDor.TaurusConfigurator.Data.ViewModels;
using GalraDor.TaurusConfigurator.Data.DataTypes;
using GalraDor.TaurusConfigurator.WPF.ViewModel;
using GalraDor.TaurusConfigurator.WPF.ViewModel.Design;
using GalraDor.TaurusConfigurator.Services;

namespace GalraDor.TaurusConfigurator.WPF.ViewModel
{
    public class RadioChannelSelectionItem
    {
        public RadioChannel Channel { get; set; }

        /// <summary>
        /// Never set here, so it stays false unless a caller marks it.
        /// </summary>
        public bool IsUsed { get; set; }

        public RadioChannelSelectionItem(RadioChannel channel)
        {
            Channel = channel;
        }
    }

    public static class RadioChannelSelectionHelper
    {
        private static readonly FrequencyBand _frequencyBand;

        /// <summary>
        /// Runs once. Application.Current must already be the App instance, and a later
        /// reassignment of app.FrequencyBand is not picked up.
        /// </summary>
        static RadioChannelSelectionHelper()
        {
            var app = (App)System.Windows.Application.Current;

            _frequencyBand = app.FrequencyBand;
        }

        public static IEnumerable<RadioChannelSelectionItem> GetNetworkChannelsA()
        {
            // The dictionary is keyed by channel, so a channel returned twice yields a single
            // item, the last one created.
            var channels = new Dictionary<RadioChannel, RadioChannelSelectionItem>();
            
            foreach (RadioChannel channel in RadioChannelHelper.GetNetworkChannelsA(_frequencyBand))
            {
                channels[channel] = new RadioChannelSelectionItem(channel);
            }

            return channels.Values;
        }

        public static IEnumerable<RadioChannelSelectionItem> GetNetworkChannelsB()
        {
            var channels = new Dictionary<RadioChannel, RadioChannelSelectionItem>();

            foreach (RadioChannel channel in RadioChannelHelper.GetNetworkChannelsB(_frequencyBand))
            {
                channels[channel] = new RadioChannelSelectionItem(channel);
            }

            return channels.Values;
        }
    }
}
