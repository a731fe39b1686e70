#nullable disable
using System;
using System.ComponentModel;
using System.Diagnostics;

using GalraDor.TaurusConfigurator.Data.ViewModels;
using GalraDor.TaurusConfigurator.Data.ViewModels.DataTypes;
using GalraDor.TaurusConfigurator.Data.ViewModels.NetworkDevices;
using GalraDor.TaurusConfigurator.Services;

using CommonServiceLocator;

using GalaSoft.MvvmLight.CommandWpf;

namespace GalraDor.TaurusConfigurator.WPF.ViewModel.Design
{
    /// <summary>
    /// Provides common properties and methods for the Device Properties Editor view.
    /// </summary>
    public abstract class DevicePropertiesEditorViewModel : WindowAwareViewModel
    {
        /// <summary>
        /// The view model of the design.
        /// </summary>
        protected readonly DesignViewModel _designVM;

        /// <summary>
        /// The service to show dialogs in the UI.
        /// </summary>
        protected readonly IDialogService _dialogService;


        /// <summary>
        /// Gets the current device.
        /// </summary>
        public DeviceViewModel CurrentDevice { get; private set; }

        /// <summary>
        /// Gets the properties of the edited device.
        /// </summary>
        public DevicePropertiesViewModel Properties { get; private set; }

        /// <summary>
        /// Gets the coordinator of the network containing the device.
        /// </summary>
        public CoordinatorViewModel Coordinator { get; private set; }


        /// <summary>
        /// Gets the relay command for saving the device.
        /// </summary>
        public RelayCommand SaveDevice { get; private set; }

        /// <summary>
        /// Gets the relay command for saving the device and closing the UI.
        /// </summary>
        public RelayCommand SaveDeviceAndClose { get; private set; }

        /// <summary>
        /// Gets the relay command for reloading the device.
        /// </summary>
        public RelayCommand ReloadDevice { get; private set; }


        /// <summary>
        /// Execution handler for TrySaveDevice command.
        /// </summary>
        /// <returns>true if command can be executed, false otherwise.</returns>
        private bool _TrySaveDevice_CanExecute()
        {
            // The save command stays disabled until the copy differs from the device and has no
            // validation errors.
            if (!_IsDeviceModified())
                return false;
            if (Properties.HasErrors)
                return false;
            return true;
        }

        /// <summary>
        /// Validate changes, update the device and close the window..
        /// </summary>
        private void _TrySaveDeviceAndClose()
        {
            // The window stays open when the save was refused because of errors or failed
            // validation.
            if (!_TrySaveDevice())
                return;

            // Close window
            CloseWindow();
        }

        /// <summary>
        /// Validate changes and update the device.
        /// </summary>
        private bool _TrySaveDevice()
        {
            if (_IsDeviceModified())
            {
                // The same checks as the command's CanExecute are repeated because
                // SaveDeviceAndClose has no CanExecute and reaches this path directly.
                if (Properties.HasErrors)
                {
                    string message = GettextHelper.Catalog.GetString("Please fix errors before proceed");
                    _dialogService.ShowError(message);
                    return false;
                }
                else
                {
                    if (!ValidateFields(out string message))
                    {
                        _dialogService.ShowError(message);
                        return false;
                    }
                    else
                        _SaveDevice();
                }
            }
            return true;
        }

        /// <summary>
        /// Check edited data and show error message if anything is wrong.
        /// </summary>
        /// <param name="message">The fail reason message.</param>
        /// <returns>True if everything is ok, false otherwise.</returns>
        protected virtual bool ValidateFields(out string message)
        {
            // Check for matching unique id
            if (Properties.HasUniqueID && Properties.UniqueID != CurrentDevice.Properties.UniqueID &&
                _designVM.ContainsUniqueID(Properties))
            {
                message = GettextHelper.Catalog.GetString("Current system already includes the device with unique ID '{0}'.", Properties.UniqueIDString);
                return false;
            }

            message = null;
            return true;
        }

        /// <summary>
        /// Reload the edited properties from the current device.
        /// </summary>
        protected void _ReloadDevice()
        {
            string question = GettextHelper.Catalog.GetString("Are you sure you want to reload the previous device data?");
            bool reload = _dialogService.AskQuestion(question, "",
                                                     DialogButtons.YesNo,
                                                     DialogImage.Question);
            // Only the edited copy is overwritten; the stored device is left unchanged.
            if (reload)
            {
                // Restore data
                CurrentDevice.Properties.CopyTo(Properties);
            }
        }

        /// <summary>
        /// Check for some modifications in the editor and return a boolean value.
        /// </summary>
        /// <returns>true if some modifications are present, false otherwise.</returns>
        private bool _IsDeviceModified() => Properties == null || !Properties.Equals(CurrentDevice.Properties);

        /// <summary>
        /// Saves the device.
        /// </summary>
        protected abstract void _SaveDevice();


        /// <summary>
        /// Initializes a new instance of the <see cref="DevicePropertiesEditorViewModel"/> class.
        /// </summary>
        /// <param name="device">The view model of the device to be edited.</param>
        protected DevicePropertiesEditorViewModel(DeviceViewModel device)
        {
            Debug.Assert(device != null);

            // Get references to services
            _designVM = ServiceLocator.Current.GetInstance<DesignViewModel>();
            _dialogService = ServiceLocator.Current.GetInstance<IDialogService>();

            CurrentDevice = device;
            // Edits go to a clone so the stored device changes only when _SaveDevice copies them
            // back, and reload can restore from it.
            Properties = device.Properties.Clone();
            Coordinator = _designVM.GetCoordinator(device.System);

            SaveDevice = new RelayCommand(() => _TrySaveDevice(), _TrySaveDevice_CanExecute);
            SaveDeviceAndClose = new RelayCommand(_TrySaveDeviceAndClose);
            ReloadDevice = new RelayCommand(_ReloadDevice, _IsDeviceModified);
        }
    }
}
