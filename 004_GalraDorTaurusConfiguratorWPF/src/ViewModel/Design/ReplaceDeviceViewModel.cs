/*
 * Base view model for replacing a design device, plus a factory that picks the concrete
 * replacement flow. The constructor captures the current system and coordinator, works out which
 * identifiers the device may switch to, and builds the ReplaceDevice command, whose action each
 * subclass supplies. Each edit to NewUniqueID is validated right away: first its format, then
 * whether it is unique across the design. Errors are kept per property and announced through
 * ErrorsChanged. The helper sends expanders that need a manual update to the expander flow, other
 * network devices to the redundant or plain network flow, and child devices to the child flow.
 */
using System.Diagnostics;
using System.Linq;
using System.Collections.Generic;
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes;
using GalraDor.TaurusConfigurator.Data.ViewModels;
using GalraDor.TaurusConfigurator.Data.ViewModels.DataTypes;
using GalraDor.TaurusConfigurator.Data.ViewModels.NetworkDevices;
using CommunityToolkit.Mvvm.Input;
using GalraDor.TaurusConfigurator.Data.DataTypes;
using GalraDor.TaurusConfigurator.WPF.ViewModel.Design.ReplaceDeviceWizard;

namespace GalraDor.TaurusConfigurator.WPF.ViewModel.Design
{
    public abstract class ReplaceDeviceViewModel : ValidableObject
    {
        #region Fields

        protected readonly DesignViewModel _designVM;
        /// <summary>
        /// Protected so subclasses can reuse it; it is also passed to the identifier lookup.
        /// </summary>
        protected readonly bool _internalRelease;

        private bool replaceUniqueID;
        /// <summary>
        /// Starts empty rather than null, so the comparisons in the setter and in CanExecute need
        /// no null checks.
        /// </summary>
        private string _newUniqueID = string.Empty;

        #endregion

        #region Constructors

        public ReplaceDeviceViewModel(DeviceViewModel device, DesignViewModel designVM, bool internalRelease)
        {
            // designVM is dereferenced on the next lines, so it is required. The assert only fires
            // in debug builds.
            Debug.Assert(designVM != null);

            _designVM = designVM;
            _internalRelease = internalRelease;

            Device = device;
            System = _designVM.CurrentSystem;
            Coordinator = _designVM.GetCoordinator(null);

            // The coordinator may be null. The ?. lets the lookup still run without a coordinator
            // identifier.
            var identifiers = DeviceIdentifierHelper.GetReplaceableIdentifiers(Device.Identifier, Coordinator?.Identifier, _internalRelease);
            AvailableIdentifiers = identifiers.ToList().AsReadOnly();
            // This is null when the lookup returns nothing; otherwise the first candidate becomes
            // the default choice.
            SelectedIdentifier = AvailableIdentifiers.FirstOrDefault();

            // This goes through the private setter, so PropertyChanged is raised. Subclasses may
            // override only the getter.
            ReplaceUniqueID = true;

            ReplaceDevice = new RelayCommand(_ReplaceDevice, _ReplaceDevice_CanExecute);
        }

        #endregion

        #region Properties

        public SystemViewModel System { get; private set; }
        public CoordinatorViewModel Coordinator { get; private set; }
        public DeviceViewModel Device { get; private set; }

        public virtual bool ReplaceUniqueID
        {
            get { return replaceUniqueID; }
            private set { SetProperty(ref replaceUniqueID, value); }
        }

        public string CurrentUniqueID
        {
            get { return Device.UniqueIDString; }
        }

        public string NewUniqueID
        {
            get { return _newUniqueID; }
            set
            {
                if (value == "00000000")
                {
                    value = string.Empty;
                }

                // Only a real change raises PropertyChanged and revalidates, so entering the same
                // value again leaves the existing errors as they are.
                if (_newUniqueID != value)
                {
                    _newUniqueID = value;
                    OnPropertyChanged(nameof(NewUniqueID));
                    _ValidateUniqueIDString(_newUniqueID, nameof(NewUniqueID));
                }
            }
        }

        public IReadOnlyCollection<DeviceIdentifier> AvailableIdentifiers { get; private set; }
        public DeviceIdentifier SelectedIdentifier { get; set; }
        public bool HasReplaceableIdentifier
        {
            // True only when there are at least two candidates, meaning the user has an actual
            // choice. A list of one identifier gives false.
            get { return AvailableIdentifiers.Count > 1; }
        }

        public RelayCommand ReplaceDevice { get; private set; }

        #endregion

        #region Methods
        protected abstract void _ReplaceDevice();

        protected virtual bool _ReplaceDevice_CanExecute()
        {
            bool executeCommand = false;

            // Enabled whenever the new text differs from the current ID, including when it is
            // empty. Validity is not checked here.
            if (Device.UniqueIDString != NewUniqueID)
            {
                executeCommand = true;
            }

            return executeCommand;
        }

        protected bool _ValidateUniqueIDString(string uniqueID, string propertyName)
        {
            // A well-formed ID first clears any earlier error for the property, and only then is
            // checked for duplicates. This keeps at most one message per property.
            bool isValid = !string.IsNullOrEmpty(uniqueID) && (UniqueIDHelper.IsValidString(uniqueID));
            if (isValid)
            {
                if (_validationErrors.ContainsKey(propertyName))
                {
                    _validationErrors.Remove(propertyName);
                    RaiseErrorsChanged(propertyName);
                }

                ulong id = UniqueIDHelper.FromString(uniqueID);
                // A duplicate still leaves isValid true. The return value reports only the format,
                // while the duplicate shows up through HasErrors.
                if (_designVM.ContainsUniqueID(id, null))
                {
                    _validationErrors[propertyName] = new List<string>
                    {
                        GettextHelper.Catalog.GetString("UniqueID already present in the system"),
                    };

                    RaiseErrorsChanged(propertyName);
                }
            }
            else
            {
                _validationErrors[propertyName] = new List<string>
                {
                    GettextHelper.Catalog.GetString("Invalid UniqueID"),
                };
                RaiseErrorsChanged(propertyName);
            }

            return isValid;
        }

        public override bool Validate()
        {
            // This clears errors for every property, not just NewUniqueID. The method returns
            // HasErrors, so true means the input failed.
            _validationErrors.Clear();
            _ValidateUniqueIDString(NewUniqueID, nameof(NewUniqueID));

            return HasErrors;
        }

        #endregion
    }

    public static class ReplaceDeviceViewModelHelper
    {
        #region Methods

        /// <summary>
        /// Returns null when the device is neither a network device nor a child device.
        /// </summary>
        public static ReplaceDeviceViewModel CreateInstance(DeviceViewModel device, DesignViewModel designVM, bool internalRelease)
        {
            ReplaceDeviceViewModel viewModel = null;

            bool isExpanderNeedingManualUpdate = false;

            // Any network device whose expander number is not 1 is first assumed to need the
            // expander flow.
            if (device is NetworkDeviceViewModel networkDevice && networkDevice.Address.ExpanderNumber != 1)
            {
                isExpanderNeedingManualUpdate = true;

                if(device.System.NeedDiscovery)
                {
                    // This counts the device's children that are consistent or marked to be
                    // updated.
                    var consistentChildrenCount = designVM.GetChildDevices(networkDevice).Count(cd => cd.Consistency.IsConsistentOrToBeUpdated());
                    if(consistentChildrenCount == 0)
                    {
                        // Can be consistent only if all the children devices are already known by the design.
                        // By design, any new children device in the expanders is automatically detected.
                        // So an expander other than the base one can be replaced alone.
                        isExpanderNeedingManualUpdate = false;
                    }
                }
            }

            // For example, a device on expander 2 in a system needing discovery with three such
            // children goes to the expander flow. With zero such children, it falls through to the
            // network routing below.
            if (isExpanderNeedingManualUpdate)
            {
                viewModel = new ReplaceExpanderViewModel(device, designVM, internalRelease); 
            }
            else if (device is NetworkDeviceViewModel networkDeviceVM)
            {
                // The redundancy setting on the device's properties decides between the redundant
                // and the plain network flow.
                if (networkDeviceVM.Properties.IsRedundancyEnabled)
                    viewModel = new ReplaceRedundantNetworkDeviceViewModel(networkDeviceVM, designVM, internalRelease);
                else
                    viewModel = new ReplaceNetworkDeviceViewModel(networkDeviceVM, designVM, internalRelease);
            }
            else if (device is ChildDeviceViewModel childDeviceVM)
            {
                viewModel = new ReplaceChildDeviceViewModel(childDeviceVM, designVM, internalRelease);
            }

            return viewModel;
        }

        #endregion
    }
}
