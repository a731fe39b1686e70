/*
 * Builds the validation list for each wizard step from the current design. Every builder first
 * adds an Orange error when the design has no coordinator. Some builders then run per-device
 * checks and keep only certain result colours, so each step shows only the problems relevant to
 * it. The remaining builders report the coordinator check alone.
 */
using GalraDor.TaurusConfigurator.Data.Models.DataTypes;
using GalraDor.TaurusConfigurator.Data.ViewModels;

namespace GalraDor.TaurusConfigurator.WPF.ViewModel.Design.BuildSystemWizard {
    public static class ValidationViewModelHelper {
        /// <summary>
        /// Does the coordinator check inline with the same outcome as _CheckMissingCoordinator.
        /// Child devices are examined only when validateChildDevices is true.
        /// </summary>
        public static ValidationViewModel GetSystemValidationVM(DesignViewModel designVM, bool validateChildDevices, bool requireChildDevicesUniqueID) {
            ValidationViewModel retVal = new ValidationViewModel();
            // coordinator check
            var coordinator = designVM.GetCoordinator();
            if (coordinator == null) {
                ValidationItem viCoordinator = new ValidationItem(Severity.Error, ValidationResult.Orange, GettextHelper.Catalog.GetString("Missing coordinator device"));
                retVal.Items.Add(viCoordinator);
            }
            // network devices check
            var networkDevices = designVM.GetNetworkDevices();
            foreach (NetworkDeviceViewModel ndvm in networkDevices) {
                var vi = ValidationItemHelper.ValidateDevice(ndvm);
                // Only the missing-UniqueID result is kept here. For example, a device with
                // UniqueID 5 in ConfigNoSys produces a Yellow row, and that row is dropped.
                if (vi != null && vi.Result == ValidationResult.Red) {
                    retVal.Items.Add(vi);
                }
            }
            // child devices check
            if (validateChildDevices) {
                var childDevices = designVM.GetChildDevices();
                foreach (ChildDeviceViewModel cdvm in childDevices) {
                    var vi = ValidationItemHelper.ValidateDevice(cdvm, requireChildDevicesUniqueID);
                    // Grey, Yellow, Purple and Blue consistency rows are discarded. With
                    // requireChildDevicesUniqueID false, Magenta rows are warnings, so the list
                    // can be non-empty while HasErrors stays false.
                    if (vi != null && (vi.Result == ValidationResult.Green || vi.Result == ValidationResult.Magenta)) {
                        retVal.Items.Add(vi);
                    }
                }
            }
            return retVal;
        }
        /// <summary>
        /// Adds at most one Orange error, and only when GetCoordinator returns null.
        /// </summary>
        private static void _CheckMissingCoordinator(DesignViewModel designVM, ValidationViewModel validationVM) {
            var coordinator = designVM.GetCoordinator();
            if (coordinator == null) {
                ValidationItem viCoordinator = new ValidationItem(Severity.Error, ValidationResult.Orange, GettextHelper.Catalog.GetString("Missing coordinator device"));
                validationVM.Items.Add(viCoordinator);
            }
        }
        /// <summary>
        /// Same network-device filtering as GetSystemValidationVM, with no child-device pass.
        /// </summary>
        public static ValidationViewModel GetNetworkSetupValidationVM_Discovery(DesignViewModel designVM) {
            ValidationViewModel retVal = new ValidationViewModel();
            _CheckMissingCoordinator(designVM, retVal);
            // network devices check
            var networkDevices = designVM.GetNetworkDevices();
            foreach (NetworkDeviceViewModel ndvm in networkDevices) {
                var vi = ValidationItemHelper.ValidateDevice(ndvm);
                if (vi != null && vi.Result == ValidationResult.Red) {
                    retVal.Items.Add(vi);
                }
            }
            return retVal;
        }
        /// <summary>
        /// Reports the coordinator check alone.
        /// </summary>
        public static ValidationViewModel GetNetworkSetupValidationVM_AddExpander(DesignViewModel designVM) {
            ValidationViewModel retVal = new ValidationViewModel();
            _CheckMissingCoordinator(designVM, retVal);
            return retVal;
        }
        /// <summary>
        /// Asks ValidateSystem once per network device. If CurrentSystem needs discovery, N devices
        /// give N Sunflower rows; with no network devices, no discovery row appears even when
        /// discovery is needed.
        /// </summary>
        public static ValidationViewModel GetNetworkDevicesUpdateValidationVM(DesignViewModel designVM) {
            ValidationViewModel retVal = new ValidationViewModel();
            _CheckMissingCoordinator(designVM, retVal);
            // network devices check
            var networkDevices = designVM.GetNetworkDevices();
            foreach (NetworkDeviceViewModel ndvm in networkDevices) {
                var vi = ValidationItemHelper.ValidateSystem(designVM.CurrentSystem, ndvm);
                if (vi != null) {
                    retVal.Items.Add(vi);
                }
            }
            return retVal;
        }
        /// <summary>
        /// Reports the coordinator check alone.
        /// </summary>
        public static ValidationViewModel GetChildDevicesWakeUpLinkValidationVM(DesignViewModel designVM) {
            ValidationViewModel retVal = new ValidationViewModel();
            _CheckMissingCoordinator(designVM, retVal);
            return retVal;
        }
        /// <summary>
        /// Reports the coordinator check alone.
        /// </summary>
        public static ValidationViewModel GetChildDevicesUpdateValidationVM(DesignViewModel designVM) {
            ValidationViewModel retVal = new ValidationViewModel();
            _CheckMissingCoordinator(designVM, retVal);
            return retVal;
        }
    } // static class ValidationViewModelHelper
} // GalraDor.TaurusConfigurator.WPF.ViewModel.Design.BuildSystemWizard
