/*
 * Works out which build steps the wizard offers and preselects, using the design's expander count,
 * whether the current system needs discovery, and the consistency of the coordinator, network
 * devices and child devices. Each step has a Can flag that says whether it is offered and a Handle
 * flag that says whether it is chosen, and every setter raises change notification through
 * SetProperty. All of these decisions are made once, in the constructor, in a fixed order, because
 * later steps are preselected only when no earlier step was chosen. IsValidChoice then checks
 * whatever the user changes afterwards.
 */
#nullable disable
using System.Diagnostics;
using System.Linq;

using GalraDor.TaurusConfigurator.Data.Models.DataTypes;
using GalraDor.TaurusConfigurator.Data.ViewModels;

using CommunityToolkit.Mvvm.ComponentModel;

namespace GalraDor.TaurusConfigurator.WPF.ViewModel.Design
{
    /// <summary>
    /// Provides properties for the wizard choosing the steps to build the system.
    /// </summary>
    public class BuildSystemWizardViewModel : ObservableObject
    {
        /// <summary>
        /// Read once in the constructor and reused by the HandleNetworkSetup setter, so it must be
        /// assigned before that setter first runs.
        /// </summary>
        private readonly int _expandersCount;

        private bool _canHandleNetworkModifications;

        private bool _handleNetworkSetup;

        private bool _handleNetworkDiscovery;

        private bool _handleExpanderAddition;

        private bool _canHandleDoublePathRequest;

        private bool _requireDoublePath;

        private byte _channelIndex;

        private bool _includeMark2;

        private bool _canHandleNetworkDevicesUpdate;

        private bool _handleNetworkDevicesUpdate;

        private bool _canHandleChildDevicesWakeUpLink;

        private bool _handleChildDevicesWakeUpLink;

        private bool _canHandleChildDevicesUpdate;

        private bool _handleChildDevicesUpdate;


        /// <summary>
        /// True only when the design has at least one expander; only the constructor can change it.
        /// </summary>
        public bool CanHandleNetworkModifications
        {
            get => _canHandleNetworkModifications;
            private set => SetProperty(ref _canHandleNetworkModifications, value, nameof(CanHandleNetworkModifications));
        }

        public bool HandleNetworkSetup
        {
            get => _handleNetworkSetup;
            set
            {
                // The assignment below runs on every set, even when the value is unchanged, so
                // double path availability always follows both the expander count and this flag.
                SetProperty(ref _handleNetworkSetup, value, nameof(HandleNetworkSetup));

                // Double path is only meaningful with more than one expander
                CanHandleDoublePathRequest = (_expandersCount > 1) && value;
            }
        }

        public bool HandleNetworkDiscovery
        {
            get => _handleNetworkDiscovery;
            set => SetProperty(ref _handleNetworkDiscovery, value, nameof(HandleNetworkDiscovery));
        }

        public bool HandleExpanderAddition
        {
            get => _handleExpanderAddition;
            set => SetProperty(ref _handleExpanderAddition, value, nameof(HandleExpanderAddition));
        }

        public bool CanHandleDoublePathRequest
        {
            get => _canHandleDoublePathRequest;
            private set => SetProperty(ref _canHandleDoublePathRequest, value, nameof(CanHandleDoublePathRequest));
        }

        public bool RequireDoublePath
        {
            get => _requireDoublePath;
            set => SetProperty(ref _requireDoublePath, value, nameof(RequireDoublePath));
        }

        public byte ChannelIndex
        {
            get => _channelIndex;
            set => SetProperty(ref _channelIndex, value, nameof(ChannelIndex));
        }

        public bool IncludeMark2
        {
            get => _includeMark2;
            set => SetProperty(ref _includeMark2, value, nameof(IncludeMark2));
        }

        public bool CanHandleNetworkDevicesUpdate
        {
            get => _canHandleNetworkDevicesUpdate;
            set => SetProperty(ref _canHandleNetworkDevicesUpdate, value, nameof(CanHandleNetworkDevicesUpdate));
        }

        public bool HandleNetworkDevicesUpdate
        {
            get => _handleNetworkDevicesUpdate;
            set => SetProperty(ref _handleNetworkDevicesUpdate, value, nameof(HandleNetworkDevicesUpdate));
        }

        public bool CanHandleChildDevicesWakeUpLink
        {
            get => _canHandleChildDevicesWakeUpLink;
            set => SetProperty(ref _canHandleChildDevicesWakeUpLink, value, nameof(CanHandleChildDevicesWakeUpLink));
        }

        public bool HandleChildDevicesWakeUpLink
        {
            get => _handleChildDevicesWakeUpLink;
            set => SetProperty(ref _handleChildDevicesWakeUpLink, value, nameof(HandleChildDevicesWakeUpLink));
        }

        public bool CanHandleChildDevicesUpdate
        {
            get => _canHandleChildDevicesUpdate;
            set => SetProperty(ref _canHandleChildDevicesUpdate, value, nameof(CanHandleChildDevicesUpdate));
        }

        public bool HandleChildDevicesUpdate
        {
            get => _handleChildDevicesUpdate;
            set => SetProperty(ref _handleChildDevicesUpdate, value, nameof(HandleChildDevicesUpdate));
        }

        /// <summary>
        /// Gets a value indicating whether the current selection of steps is valid.
        /// </summary>
        public bool IsValidChoice
        {
            // With network setup chosen, exactly one of discovery or expander addition must be
            // set, and the other steps are ignored. Otherwise at least one of the three update or
            // link steps must be chosen. For example, setup true, discovery true and addition
            // false gives true. With no step offered at all, every Handle flag stays false and the
            // result is false.
            get
            {
                if (HandleNetworkSetup)
                {
                    // Exactly one between discovery and expander addition must be chosen
                    if (HandleNetworkDiscovery && HandleExpanderAddition)
                        return false;
                    if (!HandleNetworkDiscovery && !HandleExpanderAddition)
                        return false;
                    return true;
                }

                return HandleNetworkDevicesUpdate || HandleChildDevicesWakeUpLink || HandleChildDevicesUpdate;
            }
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="BuildSystemWizardViewModel"/> class.
        /// </summary>
        /// <param name="designVM">The view model of the design.</param>
        public BuildSystemWizardViewModel(DesignViewModel designVM)
        {
            // Checked only in debug builds; a null design would fail at the next design call in
            // release builds.
            Debug.Assert(designVM != null);

            ChannelIndex = 0;
            IncludeMark2 = false;

            // Zero expanders takes the else branch below, where every network modification step is
            // turned off.
            _expandersCount = designVM.GetExpandersCount();

            if (_expandersCount > 0)
            {
                // The HandleNetworkSetup assignment just below recomputes this flag, so its final
                // value also needs NeedDiscovery to be true.
                CanHandleDoublePathRequest = _expandersCount > 1;
                CanHandleNetworkModifications = true;

                HandleNetworkSetup = designVM.CurrentSystem.NeedDiscovery;
                // Discovery is preselected over expander addition, so choosing network setup later
                // still gives a valid choice.
                HandleNetworkDiscovery = true;
                HandleExpanderAddition = false;

                // Double path is required by default whenever more than one expander exists, for
                // example 2 expanders gives true and 1 gives false.
                RequireDoublePath = _expandersCount > 1;

                // When discovery is pending, the network device update step is neither offered nor
                // chosen.
                if (designVM.CurrentSystem.NeedDiscovery)
                {
                    CanHandleNetworkDevicesUpdate = false;
                    HandleNetworkDevicesUpdate = false;
                }
                else
                {
                    // The step is offered and preselected together, and only when at least one
                    // network device reports NeedUpdate.
                    bool networkDevicesToUpdate = designVM.GetNetworkDevices().Any(d => d.Consistency == DeviceConsistency.NeedUpdate);
                    CanHandleNetworkDevicesUpdate = networkDevicesToUpdate;
                    HandleNetworkDevicesUpdate = networkDevicesToUpdate;
                }
            }
            else
            {
                CanHandleDoublePathRequest = false;
                CanHandleNetworkModifications = false;
                HandleNetworkSetup = false;
                HandleNetworkDiscovery = false;
                HandleExpanderAddition = false;
                RequireDoublePath = false;
                // Without expanders the network device update step is always offered, but it is
                // preselected only when the coordinator itself needs an update.
                CanHandleNetworkDevicesUpdate = true;
                HandleNetworkDevicesUpdate = designVM.GetCoordinator().Consistency == DeviceConsistency.NeedUpdate;
            }

            // A device counts as inconsistent unless its state is consistent or is only waiting
            // for redundancy alignment.
            bool inconsistentNetworkDevices = designVM.GetNetworkDevices().Any(d => !DeviceConsistencyHelper.IsConsistentOrToBeRedundancyAligned(d.Consistency));
            int childDevicesCount = designVM.GetChildDevicesCount();

            // Child steps are offered only when no discovery is pending, no network device is
            // inconsistent and at least one child device exists. In every other case both child
            // steps are switched off in the else branch.
            if (!designVM.CurrentSystem.NeedDiscovery && !inconsistentNetworkDevices && childDevicesCount > 0)
            {
                // Child devices waiting for link
                if (designVM.GetChildDevices().Any(d => d.Consistency == DeviceConsistency.NeedLink) &&
                    !designVM.GetCoordinator().NeedProgramming)
                {
                    CanHandleChildDevicesWakeUpLink = true;
                    // Preselected only when neither network setup nor network device update was
                    // chosen above, so at most one of these steps starts selected.
                    HandleChildDevicesWakeUpLink = !(HandleNetworkSetup || HandleNetworkDevicesUpdate);
                }
                else
                {
                    CanHandleChildDevicesWakeUpLink = false;
                    HandleChildDevicesWakeUpLink = false;
                }

                // Child devices waiting for update
                if (designVM.GetChildDevices().Any(d => d.Consistency == DeviceConsistency.NeedUpdate) &&
                    !designVM.GetCoordinator().NeedProgramming)
                {
                    CanHandleChildDevicesUpdate = true;
                    // The wake-up link step computed just above also takes precedence here, so
                    // child update is preselected only when nothing earlier is chosen.
                    HandleChildDevicesUpdate = !(HandleNetworkSetup || HandleNetworkDevicesUpdate || HandleChildDevicesWakeUpLink);
                }
                else
                {
                    CanHandleChildDevicesUpdate = false;
                    HandleChildDevicesUpdate = false;
                }
            }
            else
            {
                CanHandleChildDevicesWakeUpLink = false;
                CanHandleChildDevicesUpdate = false;
                HandleChildDevicesWakeUpLink = false;
                HandleChildDevicesUpdate = false;
            }

            // Make sure at least one step is selected
            if (!HandleNetworkSetup && !HandleNetworkDevicesUpdate && !HandleChildDevicesWakeUpLink && !HandleChildDevicesUpdate)
            {
                // This fallback picks the first offered step in the order network setup, network
                // device update, wake-up link, child update. If none is offered, nothing is
                // selected. Choosing network setup here also runs its setter, which recomputes
                // double path availability.
                if (CanHandleNetworkModifications)
                    HandleNetworkSetup = true;
                else if (CanHandleNetworkDevicesUpdate)
                    HandleNetworkDevicesUpdate = true;
                else if (CanHandleChildDevicesWakeUpLink)
                    HandleChildDevicesWakeUpLink = true;
                else if (CanHandleChildDevicesUpdate)
                    HandleChildDevicesUpdate = true;
            }
        }
    }
}
