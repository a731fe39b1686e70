/*
 * Extends the network device info for a unit in a redundant pair. It adds the other unit's fault
 * flags and derives redundancy states for this unit and its partner from three bits of
 * RedundancyStatus: OtherDataValid, Redundant and Master. It attaches its own handler to the same
 * status object as the base, so one PropertyChanged reaches both. "OtherStatusFlags" re-raises the
 * partner flags, and "RedundancyStatus" re-raises the three derived values. The derived getters
 * require the status to be a RedundantNetworkDeviceStatusViewModel.
 */
using GalraDor.TaurusConfigurator.Data.ViewModels;
using GalraDor.TaurusConfigurator.Data.ViewModels.DataTypes;
using GalraDor.TaurusConfigurator.Data.ViewModels.DataTypes.NetworkDevices;
using GalraDor.TaurusConfigurator.Data.ViewModels.NetworkDevices;
using GalraDor.TaurusConfigurator.WPF.ViewModel.Status.DeviceInfo;
using System.ComponentModel;

namespace GalraDor.TaurusConfigurator.WPF.ViewModel.Status
{
    public class RedundantNetworkDeviceInfoViewModel : NetworkDeviceInfoViewModel
    {
        #region Inner Properties
        /// <summary>
        /// The as-cast gives null for any other status type, and the getters below dereference it
        /// with the null-forgiving operator, so they throw NullReferenceException in that case.
        /// </summary>
        private RedundantNetworkDeviceStatusViewModel? Status => CurrentNetworkDevice!.Status as RedundantNetworkDeviceStatusViewModel;
        #endregion

        #region Interface
        public bool IsRedundancyEnabled => CurrentNetworkDevice!.Properties.IsRedundancyEnabled;
        /// <summary>
        /// Like the base flags, each partner flag throws InvalidOperationException if the helper
        /// returns null for the device.
        /// </summary>
        public bool HasOtherTamper => DeviceStatusHelper.TryGetOtherTamper(CurrentNetworkDevice!)!.Value;
        public bool HasOtherGeneralFault => DeviceStatusHelper.TryGetOtherGeneralFault(CurrentNetworkDevice!)!.Value;
        public bool HasOtherFatalFault => DeviceStatusHelper.TryGetOtherFatalFault(CurrentNetworkDevice!)!.Value;
        public bool HasOtherPSUMainsFault => DeviceStatusHelper.TryGetOtherPSUMainsFault(CurrentNetworkDevice!)!.Value;
        public bool HasOtherPSUBatteryFault => DeviceStatusHelper.TryGetOtherPSUBatteryFault(CurrentNetworkDevice!)!.Value;
        public bool HasOtherPSUBatteryHighImpedanceFault => DeviceStatusHelper.TryGetOtherPSUBatteryHighImpedance(CurrentNetworkDevice!)!.Value;
        public bool HasOtherPSUBatteryChargerFault => DeviceStatusHelper.TryGetOtherPSUBatteryChargerFault(CurrentNetworkDevice!)!.Value;
        public bool HasOtherLinkFault => DeviceStatusHelper.TryGetOtherLinkFault(CurrentNetworkDevice!)!.Value;
        /// <summary>
        /// Whenever Master is set, this unit reports Active, whether or not partner data is valid.
        /// With Master clear, Redundant alone gives IdleReady, Redundant with OtherDataValid gives
        /// NotOperational, and no Redundant gives Unknown.
        /// </summary>
        public RedundancyState RedundancyStatus
        {
            get
            {
                // Stays Unknown when Redundant and Master are both clear, with or without valid
                // partner data.
                RedundancyState result = RedundancyState.Unknown;
                if (Status!.RedundancyStatus.HasFlag(RedundancyStatusFlags.OtherDataValid))
                {
                    //The other unit data is valid. We can compare it                
                    if(Status.RedundancyStatus.HasFlag(RedundancyStatusFlags.Redundant) && Status.RedundancyStatus.HasFlag(RedundancyStatusFlags.Master))
                    {
                        result = RedundancyState.Active;
                    }
                    else if (Status.RedundancyStatus.HasFlag(RedundancyStatusFlags.Redundant) && !Status.RedundancyStatus.HasFlag(RedundancyStatusFlags.Master))
                    {
                        result = RedundancyState.NotOperational;
                    }
                    else if (!Status.RedundancyStatus.HasFlag(RedundancyStatusFlags.Redundant) && Status.RedundancyStatus.HasFlag(RedundancyStatusFlags.Master))
                    {
                        result = RedundancyState.Active;
                    }
                }
                else
                {
                    //We are Standalone, as no other unit data is available
                    if (!Status.RedundancyStatus.HasFlag(RedundancyStatusFlags.Redundant) && Status.RedundancyStatus.HasFlag(RedundancyStatusFlags.Master))
                    {
                        result = RedundancyState.Active;
                    }
                    else if (Status.RedundancyStatus.HasFlag(RedundancyStatusFlags.Redundant) && Status.RedundancyStatus.HasFlag(RedundancyStatusFlags.Master))
                    {
                        result = RedundancyState.Active;
                    }
                    else if (Status.RedundancyStatus.HasFlag(RedundancyStatusFlags.Redundant) && !Status.RedundancyStatus.HasFlag(RedundancyStatusFlags.Master))
                    {
                        result = RedundancyState.IdleReady;
                    }
                }            

                return result;
            }
        }
        /// <summary>
        /// The partner's state mirrors this unit's state and is only known when OtherDataValid is
        /// set; without it the result is always Unknown. For example, OtherDataValid, Redundant and
        /// Master together make this unit Active and the partner IdleReady.
        /// </summary>
        public RedundancyState OtherRedundancyStatus
        {
            get
            {
                // With valid partner data but both Redundant and Master clear, no branch matches
                // and the result stays Unknown.
                RedundancyState result = RedundancyState.Unknown;
                if (Status!.RedundancyStatus.HasFlag(RedundancyStatusFlags.OtherDataValid))
                {
                    //The other unit data is valid. We can compare it                
                    if (Status.RedundancyStatus.HasFlag(RedundancyStatusFlags.Redundant) && Status.RedundancyStatus.HasFlag(RedundancyStatusFlags.Master))
                    {
                        result = RedundancyState.IdleReady;
                    }
                    else if (Status.RedundancyStatus.HasFlag(RedundancyStatusFlags.Redundant) && !Status.RedundancyStatus.HasFlag(RedundancyStatusFlags.Master))
                    {
                        result = RedundancyState.Active;
                    }
                    else if (!Status.RedundancyStatus.HasFlag(RedundancyStatusFlags.Redundant) && Status.RedundancyStatus.HasFlag(RedundancyStatusFlags.Master))
                    {
                        // Valid partner data without Redundant, while this unit is Master, means
                        // the partner is present but not taking part in redundancy.
                        result = RedundancyState.NotOperational;                        
                    }
                }
                else
                {
                    //We are Standalone, as no other unit data is available
                }

                return result;
            }
        }
        /// <summary>
        /// True only when all three bits are set. For example, OtherDataValid with Master but
        /// without Redundant gives false, even though the partner data is flagged valid.
        /// </summary>
        public bool IsOtherDataValid
        {
            get
            {
                bool result = false;
                if(Status!.RedundancyStatus.HasFlag(RedundancyStatusFlags.Redundant) &&
                    Status.RedundancyStatus.HasFlag(RedundancyStatusFlags.OtherDataValid) && 
                    Status!.RedundancyStatus.HasFlag(RedundancyStatusFlags.Master))
                {
                    result = true;
                }
                return result;
            }
        }
        #endregion

        #region Constructors
        public RedundantNetworkDeviceInfoViewModel(NetworkDeviceViewModel deviceVM) : base(deviceVM)
        {
            // This adds a second handler on the same status object. The base handler was
            // subscribed first in the base constructor, so it runs before this one on each change.
            CurrentNetworkDevice!.Status.PropertyChanged += new PropertyChangedEventHandler(Status_PropertyChanged);
        }
        /// <summary>
        /// This private handler is a separate method from the base class's handler of the same
        /// name, so each class adds and removes only its own delegate.
        /// </summary>
        private void Status_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "OtherStatusFlags":
                    RaiseOtherStatusFlagsChanged();
                    break;
                case "RedundancyStatus":
                    OnPropertyChanged(nameof(RedundancyStatus));
                    OnPropertyChanged(nameof(OtherRedundancyStatus));
                    // IsOtherDataValid is raised here and for partner flag changes, because it
                    // depends on the RedundancyStatus bits.
                    OnPropertyChanged(nameof(IsOtherDataValid));
                    break;
            }
        }
        #endregion

        #region Raise Property Changed methods
        private void RaiseOtherStatusFlagsChanged()
        {
            OnPropertyChanged(nameof(HasOtherTamper));
            OnPropertyChanged(nameof(HasOtherGeneralFault));
            OnPropertyChanged(nameof(HasOtherFatalFault));
            OnPropertyChanged(nameof(HasOtherPSUMainsFault));            
            OnPropertyChanged(nameof(HasOtherPSUBatteryFault));
            OnPropertyChanged(nameof(HasOtherPSUBatteryHighImpedanceFault));
            OnPropertyChanged(nameof(HasOtherPSUBatteryChargerFault));
            OnPropertyChanged(nameof(HasOtherLinkFault));
            OnPropertyChanged(nameof(IsOtherDataValid));
        }
        #endregion

        #region IDisposable
        /// <summary>
        /// Removes this class's handler only on the first call, then always chains to the base. The
        /// base sets disposedValue, so a second Dispose does nothing in either class.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    CurrentNetworkDevice!.Status.PropertyChanged -= new PropertyChangedEventHandler(Status_PropertyChanged);
                }                
            }
            base.Dispose(disposing);
        }
        #endregion
    }    
}
