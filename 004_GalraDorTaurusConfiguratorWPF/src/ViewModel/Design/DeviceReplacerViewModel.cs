/*
 * Runs a dialog's device-replacement flow: it checks the new UniqueID the user typed, asks for
 * confirmation, then writes the new ID onto the device and saves the change through the design
 * view model. Typing into NewUniqueID re-runs the check each time and records any error in
 * _validationErrors, which ValidableObject exposes through HasErrors. The ReplaceDevice command
 * calls _ReplaceDevice, which first calls _IsAllReadyForReplace. Network devices and child devices
 * are then updated and re-flagged for programming in different ways. RequestCloseWindow closes the
 * dialog once the user has confirmed.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Text;
using System.Diagnostics;

using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;


using GalraDor.TaurusConfigurator.Data.DataTypes;
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Data.ViewModels;
using GalraDor.TaurusConfigurator.Data.ViewModels.DataTypes;
using GalraDor.TaurusConfigurator.Services;

namespace GalraDor.TaurusConfigurator.WPF.ViewModel.Design
{
    public partial class DeviceReplacerViewModel : ValidableObject
    {
        /// <summary>
        /// The three fields are protected so ExpanderReplacerViewModel can use them. _designVM does
        /// the duplicate-ID lookups and persists edited devices, _dialogService shows the error and
        /// confirmation dialogs, and _device is the device being replaced.
        /// </summary>
        protected readonly DesignViewModel _designVM;
        protected readonly IDialogService _dialogService;
        protected readonly DeviceViewModel _device;

        /// <summary>
        /// _newUniqueID holds the typed text. _oldUniqueID is set once in the constructor and not
        /// reassigned in this class, so it still holds the pre-replacement ID after
        /// Properties.UniqueIDString has been overwritten.
        /// </summary>
        private String _newUniqueID;
        private String _oldUniqueID;


        /// <summary>
        /// Returns false if validation fails, after showing the errors. Otherwise it returns the
        /// user's Yes/No answer, so a No also stops the replacement.
        /// </summary>
        protected Boolean _IsAllReadyForReplace()
        {
            // The constructor sets _newUniqueID directly and skips validation, so an untouched
            // empty field has no recorded error until this call flags it as invalid.
            _ValidateUniqueIDString();

            if (HasErrors)
            {
                String message = GettextHelper.Catalog.GetString("Please fix errors before proceed");

                IList<String> messages;
                // Only NewUniqueID errors are listed. For a duplicate ID, the dialog reads "Please
                // fix errors before proceed:" followed by "UniqueID already present in the system"
                // on its own line.
                if (_validationErrors.TryGetValue("NewUniqueID", out messages))
                {
                    message += ":\n";
                    foreach (String m in messages)
                    {
                        message += (m + "\n");
                    }
                }

                _dialogService.ShowError(message, "");

                return false;
            }

            String formatString;
            // Child devices get an extra instruction to remove the batteries of the current device
            // before continuing.
            if (DeviceIdentifierHelper.IsChildDevice(_device.Identifier))
                formatString = GettextHelper.Catalog.GetString("Are you sure you want to replace the current device?\nTo not compromise the system integrity, before proceeding it is needed to power off the current device removing its batteries.");
            else
                formatString = GettextHelper.Catalog.GetString("Are you sure you want to replace the current device?");

            Boolean result = _dialogService.AskQuestion(formatString, "", DialogButtons.YesNo, DialogImage.Warning);

            return result;
        }

        /// <summary>
        /// Clears any old error, then records either "Invalid UniqueID" or, for a well-formed ID
        /// already in the design, a duplicate error. The return value only reflects the format
        /// check, so a duplicate still returns true. Callers therefore test HasErrors.
        /// </summary>
        private Boolean _ValidateUniqueIDString()
        {
            String propertyName = "NewUniqueID";

            Boolean isValid = !String.IsNullOrEmpty(NewUniqueID) && UniqueIDHelper.IsValidString(NewUniqueID);

            if (isValid)
            {
                // Removing the entry first means a stale format error disappears when the text
                // becomes valid, even if the duplicate check then adds a new entry.
                if (_validationErrors.ContainsKey(propertyName))
                {
                    _validationErrors.Remove(propertyName);
                    RaiseErrorsChanged(propertyName);
                }

                UInt64 uniqueID = UniqueIDHelper.FromString(NewUniqueID);
                if (_designVM.ContainsUniqueID(uniqueID, null))
                {
                    _validationErrors[propertyName] = new List<String>() { GettextHelper.Catalog.GetString("UniqueID already present in the system") };
                    RaiseErrorsChanged(propertyName);
                }
            }
            else
            {
                _validationErrors[propertyName] = new List<String>() { GettextHelper.Catalog.GetString("Invalid UniqueID") };
                RaiseErrorsChanged(propertyName);
            }

            return isValid;
        }


        /// <summary>
        /// Rebuilds every error from scratch and returns HasErrors. The result is true when the new
        /// ID is malformed or already used.
        /// </summary>
        public override Boolean Validate()
        {
            _validationErrors.Clear();

            _ValidateUniqueIDString();

            return HasErrors;
        }
    }


    public partial class DeviceReplacerViewModel
    {
        #region Properties

        public String CurrentUniqueID { get { return _device.UniqueIDString; } }
        /// <summary>
        /// Setting the property clears it when the value is "00000000", so that value fails
        /// validation as empty. An unchanged value triggers neither notification nor validation.
        /// </summary>
        public String NewUniqueID
        {
            get { return _newUniqueID; }
            set
            {
                if (value == "00000000") value = String.Empty;
                if (_newUniqueID != value)
                {
                    _newUniqueID = value;
                    OnPropertyChanged("NewUniqueID");
                    // Validation runs after the change notification, so an error appears on every
                    // keystroke that leaves an invalid or duplicate ID.
                    _ValidateUniqueIDString();
                }
            }
        }
        public String OldUniqueID { get { return _oldUniqueID; } }
        #endregion

        #region Events
        public event EventHandler RequestCloseWindow;
        #endregion

        #region Commands
        public RelayCommand ReplaceDevice { get; private set; }
        #endregion

        #region Commands methods

        /// <summary>
        /// Virtual, so the ReplaceDevice command created in the constructor runs a subclass
        /// override instead of this body.
        /// </summary>
        protected virtual void _ReplaceDevice()
        {
            Debug.WriteLine("DeviceReplacerViewModel: _ReplaceDevice()");
            if (_IsAllReadyForReplace())
            {
                // Se è uguale vuol dire che il testo è stato lasciato come quello attuale oppure riportato come quello di default
                // Lego al testo il valore (il testo è stato validato, quindi non ci sono caratteri strani dentro)
                if (_device.UniqueIDString != NewUniqueID)
                {
                    // The Debug.Assert limits this branch to coordinators, or to expanders whose
                    // system needs discovery.
                    if (_device is NetworkDeviceViewModel)
                    {
                        // Forza il programming del device (Scheda, Expander) sostituito
                        // Viene fatto prima di calcolare la consistenza così che possano esser propagate su tutti  
                        // gli altri childrens della centralina con lo stesso passepartout
                        System.Diagnostics.Debug.Assert(DeviceIdentifierHelper.IsCoordinator(_device.Identifier) ||
                                                       (DeviceIdentifierHelper.IsExpander(_device.Identifier) && _device.System.NeedDiscovery));



                        (_device as NetworkDeviceViewModel).Properties.UniqueIDString = NewUniqueID;
                        // The new ID is assigned first so the consistency pass sees it.
                        _designVM.SetNetworkDevicesConsistency(_device as NetworkDeviceViewModel, true);

                        // Nel caso di coordinatore aggiorno il device sul database dato che 
                        // potrebbe essere stato lasciato quello precedente
                        if (DeviceIdentifierHelper.IsCoordinator(_device.Identifier))
                        {
                            // Usa il passepartout come chiave di connessione (altrimenti non potrà funzionare dopo la 
                            // sostituzione dell'uniqueID)
                            (_device as NetworkDeviceViewModel).ConnectWithPasspartout = true;

                            // Only coordinators are saved here with ConnectWithPasspartout set.
                            // Expanders rely on the consistency pass and the system update below.
                            _designVM.UpdateNetworkDevice(_device as NetworkDeviceViewModel, false);
                        }

                        // Clears the system's stored checksum before saving the system through
                        // UpdateSystem.
                        _designVM.CurrentSystem.LastChecksum = null;
                        _designVM.UpdateSystem(_designVM.CurrentSystem);
                    }
                    else if (_device is ChildDeviceViewModel)
                    {
                        // A child is considered attached to a network device when NetworkDeviceID
                        // has a value.
                        Boolean connectedtoNetworkDevice = (_device as ChildDeviceViewModel).NetworkDeviceID != null;

                        // NeedLink is read before it is set to true below, so the later test sees
                        // its original value. For example, an attached child with NeedLink false
                        // flags its network device for programming. One already at true does not
                        // flag it.
                        Boolean notNeedProgramming = !(_device as ChildDeviceViewModel).NeedLink;

                        (_device as ChildDeviceViewModel).Properties.UniqueIDString = NewUniqueID;
                        // E' collegato ad una scheda -> forzo il programming per propagare le modifiche
                        if (connectedtoNetworkDevice)
                        {
                            (_device as ChildDeviceViewModel).Properties.NeedLink = true;
                        }

                        // The child is saved with its new ID and, if attached, with NeedLink
                        // forced to true.
                        _designVM.UpdateChildDevice(_device as ChildDeviceViewModel, true);

                        // Se è collegato ad una scheda bisogna forzare il programming della scheda!
                        if (connectedtoNetworkDevice && notNeedProgramming)
                        {
                            // Forza il programming della scheda per propagare le modifiche
                            NetworkDeviceViewModel nd = _designVM.GetNetworkDevice((_device as ChildDeviceViewModel).NetworkDeviceID.Value);

                            // The owning network device is marked for programming and saved.
                            nd.Properties.NeedProgramming = true;
                            _designVM.UpdateNetworkDevice(nd, true);
                        }

                        // Bisogna anche fare il forcing della consistenza dello stesso coordinatore, 
                        // dato che i dispositivi potrebbero avere configurazioni diverse
                        if (connectedtoNetworkDevice)
                        {
                            // Run only for attached children, after both saves.
                            _designVM.SetCoordinatorConsistency(true, null);
                        }
                    }
                }

                // Raised on every confirmed run, including one where the new text equals the
                // current ID and nothing was written.
                RequestCloseWindow?.Invoke(this, EventArgs.Empty);
            }
        }
        #endregion

        /// <summary>
        /// The device is read immediately to snapshot OldUniqueID.
        /// </summary>
        public DeviceReplacerViewModel(DeviceViewModel device, DesignViewModel designVM, IDialogService dialogService)
        {
            Debug.Assert(designVM != null);
            Debug.Assert(dialogService != null);

            _designVM = designVM;
            _dialogService = dialogService;
            _device = device;
            _newUniqueID = String.Empty;
            _oldUniqueID = _device.UniqueIDString;

            // No CanExecute predicate is given, so the command is always enabled and all gating
            // happens in _IsAllReadyForReplace.
            ReplaceDevice = new RelayCommand(_ReplaceDevice, false);
        }
    }
}
