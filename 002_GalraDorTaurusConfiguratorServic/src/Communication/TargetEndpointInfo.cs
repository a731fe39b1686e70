using GalraDor.TaurusConfigurator.Data.Models;
using GalraDor.TaurusConfigurator.Services.Communication.Channels;
using System.Diagnostics;

namespace GalraDor.TaurusConfigurator.Services.Communication
{
	/// <summary>
	/// Describes a communication partner. This is a <see cref="DeviceModel"/>, 
	/// but with the additional <see cref="Channel"/> information that is 
	/// required to communicate with it.
	/// </summary>
	public class TargetEndpointInfo
	{
		/// <summary>
		/// Both values are set only by the constructor, so an instance never changes once it is
		/// built.
		/// </summary>
		public ChannelInfo          ChannelInfo { get; private set; }

        public TargetEndpointSettings EndpointSettings { get; private set; }

        /// <summary>
        /// Both arguments are expected to be non-null, which is checked only in debug builds.
        /// </summary>
        public TargetEndpointInfo(ChannelInfo channelInfo, TargetEndpointSettings endpointSettings)
		{
			Debug.Assert(channelInfo != null);
            Debug.Assert(endpointSettings != null);

			ChannelInfo          = channelInfo;
			EndpointSettings     = endpointSettings;
		}
	}
}
