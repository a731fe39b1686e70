/*
 * Turns expander replacement into a wizard whose pages are shown one at a time through boolean
 * visibility properties. The base ReplaceDevice command runs the override of _ReplaceDevice, which
 * only moves from UUID entry to the confirmation page. From there the Next command advances
 * through the coordinator-connect and expander-connect steps. Entering a programming step raises
 * StartProgramCoordinator or StartProgramExpander. Whoever handles those events reports back
 * through CoordinatorProgrammingCompleted, ExpanderProgrammingCompleted or OperationFailed, and a
 * failure returns to the matching connect step. Cancel closes the window, first restoring the old
 * UniqueID when RestoreTranslatorIfAborted is set.
 */
using System;
using System.Diagnostics;

using GalaSoft.MvvmLight.CommandWpf;
using GalraDor.TaurusConfigurator.Data.ViewModels;
using GalraDor.TaurusConfigurator.Services;
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;

namespace GalraDor.TaurusConfigurator.WPF.ViewModel.Design
{
    // Parte relativa alla finestra di programmazione della scheda e dell'expander
    // (Direttamente ai comandi della scheda)


    public partial class ExpanderReplacerViewModel
    {
        #region Properties  

        /// <summary>
        /// These give bound views access to the protected base fields.
        /// </summary>
        public DesignViewModel DesignViewModel { get { return _designVM; } }
        public DeviceViewModel Device { get { return _device; } }
        #endregion
    }

    public partial class ExpanderReplacerViewModel : DeviceReplacerViewModel
    {
        #region Internal types
         /// <summary>
         /// States are entered in the declared order. The two programming states can step back to
         /// their connect state through OperationFailed.
         /// </summary>
         private enum WizardState
        {
            InsertingUUID,
            AskingConfermation, 
            AskingToConnectCoordinator, 
            ProgrammingCoordinator, 
            AskingToConnectExpander, 
            ProgrammingExpander,
            OperationCompleted
        };
        #endregion

        #region Fields
        /// <summary>
        /// Only _SetState assigns this field, and it does so after the page flags are updated.
        /// </summary>
        private WizardState _wizardState; 
        #endregion

        #region ObservableProperties

         /// <summary>
         /// Each page flag and ConfirmationMessage is set through the platform dispatcher's
         /// InvokeOnUI. SetProperty and its change notification therefore run through the UI
         /// dispatcher even when a completion method is called from elsewhere.
         /// </summary>
         private Boolean _insertUUIDPageVisibile;
        public Boolean InsertUUIDPageVisibile
        {
            get { return _insertUUIDPageVisibile; }
            set => GalraDor.TaurusConfigurator.Services.PlatformServices.Dispatcher.InvokeOnUI(() => SetProperty(ref _insertUUIDPageVisibile, value, "InsertUUIDPageVisibile"));
        }

        private Boolean _confirmationPageVisible;
        public Boolean ConfirmationPageVisible
        {
            get { return _confirmationPageVisible; }
            set => GalraDor.TaurusConfigurator.Services.PlatformServices.Dispatcher.InvokeOnUI(() => SetProperty(ref _confirmationPageVisible, value, "ConfirmationPageVisible"));
        }
        private Boolean _programmingNetworkDevicePageVisible;
        public Boolean ProgrammingNetworkDevicePageVisible
        {
            get { return _programmingNetworkDevicePageVisible; }
            set => GalraDor.TaurusConfigurator.Services.PlatformServices.Dispatcher.InvokeOnUI(() => SetProperty(ref _programmingNetworkDevicePageVisible, value, "ProgrammingNetworkDevicePageVisible"));
        }

        private Boolean _replaceCompletedPageVisible;
        public Boolean ReplaceCompletedPageVisible
        {
            get { return _replaceCompletedPageVisible; }
            set => GalraDor.TaurusConfigurator.Services.PlatformServices.Dispatcher.InvokeOnUI(() => SetProperty(ref _replaceCompletedPageVisible, value, "ReplaceCompletedPageVisible"));
        }

        /// <summary>
        /// One message property is shared by the three confirmation states. _SetState replaces its
        /// text on each of them.
        /// </summary>
        private String _confirmationMessage;
        public String ConfirmationMessage
        {
            get { return _confirmationMessage; }
            set => GalraDor.TaurusConfigurator.Services.PlatformServices.Dispatcher.InvokeOnUI(() => SetProperty(ref _confirmationMessage, value, "ConfirmationMessage"));
        }

        /// <summary>
        /// Cleared in the constructor and set by outside code. When true, Cancel writes OldUniqueID
        /// back onto the device and re-runs coordinator consistency.
        /// </summary>
        public Boolean RestoreTranslatorIfAborted { get; set; }
        #endregion

        #region Constructors
        /// <summary>
        /// The base constructor runs first and creates ReplaceDevice bound to the virtual method,
        /// so it dispatches to the override below. _SetState then shows the UUID page.
        /// </summary>
        public ExpanderReplacerViewModel(DeviceViewModel device, DesignViewModel designVM, IDialogService dialogService) : base(device, designVM, dialogService)
        {
            _SetState(WizardState.InsertingUUID);

            RestoreTranslatorIfAborted = false;

            ConfirmationPageCancelPressed = new RelayCommand(_ConfirmationPageCancelPressed, false);
            ConfirmationPageNextPressed = new RelayCommand(_ConfirmationPageNextPressed, false);
        }
        #endregion

        #region Events
        public event EventHandler StartProgramCoordinator;
        public event EventHandler StartProgramExpander;
        public event EventHandler CloseWindow;
        #endregion

        #region Commands
        public RelayCommand ConfirmationPageCancelPressed { get; private set; }
        public RelayCommand ConfirmationPageNextPressed { get; private set; }
        #endregion


        #region Commands methods
        /// <summary>
        /// The restore path casts _device to NetworkDeviceViewModel.
        /// </summary>
        private void _ConfirmationPageCancelPressed()
        {
            if (RestoreTranslatorIfAborted)
            {
                ((NetworkDeviceViewModel)_device).Properties.UniqueIDString = OldUniqueID;
                _designVM.SetCoordinatorConsistency(true, null);
            }

            CloseWindow?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Next does nothing in InsertingUUID and both programming states. Progress there comes
        /// from ReplaceDevice or the completion methods.
        /// </summary>
        private void _ConfirmationPageNextPressed()
        {
            switch (_wizardState)
            {
                case WizardState.AskingConfermation:
                    _SetState(WizardState.AskingToConnectCoordinator);
                    break;

                case WizardState.AskingToConnectCoordinator:
                    _SetState(WizardState.ProgrammingCoordinator);
                    StartProgramCoordinator?.Invoke(this, EventArgs.Empty);
                    break;

                case WizardState.AskingToConnectExpander:
                    _SetState(WizardState.ProgrammingExpander);
                    StartProgramExpander?.Invoke(this, EventArgs.Empty);
                    break;

                case WizardState.OperationCompleted:
                    CloseWindow?.Invoke(this, EventArgs.Empty);
                    break;
            }
        } 
        #endregion

        #region Private methods
        /// <summary>
        /// Unlike the base version, this writes no ID and saves nothing. A confirmed Yes only opens
        /// the wizard's first page.
        /// </summary>
        protected override void _ReplaceDevice()
        {
            Debug.WriteLine("DeviceReplacerViewModel: _ReplaceExpander()");
            if (_IsAllReadyForReplace())
            {
                _SetState(WizardState.AskingConfermation);
            }
        }

        /// <summary>
        /// All four flags are cleared before one is set, so exactly one page is visible afterward.
        /// Both programming states share the same programming page.
        /// </summary>
        private void _SetState(WizardState newState)
        {
            InsertUUIDPageVisibile = false;
            ConfirmationPageVisible = false;
            ProgrammingNetworkDevicePageVisible = false;
            ReplaceCompletedPageVisible = false;

            switch (newState)
            {
                case WizardState.InsertingUUID:
                    InsertUUIDPageVisibile = true;
                    break;

                case WizardState.AskingConfermation:
                    ConfirmationMessage = GettextHelper.Catalog.GetString("To not compromise the system integrity, before replacing the current device it is needed to power off the device to replace. \nPlease press Next when done or Cancel if you want to abort operation.");
                    ConfirmationPageVisible = true;
                    break;

                case WizardState.AskingToConnectCoordinator:
                    ConfirmationMessage = GettextHelper.Catalog.GetString("Please connect coordinator device and then press Next");
                    ConfirmationPageVisible = true;
                    break;

                case WizardState.ProgrammingCoordinator:
                    ProgrammingNetworkDevicePageVisible = true;
                    break;

                case WizardState.AskingToConnectExpander:
                    ConfirmationMessage = GettextHelper.Catalog.GetString("Please connect the new expander and then press Next");
                    ConfirmationPageVisible = true;
                    break;


                case WizardState.ProgrammingExpander:
                    ProgrammingNetworkDevicePageVisible = true;
                    break;

                case WizardState.OperationCompleted:
                    ReplaceCompletedPageVisible = true;
                    break;
            }


            // Assigned last, so any handler reacting to the flag changes still sees the previous
            // state.
            _wizardState = newState;
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Only the two programming states react. For example, a failure during ProgrammingExpander
        /// returns to AskingToConnectExpander, and Next then raises StartProgramExpander again.
        /// </summary>
        public void OperationFailed()
        {
            switch (_wizardState)
            {
                case WizardState.ProgrammingCoordinator:
                    _SetState(WizardState.AskingToConnectCoordinator);
                    break;

                case WizardState.ProgrammingExpander:
                    _SetState(WizardState.AskingToConnectExpander);
                    break;
            }
        }

        /// <summary>
        /// Unconditional: the state changes whatever the current state is.
        /// </summary>
        public void CoordinatorProgrammingCompleted()
        {
            _SetState(WizardState.AskingToConnectExpander);
        }

        public void ExpanderProgrammingCompleted()
        {
            _SetState(WizardState.OperationCompleted);
        } 
        #endregion
    }
}
