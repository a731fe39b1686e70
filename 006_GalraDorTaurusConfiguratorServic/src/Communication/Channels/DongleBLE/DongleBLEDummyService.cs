/*
 * Stands in for a BLE dongle channel service that always reports itself as unavailable, disabled
 * and idle. Its enumeration finishes at once and finds no devices.
 */
using System;
using System.ComponentModel;
using GalaSoft.MvvmLight;

namespace GalraDor.TaurusConfigurator.Services.Communication.Channels.DongleBLE
{
    public class DongleBLEDummyService : ObservableObject, IDongleBLEService
    {
        public bool IsAvailable => false;
        public bool IsEnabled => false;
        public bool IsBusy => false;


        public event EventHandler<ProgressChangedEventArgs> ProgressChanged;
        public event EventHandler<ChannelsResultEventArgs> EnumerationCompleted;


        /// <summary>
        /// Raises both events synchronously on the caller's thread, in this order: progress at 0
        /// percent with null user state, then completion with an empty array. Subscribers therefore
        /// see a finished enumeration before this method returns.
        /// </summary>
        public void StartGetAvailableDevices()
        {
            ChannelInfo[] infos = { };

            var progressChangedEventArgs = new ProgressChangedEventArgs(0, null);
            ProgressChanged?.Invoke(this, progressChangedEventArgs);

            var channelsResultEventArgs = new ChannelsResultEventArgs(infos);
            EnumerationCompleted?.Invoke(this, channelsResultEventArgs);
        }

        public ChannelInfo[] GetAvailableChannels()
        {
            // Returns a new empty array on each call, not null.
            return new ChannelInfo[] { };
        }
    }
}
