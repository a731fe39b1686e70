/*
 * Turns the state of a device or system into one validation row, or into null when there is
 * nothing to report. Network devices are checked for a missing UniqueID first and then for
 * consistency. Child devices are checked in this order: association state, then missing UniqueID,
 * then consistency. The shared consistency mapping is used by both device kinds. The system check
 * looks only at the system's discovery flag and uses the device just for the row's display data.
 */
using System.Diagnostics;

using GalraDor.TaurusConfigurator.Data.ViewModels;

namespace GalraDor.TaurusConfigurator.WPF.ViewModel.Design.BuildSystemWizard {
    public static class ValidationItemHelper {
        /// <summary>
        /// Each consistency state comes in a pair, a plain variant and a UniqueID variant, and both
        /// give the same row. Ok is the only state that yields null. For example, SysNoConfig gives
        /// a Purple error reading "has to be linked", while ConfigSys gives only a Blue warning.
        /// </summary>
        private static ValidationItem _ValidateDeviceConsistency(DeviceViewModel device) {
            Debug.Assert(device != null);
            switch (device.Consistency) {
                case Data.Models.DataTypes.DeviceConsistency.ConfigNoSys:
                case Data.Models.DataTypes.DeviceConsistency.ConfigUniqueIDNoSys:
                    return new ValidationItem(device) {
                        Severity = Data.Models.DataTypes.Severity.Error,
                        Result = Data.Models.DataTypes.ValidationResult.Yellow,
                        ResultString = GettextHelper.Catalog.GetString("This device has to be discovered"),
                    };
                case Data.Models.DataTypes.DeviceConsistency.SysNoConfig:
                case Data.Models.DataTypes.DeviceConsistency.SysUniqueIDNoConfig:
                    return new ValidationItem(device) {
                        Severity = Data.Models.DataTypes.Severity.Error,
                        Result = Data.Models.DataTypes.ValidationResult.Purple,
                        ResultString = GettextHelper.Catalog.GetString("This device has to be linked")
                    };
                case Data.Models.DataTypes.DeviceConsistency.ConfigSys:
                case Data.Models.DataTypes.DeviceConsistency.ConfigUniqueIDSys:
                    return new ValidationItem(device) {
                        Severity = Data.Models.DataTypes.Severity.Warning,
                        Result = Data.Models.DataTypes.ValidationResult.Blue,
                        ResultString = GettextHelper.Catalog.GetString("This device has to be updated")
                    };
                case Data.Models.DataTypes.DeviceConsistency.Ok:
                    return null;
                // Any state not listed above lands here, including Unknown and any other values
                // that reach this method. The row is a Grey error whose text is "-", which is not
                // passed through the translation catalog.
                default: // case DeviceConsistency.Unknown:
                    return new ValidationItem(device) {
                        Severity = Data.Models.DataTypes.Severity.Error,
                        Result = Data.Models.DataTypes.ValidationResult.Grey,
                        ResultString = "-"
                    };
            }
        }

        /// <summary>
        /// The result depends only on system.NeedDiscovery. When it is true, every network device
        /// passed in gets an identical Sunflower error that differs only in its display fields.
        /// </summary>
        public static ValidationItem ValidateSystem(SystemViewModel system, NetworkDeviceViewModel device) {
            Debug.Assert(system != null);
            Debug.Assert(device != null);
            return system.NeedDiscovery ?
                new ValidationItem(device) {
                    Severity = Data.Models.DataTypes.Severity.Error,
                    Result = Data.Models.DataTypes.ValidationResult.Sunflower,
                    ResultString = GettextHelper.Catalog.GetString("Network discovery required")
                } : null;
        }

        public static ValidationItem ValidateDevice(NetworkDeviceViewModel device) {
            Debug.Assert(device != null);
            // The UniqueID test comes first, so a device with UniqueID 0 reports Red and its
            // consistency state is never examined.
            return device.UniqueID == 0 ?
                new ValidationItem(device) {
                    Severity = Data.Models.DataTypes.Severity.Error,
                    Result = Data.Models.DataTypes.ValidationResult.Red,
                    ResultString = GettextHelper.Catalog.GetString("This device's UniqueID is missing")
                } :
                _ValidateDeviceConsistency(device);
        }

        /// <summary>
        /// The association states are tested first, so a child device waiting to be associated
        /// reports Green even when its UniqueID is 0.
        /// </summary>
        public static ValidationItem ValidateDevice(ChildDeviceViewModel device, bool requireChildDevicesUniqueID) {
            Debug.Assert(device != null);
            if (device.Consistency == Data.Models.DataTypes.DeviceConsistency.ToBeAssociatedWithoutSN || device.Consistency == Data.Models.DataTypes.DeviceConsistency.ToBeAssociatedWithSN) {
                return new ValidationItem(device) {
                    Severity = Data.Models.DataTypes.Severity.Error,
                    Result = Data.Models.DataTypes.ValidationResult.Green,
                    ResultString = GettextHelper.Catalog.GetString("This device has to be associated")
                };
            } else if (device.UniqueID == 0) { // this case cover the Data.Models.DataTypes.DeviceConsistency.Virtual case too
                // The flag only changes the severity. When it is true the row is an Error and
                // raises HasErrors; when it is false the row is a Warning and raises HasWarnings.
                return new ValidationItem(device) {
                    Severity = requireChildDevicesUniqueID ? Data.Models.DataTypes.Severity.Error : Data.Models.DataTypes.Severity.Warning,
                    Result = Data.Models.DataTypes.ValidationResult.Magenta,
                    ResultString = GettextHelper.Catalog.GetString("This device's UniqueID is missing")
                };
            } else
                return _ValidateDeviceConsistency(device);
        }
    } // static class ValidationItemHelper
} // GalraDor.TaurusConfigurator.WPF.ViewModel.Design.BuildSystemWizard
