/*
 * Channel service that can also enumerate devices in the background, reporting progress and the
 * final channel list through events and exposing IsBusy.
 */
using System.ComponentModel;

namespace GalraDor.TaurusConfigurator.Services.Communication.Channels
{
    public interface IAsyncChannelService : IChannelService, INotifyPropertyChanged
    {
        void StartGetAvailableDevices();

        event ProgressChangedEventHandler ProgressChanged;
        event ChannelsResultEventHandler EnumerationCompleted;
        bool IsBusy { get; }
    }
}
