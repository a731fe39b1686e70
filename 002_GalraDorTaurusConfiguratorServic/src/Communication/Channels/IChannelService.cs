/*
 * The minimal channel source: whether it is usable and which channels it offers.
 */
namespace GalraDor.TaurusConfigurator.Services.Communication.Channels
{
    public interface IChannelService
    {
        bool IsAvailable { get; }

        ChannelInfo[] GetAvailableChannels();
    }
}
