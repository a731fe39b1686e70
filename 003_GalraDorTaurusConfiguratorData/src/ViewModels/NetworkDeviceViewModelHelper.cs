/*
 * Static helpers that turn network-device models and view models into the right concrete
 * view-model class, and compare two view models of the same device to decide which side must be
 * rewritten. Every factory method reads the operational subtype from the device identifier and
 * switches on it, so that subtype must agree with the runtime class of the object passed in. The
 * two CheckConsistency overloads test groups of fields in a fixed order and return on the first
 * difference, so earlier checks outrank later ones. The USB serial extensions build a serial from
 * a device's identifier and unique ID.
 */
using System;
using System.Diagnostics;
using System.Linq;
using GalraDor.TaurusConfigurator.Data.DataTypes;
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Data.Models;
using GalraDor.TaurusConfigurator.Data.Models.NetworkDevices;
using GalraDor.TaurusConfigurator.Data.ViewModels.DataTypes;
using GalraDor.TaurusConfigurator.Data.ViewModels.NetworkDevices;

namespace GalraDor.TaurusConfigurator.Data.ViewModels
{
    public static class NetworkDeviceViewModelHelper
    {
        /// <summary>
        /// Passes every known network-device subtype back unchanged. Only Unknown, or a value
        /// outside the listed subtypes, is rejected with a localized ArgumentException. The check
        /// that the identifier belongs to a network device is a Debug.Assert, so it runs only in
        /// debug builds; release builds go straight to the switch without it.
        /// </summary>
        public static DeviceIdentifier TryGetCustomizedIdentifier(DeviceIdentifier realIdentifier)
        {
            Debug.Assert(realIdentifier.GetDeviceType() == DeviceType.NetworkDevice);

            DeviceSubtype_NetworkDevice subtype =
                (DeviceSubtype_NetworkDevice) realIdentifier.GetDeviceSubtype_Operational();

            switch (subtype)
            {
                case DeviceSubtype_NetworkDevice.ConventionalExpander:
                case DeviceSubtype_NetworkDevice.Expander:
                case DeviceSubtype_NetworkDevice.EvmeriaExpander:
                case DeviceSubtype_NetworkDevice.VegaTranslator:
                case DeviceSubtype_NetworkDevice.EvmeriaTranslator_Lite:
                case DeviceSubtype_NetworkDevice.EvmeriaTranslator:
                case DeviceSubtype_NetworkDevice.EvacuationHub_Vega:
                case DeviceSubtype_NetworkDevice.EvacuationHub_Evmeria:
                case DeviceSubtype_NetworkDevice.EvacuationExpander_Vega:
                case DeviceSubtype_NetworkDevice.EvacuationExpander_Evmeria:
                case DeviceSubtype_NetworkDevice.ZenneNo:
                    return realIdentifier;

                case DeviceSubtype_NetworkDevice.Unknown:
                default:
                    throw new ArgumentException(GettextHelper.Catalog.GetString("Invalid network device identifier"));
            }
        }

        /// <summary>
        /// Builds a fresh view model around the given model and picks the concrete view-model class
        /// from the identifier's operational subtype. Each branch casts the model to the matching
        /// model class. A model whose runtime type does not fit its subtype therefore fails with
        /// InvalidCastException, not with the ArgumentException that is kept for unknown subtypes.
        /// </summary>
        public static NetworkDeviceViewModel CreateDevice(SystemViewModel systemVM, NetworkDeviceModel device)
        {
            Debug.Assert(systemVM != null);
            Debug.Assert(device != null);

            DeviceSubtype_NetworkDevice subtype = (DeviceSubtype_NetworkDevice) device.Identifier.GetDeviceSubtype_Operational();

            switch (subtype)
            {
                case DeviceSubtype_NetworkDevice.ConventionalExpander:
                    ConventionalExpanderModel conventionalExpanderModel = (ConventionalExpanderModel)device;
                    return new ConventionalExpanderViewModel(systemVM, conventionalExpanderModel);

                case DeviceSubtype_NetworkDevice.Expander:
                    ExpanderModel expanderModel = (ExpanderModel) device;
                    return new ExpanderViewModel(systemVM, expanderModel);

                case DeviceSubtype_NetworkDevice.EvmeriaExpander:
                    EvmeriaExpanderModel evmeriaExpanderModel = (EvmeriaExpanderModel) device;
                    return new EvmeriaExpanderViewModel(systemVM, evmeriaExpanderModel);

                case DeviceSubtype_NetworkDevice.VegaTranslator:
                    VegaTranslatorModel vegaTranslatorModel = (VegaTranslatorModel) device;
                    return new VegaTranslatorViewModel(systemVM, vegaTranslatorModel);

                case DeviceSubtype_NetworkDevice.EvmeriaTranslator_Lite:
                    EvmeriaTranslatorLiteModel evmeriaTranslatorLiteModel = (EvmeriaTranslatorLiteModel) device;
                    return new EvmeriaTranslatorLiteViewModel(systemVM, evmeriaTranslatorLiteModel);

                case DeviceSubtype_NetworkDevice.EvmeriaTranslator:
                    EvmeriaTranslatorModel evmeriaTranslatorModel = (EvmeriaTranslatorModel) device;
                    return new EvmeriaTranslatorViewModel(systemVM, evmeriaTranslatorModel);

                case DeviceSubtype_NetworkDevice.EvacuationHub_Vega:
                    VegaEvacuationHubModel vegaEvacuationHubModel = (VegaEvacuationHubModel) device;
                    return new VegaEvacuationHubViewModel(systemVM, vegaEvacuationHubModel);

                case DeviceSubtype_NetworkDevice.EvacuationHub_Evmeria:
                    EvmeriaEvacuationHubModel evmeriaEvacuationHubModel = (EvmeriaEvacuationHubModel) device;
                    return new EvmeriaEvacuationHubViewModel(systemVM, evmeriaEvacuationHubModel);

                case DeviceSubtype_NetworkDevice.EvacuationExpander_Vega:
                    VegaEvacuationExpanderModel vegaEvacuationExpanderModel = (VegaEvacuationExpanderModel) device;
                    return new VegaEvacuationExpanderViewModel(systemVM, vegaEvacuationExpanderModel);

                case DeviceSubtype_NetworkDevice.EvacuationExpander_Evmeria:
                    EvmeriaEvacuationExpanderModel evmeriaEvacuationExpanderModel = (EvmeriaEvacuationExpanderModel) device;
                    return new EvmeriaEvacuationExpanderViewModel(systemVM, evmeriaEvacuationExpanderModel);

                case DeviceSubtype_NetworkDevice.ZenneNo:
                    ZenneNoModel zenneNoModel = (ZenneNoModel) device;
                    return new ZenneNoViewModel(systemVM, zenneNoModel);

                case DeviceSubtype_NetworkDevice.Unknown:
                default:
                    throw new ArgumentException(GettextHelper.Catalog.GetString("Invalid network device model"));
            }
        }

        /// <summary>
        /// Duplicates a view model through the copy constructor of its own concrete class, which
        /// the same subtype switch as CreateDevice selects. The same rule holds here: the runtime
        /// type must match the subtype, or the cast throws InvalidCastException.
        /// </summary>
        public static NetworkDeviceViewModel CreateCopy(NetworkDeviceViewModel sourceVM)
        {
            Debug.Assert(sourceVM != null);

            DeviceSubtype_NetworkDevice subtype = (DeviceSubtype_NetworkDevice) sourceVM.Identifier.GetDeviceSubtype_Operational();

            switch (subtype)
            {
                case DeviceSubtype_NetworkDevice.ConventionalExpander:
                    ConventionalExpanderViewModel conventionalExpanderVM = (ConventionalExpanderViewModel) sourceVM;
                    return new ConventionalExpanderViewModel(conventionalExpanderVM);

                case DeviceSubtype_NetworkDevice.Expander:
                    ExpanderViewModel expanderVM = (ExpanderViewModel) sourceVM;
                    return new ExpanderViewModel(expanderVM);

                case DeviceSubtype_NetworkDevice.EvmeriaExpander:
                    EvmeriaExpanderViewModel evmeriaExpanderVM = (EvmeriaExpanderViewModel) sourceVM;
                    return new EvmeriaExpanderViewModel(evmeriaExpanderVM);

                case DeviceSubtype_NetworkDevice.VegaTranslator:
                    VegaTranslatorViewModel vegaTranslatorVM = (VegaTranslatorViewModel) sourceVM;
                    return new VegaTranslatorViewModel(vegaTranslatorVM);

                case DeviceSubtype_NetworkDevice.EvmeriaTranslator_Lite:
                    EvmeriaTranslatorLiteViewModel evmeriaTranslatorLiteVM = (EvmeriaTranslatorLiteViewModel) sourceVM;
                    return new EvmeriaTranslatorLiteViewModel(evmeriaTranslatorLiteVM);

                case DeviceSubtype_NetworkDevice.EvmeriaTranslator:
                    EvmeriaTranslatorViewModel evmeriaTranslatorVM = (EvmeriaTranslatorViewModel) sourceVM;
                    return new EvmeriaTranslatorViewModel(evmeriaTranslatorVM);

                case DeviceSubtype_NetworkDevice.EvacuationHub_Vega:
                    VegaEvacuationHubViewModel vegaEvacuationHubVM = (VegaEvacuationHubViewModel) sourceVM;
                    return new VegaEvacuationHubViewModel(vegaEvacuationHubVM);

                case DeviceSubtype_NetworkDevice.EvacuationHub_Evmeria:
                    EvmeriaEvacuationHubViewModel evmeriaEvacuationHubVM = (EvmeriaEvacuationHubViewModel) sourceVM;
                    return new EvmeriaEvacuationHubViewModel(evmeriaEvacuationHubVM);

                case DeviceSubtype_NetworkDevice.EvacuationExpander_Vega:
                    VegaEvacuationExpanderViewModel vegaEvacuationExpanderVM = (VegaEvacuationExpanderViewModel) sourceVM;
                    return new VegaEvacuationExpanderViewModel(vegaEvacuationExpanderVM);

                case DeviceSubtype_NetworkDevice.EvacuationExpander_Evmeria:
                    EvmeriaEvacuationExpanderViewModel evmeriaEvacuationExpanderVM = (EvmeriaEvacuationExpanderViewModel) sourceVM;
                    return new EvmeriaEvacuationExpanderViewModel(evmeriaEvacuationExpanderVM);

                case DeviceSubtype_NetworkDevice.ZenneNo:
                    ZenneNoViewModel zenneNoVM = (ZenneNoViewModel) sourceVM;
                    return new ZenneNoViewModel(zenneNoVM);

                case DeviceSubtype_NetworkDevice.Unknown:
                default:
                    throw new ArgumentException(GettextHelper.Catalog.GetString("Invalid network device model"));
            }
        }

        /// <summary>
        /// Combines the device's identifier and unique ID into a serial; GetUsbSerialNumberString
        /// below produces the same value rendered with ToString.
        /// </summary>
        public static UsbSerialNumber GetUsbSerialNumber(this NetworkDeviceViewModel device)
        {
            return new UsbSerialNumber(device.Identifier, device.UniqueID);
        }

        public static string GetUsbSerialNumberString(this NetworkDeviceViewModel device)
        {
            return new UsbSerialNumber(device.Identifier, device.UniqueID).ToString();
        }

        /// <summary>
        /// Compares two view models of one network device and returns the widest update needed. The
        /// checks run from most to least demanding and the first hit returns. For example, a pair
        /// that differs in both FieldChannelA and VirtualAddress yields
        /// UpdateCoordinatorAndExpander, never UpdateCoordinator.
        /// </summary>
        public static ConsistencyAction CheckConsistency(NetworkDeviceViewModel deviceA, NetworkDeviceViewModel deviceB)
        {
            Debug.Assert(deviceA != null);
            Debug.Assert(deviceB != null);

            // Any difference in identity, channels, diagnostics, PSU or tamper settings needs both
            // the coordinator and the expander rewritten.
            if (deviceA.UniqueID != deviceB.UniqueID ||
                !deviceA.UniqueIDString.Equals(deviceB.UniqueIDString) ||
                deviceA.CurrentFieldChannelA != deviceB.CurrentFieldChannelA ||
                deviceA.CurrentFieldChannelB != deviceB.CurrentFieldChannelB ||
                deviceA.CurrentNetworkChannelA != deviceB.CurrentNetworkChannelA ||
                deviceA.CurrentNetworkChannelB != deviceB.CurrentNetworkChannelB ||
                deviceA.DiagnosysSettings != deviceB.DiagnosysSettings ||
                deviceA.FieldChannelA != deviceB.FieldChannelA ||
                deviceA.FieldChannelB != deviceB.FieldChannelB ||
                deviceA.RawPSUConfiguration != deviceB.RawPSUConfiguration ||
                deviceA.RawTamperConfiguration != deviceB.RawTamperConfiguration)
            {
                return ConsistencyAction.UpdateCoordinatorAndExpander;
            }

            // Reached only when every field above matches; a change of address alone is handled by
            // the coordinator.
            if (deviceA.VirtualAddress != deviceB.VirtualAddress)
            {
                return ConsistencyAction.UpdateCoordinator;
            }

            // Type-specific settings are compared only when both objects match the same pattern.
            // If they are not both coordinators, the else branch tests whether both are expander
            // bases. A pair that fits neither pattern gets None once the shared fields above
            // match.
            if (deviceA is CoordinatorViewModel coordDeviceA && deviceB is CoordinatorViewModel coordDeviceB)
            {
                if (coordDeviceA.TonesPeriod != coordDeviceB.TonesPeriod)
                {
                    return ConsistencyAction.UpdateCoordinator;
                }

                // Subtype settings are checked only after TonesPeriod matches. The first pattern
                // that fits both objects wins, so a pair that matches the first test never reaches
                // the CompatibilityMode branch.
                if (deviceA is ConventionalExpanderViewModel vegaCoordDeviceA && deviceB is ConventionalExpanderViewModel vegaCoordDeviceB)
                {
                    if (vegaCoordDeviceA.DefaultTone != vegaCoordDeviceB.DefaultTone)
                    {
                        return ConsistencyAction.UpdateCoordinator;
                    }
                }
                else if (deviceA is VegaCoordinatorViewModel evmeriaCoordDeviceA && deviceB is VegaCoordinatorViewModel evmeriaCoordDeviceB)
                {
                    if (evmeriaCoordDeviceA.CompatibilityMode != evmeriaCoordDeviceB.CompatibilityMode)
                    {
                        return ConsistencyAction.UpdateCoordinator;
                    }
                }
            }
            else if (deviceA is ExpanderBaseViewModel expDeviceA && deviceB is ExpanderBaseViewModel expDeviceB)
            {
                if (expDeviceA.SupervisionPeriod != expDeviceB.SupervisionPeriod)
                {
                    return ConsistencyAction.UpdateCoordinatorAndExpander;
                }

                if (expDeviceA.LinkFaultTimeout != expDeviceB.LinkFaultTimeout)
                {
                    return ConsistencyAction.UpdateCoordinator;
                }
            }

            return ConsistencyAction.None;
        }

        /// <summary>
        /// Child-device counterpart that follows the same first-difference rule. Here the link
        /// fault timeout is the only field whose change needs both sides rewritten.
        /// </summary>
        public static ConsistencyAction CheckConsistency(ChildDeviceViewModel deviceA, ChildDeviceViewModel deviceB)
        {
            Debug.Assert(deviceA != null);
            Debug.Assert(deviceB != null);

            if (deviceA.LinkFaultTimeout != deviceB.LinkFaultTimeout)
            {
                return ConsistencyAction.UpdateCoordinatorAndExpander;
            }

            // RawSpecificParameters is compared element by element with SequenceEqual, so two
            // separate collections with the same contents count as equal. Only differing contents
            // trigger a coordinator update.
            if (deviceA.SupervisionPeriod != deviceB.SupervisionPeriod ||
                deviceA.RawLedConfiguration != deviceB.RawLedConfiguration ||
                deviceA.RawTamperConfiguration != deviceB.RawTamperConfiguration ||
                deviceA.RawAlarmConfiguration != deviceB.RawAlarmConfiguration ||
                deviceA.AutoShutdownPeriod != deviceB.AutoShutdownPeriod ||
                deviceA.UniqueID != deviceB.UniqueID ||
                !deviceA.RawSpecificParameters.SequenceEqual(deviceB.RawSpecificParameters))
            {
                return ConsistencyAction.UpdateCoordinator;
            }

            // The address is compared last, but a change here gives the same result as the group
            // above.
            if (deviceA.VirtualAddress != deviceB.VirtualAddress)
            {
                return ConsistencyAction.UpdateCoordinator;
            }
            
            return ConsistencyAction.None;
        }
    }
}
