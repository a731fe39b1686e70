using GalraDor.TaurusConfigurator.Data.Models;
using GalraDor.TaurusConfigurator.Data.ViewModels.DataTypes.NetworkDevices;
using System.Diagnostics;
using NetworkDeviceStatus = GalraDor.TaurusConfigurator.Data.ViewModels.NetworkDevices.NetworkDeviceStatus;

namespace GalraDor.TaurusConfigurator.Data.ViewModels
{
    /// <summary>
    /// Status view model for redundant network device.
    /// </summary>
    public class RedundantNetworkDeviceStatusViewModel : NetworkDeviceStatusViewModel
    {
        /// <summary>
        /// Gets the device status flags of the other redundant node.
        /// </summary>
        public NetworkDeviceStatus OtherStatusFlags
        {
            get => _otherStatusFlags;
            set => SetProperty(ref _otherStatusFlags, value);
        }
        NetworkDeviceStatus _otherStatusFlags;

        /// <summary>
        /// Gets the redundancy status flags.
        /// </summary>
        public RedundancyStatusFlags RedundancyStatus
        {
            get => _redundancyStatus;
            private set => SetProperty(ref _redundancyStatus, value);
        }
        RedundancyStatusFlags _redundancyStatus;

        /// <summary>
        /// Initializes a new instance of the <see cref="RedundantNetworkDeviceStatusViewModel"/> class.
        /// </summary>
        /// <param name="model">The network device model.</param>
        public RedundantNetworkDeviceStatusViewModel(NetworkDeviceModel model) : base(model)
        {
            // Debug.Assert only fires in debug builds, so a release build reaches the base
            // constructor and this body with whatever model was passed.
            Debug.Assert(model != null);

            // The other node starts as Unknown and redundancy as None until the first status data
            // arrives, matching the state RestoreUnknownStatusData returns to.
            OtherStatusFlags = NetworkDeviceStatus.Unknown;
            RedundancyStatus = RedundancyStatusFlags.None;
        }

        /// <summary>
        /// Sets the status of the other redundant peer.
        /// </summary>
        public void SetOtherStatusData(NetworkDeviceStatus otherStatus) => OtherStatusFlags = otherStatus;

        /// <summary>
        /// Sets the redundancy status flags.
        /// </summary>
        /// <param name="redundancyStatusFlags">The redundancy status flags.</param>
        public void SetRedundancyStatusFlags(RedundancyStatusFlags redundancyStatusFlags)
        {
            RedundancyStatus = redundancyStatusFlags;
        }

        /// <summary>
        /// Resets the status flags.
        /// </summary>
        public override void RestoreUnknownStatusData()
        {
            // The base reset runs first so this node's own flags are cleared before the peer and
            // redundancy flags, leaving both nodes in the unknown state together.
            base.RestoreUnknownStatusData();

            OtherStatusFlags = NetworkDeviceStatus.Unknown;
            RedundancyStatus = RedundancyStatusFlags.None;
        }
    }
}
