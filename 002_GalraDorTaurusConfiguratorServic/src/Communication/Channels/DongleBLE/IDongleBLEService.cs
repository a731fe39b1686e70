/*
 * The Bluetooth dongle service adds IsEnabled and hands out an IndirectChannel rather than a plain
 * Channel.
 */
using System.ComponentModel;

namespace GalraDor.TaurusConfigurator.Services.Communication.Channels.DongleBLE
{
    public interface IDongleBLEService : IAsyncChannelService, IChannelService, INotifyPropertyChanged
    {
        bool IsEnabled { get; }

        IndirectChannel GetChannel(TargetEndpointInfo endpointInfo);
    }
}
