/*
 * Holds the run-time status of one network device: status flags, an extended status and the link
 * quality of a primary and a backup path. Each setter raises a change notification and recomputes
 * a simplified status or link quality from the current values. SetStatusData applies one status
 * update, using the expander number and routing table of the model given to the constructor.
 * RestoreUnknownStatusData puts the flags and both paths back to Unknown.
 */
using GalraDor.TaurusConfigurator.Data.Models;
using GalraDor.TaurusConfigurator.Data.ViewModels.DataTypes;
using GalraDor.TaurusConfigurator.Data.ViewModels.NetworkDevices;
using System;
using System.Diagnostics;

namespace GalraDor.TaurusConfigurator.Data.ViewModels
{
    /// <summary>
    /// A view model object representing the run-time status of a network device.
    /// </summary>
    public class NetworkDeviceStatusViewModel : DeviceStatusViewModel
    {
        private readonly INetworkDeviceProperties _model;

        private NetworkDeviceStatus _statusFlags;
        private LinkQuality _linkQuality_PrimaryPath;
        private LinkQuality _linkQuality_BackupPath;
        private NetworkDeviceExtendedStatus _extendedStatus;

        /// <summary>
        /// SimplifiedStatus is recomputed on every assignment, even when the value is unchanged,
        /// and it reads whatever ExtendedStatus holds at that moment.
        /// </summary>
        public NetworkDeviceStatus        StatusFlags             { get => _statusFlags;             private set { SetProperty     (ref _statusFlags,             value);                      SimplifiedStatus      = NetworkDeviceStatusHelper.GetSimplifiedStatus        (value, ExtendedStatus);                                     } }
        /// <summary>
        /// Either path's setter recomputes SimplifiedLinkQuality from both paths, so setting one
        /// path still takes the other path's current value into account.
        /// </summary>
        public LinkQuality                LinkQuality_PrimaryPath { get => _linkQuality_PrimaryPath; private set { SetProperty     (ref _linkQuality_PrimaryPath, value);                      SimplifiedLinkQuality = LinkQualityHelper      .GetMaxAvailableValue(LinkQuality_PrimaryPath, LinkQuality_BackupPath);                    } }
        public LinkQuality                LinkQuality_BackupPath  { get => _linkQuality_BackupPath;  private set { SetProperty     (ref _linkQuality_BackupPath,  value);                      SimplifiedLinkQuality = LinkQualityHelper      .GetMaxAvailableValue(LinkQuality_PrimaryPath, LinkQuality_BackupPath);                    } }
        /// <summary>
        /// This setter does not recompute SimplifiedStatus, so a new extended status takes effect
        /// only once StatusFlags is assigned again.
        /// </summary>
        public NetworkDeviceExtendedStatus ExtendedStatus          { get => _extendedStatus;          private set { if (_extendedStatus != value) { _extendedStatus = value; OnPropertyChanged(nameof(ExtendedStatus)); } } }


        // Constructor

        public NetworkDeviceStatusViewModel(INetworkDeviceProperties model)
        {
            Debug.Assert(model != null);

            _model = model;

            // Initial values go through the property setters so the simplified values are computed
            // as well.
            StatusFlags             = NetworkDeviceStatus.Unknown;
            LinkQuality_PrimaryPath = LinkQuality.Unknown;
            LinkQuality_BackupPath  = LinkQuality.Unknown;
            ExtendedStatus          = NetworkDeviceExtendedStatus.Normal;
        }


        // Methods

        public void SetStatusData(NetworkDeviceStatus status, DateTime lastEventTimestamp, LinkQuality primaryPath, LinkQuality backupPath, NetworkDeviceExtendedStatus extendedStatus)
        {
            // Set before StatusFlags, so SimplifiedStatus is computed with the new extended status.
            ExtendedStatus     = extendedStatus;
            StatusFlags        = status;
            LastEventTimestamp = lastEventTimestamp;

            // Link quality is only taken for devices whose expander number is above 1. Otherwise
            // both paths keep their previous values, as they do for a null ExpanderNumber.
            if (_model.ExpanderNumber > 1)
            {
                // A link fault sets both paths to Unknown and ignores the qualities passed in.
                if (status.HasFlag(NetworkDeviceStatus.LinkFault))
                {
                    LinkQuality_PrimaryPath = LinkQuality.Unknown;
                    LinkQuality_BackupPath  = LinkQuality.Unknown;
                }
                else
                {
                    // Only the first routing-table entry is read, so this branch requires at least
                    // one entry. A path whose hop has no value keeps its previous quality.
                    if (_model.RoutingTable[0].HopA.HasValue)
                        LinkQuality_PrimaryPath = primaryPath;
                    if (_model.RoutingTable[0].HopB.HasValue)
                        LinkQuality_BackupPath = backupPath;
                }
            }
        }
        /// <summary>
        /// ExtendedStatus and LastEventTimestamp are left as they are, and SimplifiedStatus is
        /// recomputed with the current extended status.
        /// </summary>
        public virtual void RestoreUnknownStatusData()
        {
            StatusFlags             = NetworkDeviceStatus.Unknown;
            LinkQuality_PrimaryPath = LinkQuality.Unknown;
            LinkQuality_BackupPath  = LinkQuality.Unknown;
        }
    }
}
