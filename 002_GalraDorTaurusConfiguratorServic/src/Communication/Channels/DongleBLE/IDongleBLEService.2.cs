using GalraDor.TaurusConfigurator.Data.DataTypes;
using System.ComponentModel;

namespace GalraDor.TaurusConfigurator.Services.Communication.Channels.DongleBLE
{
    /// <summary>
    /// Wireless dongle service that hands out one indirect channel per target endpoint and raises
    /// change notifications.
    /// </summary>
    public interface IDongleBLEService : IAsyncChannelService, INotifyPropertyChanged
    {
        /// <summary>
        /// Whether the dongle service is in use.
        /// </summary>
        bool IsEnabled { get; }

        /// <summary>
        /// Gets the <see cref="IndirectChannel"/> related to the specified <see cref="TargetEndpointInfo"/>.
        /// </summary>
        /// <remarks>
        /// Returned <see cref="IndirectChannel"/> can be used after the <see cref="DongleBLEService"/>
        /// is open and the connection with the dongle extablished.
        /// </remarks>
        /// <param name="endpointInfo">The info of the target endpoint</param>
        /// <returns>The <see cref="IndirectChannel"/> related to the specified <see cref="TargetEndpointInfo"/></returns>
        IndirectChannel GetChannel(TargetEndpointInfo endpointInfo);
    }
}
