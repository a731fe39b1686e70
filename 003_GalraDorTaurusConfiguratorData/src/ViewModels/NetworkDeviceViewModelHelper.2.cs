/*
 * Builds and updates the view models that stand for network devices in a system. CreateDevice
 * looks at a device model's operational subtype to pick a properties view model. It then wraps the
 * model in a coordinator or plain device view model. TryReplaceDevice changes a device between
 * paired subtypes, Vega translator and its Mark2 or Expander and ExpanderMark2, by building a new
 * model from the old one's index and details data, copying state across and carrying PSU settings
 * over. The remaining helpers build USB serial numbers from an identifier and unique ID, and
 * compare two properties view models to decide whether the coordinator, the expander or both need
 * updating.
 */
using GalraDor.TaurusConfigurator.Data.DataTypes;
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Data.Models;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes.NetworkDevices;
using GalraDor.TaurusConfigurator.Data.Models.NetworkDevices;
using GalraDor.TaurusConfigurator.Data.ViewModels.NetworkDevices;
using GalraDor.TaurusConfigurator.Data.ViewModels.DataTypes;
using System;
using System.Linq;
using System.Diagnostics;

namespace GalraDor.TaurusConfigurator.Data.ViewModels
{
    public static class NetworkDeviceViewModelHelper
    {
        /// <summary>
        /// Returns the identifier unchanged when its operational subtype is one of the listed known
        /// network device subtypes. Unknown or unlisted subtypes collapse to NetworkDevice_Unknown,
        /// so callers get a single fallback identifier instead of an unhandled subtype.
        /// </summary>
        public static DeviceIdentifier TryGetCustomizedIdentifier(DeviceIdentifier realIdentifier)
        {
            // Debug.Assert is checked only in debug builds, so a release build goes on to cast
            // whatever subtype byte the identifier holds.
            Debug.Assert(realIdentifier.GetDeviceType() == DeviceType.NetworkDevice);

            // The operational subtype, not the raw identifier, decides the case, so every switch
            // in this class works on the same normalized value.
            DeviceSubtype_NetworkDevice realNormalizedSubtype = (DeviceSubtype_NetworkDevice)realIdentifier.GetDeviceSubtype_Operational();

            switch (realNormalizedSubtype)
            {
                case DeviceSubtype_NetworkDevice.Expander:
                case DeviceSubtype_NetworkDevice.ExpanderMark2:
                case DeviceSubtype_NetworkDevice.ConventionalExpander:
                case DeviceSubtype_NetworkDevice.EvmeriaExpander:
                case DeviceSubtype_NetworkDevice.VegaTranslator:
                case DeviceSubtype_NetworkDevice.VegaTranslatorMark2:
                case DeviceSubtype_NetworkDevice.EvmeriaTranslator:
                case DeviceSubtype_NetworkDevice.EvmeriaTranslator_Lite:
                case DeviceSubtype_NetworkDevice.ZenneNo:
                case DeviceSubtype_NetworkDevice.BasicCoordinator:

                case DeviceSubtype_NetworkDevice.EvacuationHub_Vega:
                case DeviceSubtype_NetworkDevice.EvacuationHub_Evmeria:
                case DeviceSubtype_NetworkDevice.EvacuationExpander_Vega:
                case DeviceSubtype_NetworkDevice.EvacuationExpander_Evmeria:
                    return realIdentifier;

                case DeviceSubtype_NetworkDevice.Unknown:
                // Any subtype value missing from the list above, including values with no named
                // enum member, lands here with Unknown.
                default:
                    return DeviceIdentifier.NetworkDevice_Unknown;
            }
        }

        /// <summary>
        /// Casts the model to the concrete class its subtype implies, so a model whose class does
        /// not match its identifier's subtype throws InvalidCastException here. The properties and
        /// status view models are built before the device view model and attached afterwards.
        /// </summary>
        public static NetworkDeviceViewModel CreateDevice(SystemViewModel systemVM, NetworkDeviceModel device)
        {
            Debug.Assert(systemVM != null);
            Debug.Assert(device != null);

            NetworkDeviceViewModel deviceVM;
            // These stay null for Unknown and for any subtype with no case. In that case the
            // device view model keeps whatever Properties and Status its own constructor gave it.
            NetworkDevicePropertiesViewModel properties = null;
            NetworkDeviceStatusViewModel status = null;

            DeviceSubtype_NetworkDevice subtype = (DeviceSubtype_NetworkDevice)device.Identifier.GetDeviceSubtype_Operational();

            switch (subtype)
            {
                case DeviceSubtype_NetworkDevice.ConventionalExpander:
                    {
                        var expanderModel = (ConventionalExpanderModel)device;
                        properties = new ConventionalExpanderPropertiesViewModel(
                            expanderModel);
                    }
                    break;

                case DeviceSubtype_NetworkDevice.Expander:
                    {
                        var expanderModel = (ExpanderModel)device;
                        properties = new DefaultExpanderPropertiesViewModel(
                            expanderModel);
                    }
                    break;

                case DeviceSubtype_NetworkDevice.EvmeriaExpander:
                    {
                        var expanderModel = (EvmeriaExpanderModel)device;
                        properties = new DefaultExpanderPropertiesViewModel(
                            expanderModel);
                    }
                    break;

                case DeviceSubtype_NetworkDevice.VegaTranslator:
                    {
                        var translatorModel = (VegaTranslatorModel)device;
                        properties = new VegaTranslatorPropertiesViewModel(
                            translatorModel);
                    }
                    break;

                case DeviceSubtype_NetworkDevice.EvmeriaTranslator_Lite:
                    {
                        var translatorModel = (EvmeriaTranslatorLiteModel)device;
                        // Both Evmeria translator variants and ZenneNo share the BridgeMCU
                        // coordinator properties view model. They differ only in the concrete
                        // model cast.
                        properties = new BridgeMCUCoordinatorPropertiesViewModel(
                            translatorModel);
                    }
                    break;

                case DeviceSubtype_NetworkDevice.EvmeriaTranslator:
                    {
                        var translatorModel = (EvmeriaTranslatorModel)device;
                        properties = new BridgeMCUCoordinatorPropertiesViewModel(
                            translatorModel);
                    }
                    break;

                case DeviceSubtype_NetworkDevice.EvacuationHub_Vega:
                    {
                        var hubModel = (VegaEvacuationHubModel)device;
                        properties = new VegaEvacuationHubPropertiesViewModel(
                            hubModel);
                    }
                    break;

                case DeviceSubtype_NetworkDevice.EvacuationHub_Evmeria:
                    {
                        var hubModel = (EvmeriaEvacuationHubModel)device;
                        properties = new EvmeriaEvacuationHubPropertiesViewModel(
                            hubModel);
                    }
                    break;

                case DeviceSubtype_NetworkDevice.EvacuationExpander_Vega:
                    {
                        var expanderModel = (VegaEvacuationExpanderModel)device;
                        properties = new DefaultExpanderPropertiesViewModel(
                            expanderModel);
                    }
                    break;

                case DeviceSubtype_NetworkDevice.EvacuationExpander_Evmeria:
                    {
                        var expanderModel = (EvmeriaEvacuationExpanderModel)device;
                        properties = new DefaultExpanderPropertiesViewModel(
                            expanderModel);
                    }
                    break;

                case DeviceSubtype_NetworkDevice.ZenneNo:
                    {
                        var translatorModel = (ZenneNoModel)device;
                        properties = new BridgeMCUCoordinatorPropertiesViewModel(
                            translatorModel);
                    }
                    break;

                case DeviceSubtype_NetworkDevice.BasicCoordinator:
                    {
                        var coordinatorModel = (BasicCoordinatorModel)device;
                        properties = new CoordinatorPropertiesViewModel(
                            coordinatorModel);
                    }
                    break;

                case DeviceSubtype_NetworkDevice.VegaTranslatorMark2:
                    {
                        var translatorModel = (VegaTranslatorMark2Model)device;
                        properties = new VegaTranslatorMark2PropertiesViewModel(
                            translatorModel);
                        // VegaTranslatorMark2 is the only subtype here that also gets a status
                        // view model, the redundant one built from the same model.
                        status = new RedundantNetworkDeviceStatusViewModel(
                            translatorModel);
                    }
                    break;

                case DeviceSubtype_NetworkDevice.ExpanderMark2:
                    {
                        var expanderModel = (ExpanderMark2Model)device;
                        properties = new ExpanderMark2PropertiesViewModel(
                            expanderModel);
                    }
                    break;

                case DeviceSubtype_NetworkDevice.Unknown:
                    break;
            }

            // The coordinator-or-not choice is made from the identifier, separately from the
            // subtype switch. A coordinator identifier whose model is not a CoordinatorModel
            // throws on the cast.
            if (device.Identifier.IsCoordinator())
            {
                var coordinatorModel = (CoordinatorModel)(NetworkDeviceModel)device;
                deviceVM = new CoordinatorViewModel(systemVM, coordinatorModel);
            }
            else
            {
                deviceVM = new NetworkDeviceViewModel(systemVM, device);
            }

            // Only non-null view models overwrite the ones the device view model created for
            // itself.
            if (properties != null)
            {
                deviceVM.Properties = properties;
            }

            if (status != null)
            {
                deviceVM.Status = status;
            }

            return deviceVM;
        }

        /// <summary>
        /// Extension entry point for changing a device's subtype in place. Both identifiers must be
        /// network devices, otherwise ArgumentException is thrown carrying the parameter name as
        /// its message. The same identifier counts as success with no change. A target that is
        /// neither coordinator nor expander returns false. The optional properties, when given,
        /// supply the PSU settings to restore instead of migrating them.
        /// </summary>
        public static bool TryReplaceDevice(this NetworkDeviceViewModel device, DeviceIdentifier newIdentifier, NetworkDevicePropertiesViewModel properties = null)
        {
            if (!device.Identifier.IsNetworkDevice()) throw new ArgumentException(nameof(device));
            if (!newIdentifier.IsNetworkDevice()) throw new ArgumentException(nameof(newIdentifier));

            if (device.Identifier == newIdentifier) return true;

            // The coordinator test runs first, so an identifier that answered true to both tests
            // would take the coordinator path.
            if (newIdentifier.IsCoordinator()) return TryReplaceCoordinator(device, newIdentifier, properties);
            if (newIdentifier.IsExpander()) return TryReplaceExpander(device, newIdentifier, properties);

            return false;
        }

        /// <summary>
        /// Only the VegaTranslator and VegaTranslatorMark2 pair, in either direction, produces new
        /// properties. Any other coordinator pair returns false and leaves the device untouched,
        /// even when CreateInstance succeeded.
        /// </summary>
        private static bool TryReplaceCoordinator(NetworkDeviceViewModel device, DeviceIdentifier newIdentifier, NetworkDevicePropertiesViewModel properties = null)
        {
            Debug.Assert(device != null);
            Debug.Assert(newIdentifier.IsCoordinator());

            byte[] idxData = device.Model.GetIndexData();
            // Byte 1 of the index data is overwritten with the new operational subtype, so
            // CreateInstance builds a model of the target class from otherwise unchanged data.
            idxData[1] = newIdentifier.GetDeviceSubtype_Operational();
            byte[] detailsData = device.Model.GetDetailsData();

            bool is_replaced = false;

            // Coordinators are created at address 0, while expanders use their expander number.
            NetworkDeviceModel newModel = NetworkDeviceModelHelper.CreateInstance(0, idxData, detailsData);

            if (newModel != null)
            {
                NetworkDevicePropertiesViewModel newProperties = null;

                // Converting between types - create new instances of properties.

                if (device.Identifier == DeviceIdentifier.NetworkDevice_VegaTranslator &&
                    newIdentifier == DeviceIdentifier.NetworkDevice_VegaTranslatorMark2)
                {
                    var newMark2Model = (VegaTranslatorMark2Model)newModel;
                    newProperties = new VegaTranslatorMark2PropertiesViewModel(newMark2Model);
                }
                else if (device.Identifier == DeviceIdentifier.NetworkDevice_VegaTranslatorMark2 &&
                    newIdentifier == DeviceIdentifier.NetworkDevice_VegaTranslator)
                {
                    var newModel1 = (VegaTranslatorModel)newModel;
                    newProperties = new VegaTranslatorPropertiesViewModel(newModel1);
                }

                if (newProperties != null)
                {
                    // Identifier is assigned after CopyTo, so the new identifier is the value kept
                    // whatever the copy wrote. The same order is used for the properties two lines
                    // below.
                    device.Model.CopyTo(newModel);
                    newModel.Identifier = newIdentifier;

                    device.Properties.CopyTo(newProperties);
                    newProperties.Identifier = newIdentifier;

                    // Without caller-supplied properties, PSU settings are migrated from the old
                    // properties. Its return value is ignored, so if the pair does not match the
                    // four-to-two interfaces the values copied by CopyTo stay as they are. With
                    // supplied properties, their four PSU fields are written over the copied ones
                    // instead.
                    if (properties == null) TryMigratePSUSettings_4to2(device.Properties, newProperties);
                    else RestorePSUSettings(newProperties, properties);

                    // The model and properties are swapped together only after both are fully
                    // prepared, so a failed or unmatched conversion never reaches ReplaceModel.
                    device.ReplaceModel(newModel, newProperties);

                    is_replaced = true;
                }
            }

            return is_replaced;
        }

        /// <summary>
        /// Mirrors TryReplaceCoordinator for the Expander and ExpanderMark2 pair. The only
        /// difference is that the new model's address comes from the expander number.
        /// </summary>
        private static bool TryReplaceExpander(NetworkDeviceViewModel device, DeviceIdentifier newIdentifier, NetworkDevicePropertiesViewModel properties = null)
        {
            Debug.Assert(device != null);
            Debug.Assert(newIdentifier.IsExpander());

            // The address is zero-based while the expander number is one-based. For example,
            // expander number 3 gives address 2.
            ushort newAddress = (ushort)(device.ExpanderNumber.Value - 1);
            byte[] idxData = device.Model.GetIndexData();
            idxData[1] = newIdentifier.GetDeviceSubtype_Operational();
            byte[] detailsData = device.Model.GetDetailsData();

            bool is_replaced = false;

            NetworkDeviceModel newModel = NetworkDeviceModelHelper.CreateInstance(newAddress, idxData, detailsData);

            if (newModel != null)
            {
                NetworkDevicePropertiesViewModel newProperties = null;

                if (device.Identifier == DeviceIdentifier.NetworkDevice_Expander && newIdentifier == DeviceIdentifier.NetworkDevice_ExpanderMark2)
                {
                    var newModel1 = (ExpanderMark2Model)newModel;
                    newProperties = new ExpanderMark2PropertiesViewModel(newModel1);
                }
                else if (device.Identifier == DeviceIdentifier.NetworkDevice_ExpanderMark2 && newIdentifier == DeviceIdentifier.NetworkDevice_Expander)
                {
                    var newModel1 = (ExpanderModel)newModel;
                    newProperties = new DefaultExpanderPropertiesViewModel(newModel1);
                }

                if (newProperties != null)
                {
                    device.Model.CopyTo(newModel);
                    newModel.Identifier = newIdentifier;

                    device.Properties.CopyTo(newProperties);
                    newProperties.Identifier = newIdentifier;

                    if (properties == null) TryMigratePSUSettings_4to2(device.Properties, newProperties);
                    else RestorePSUSettings(newProperties, properties);

                    device.ReplaceModel(newModel, newProperties);
                    is_replaced = true;
                }
            }

            return is_replaced;
        }

        /// <summary>
        /// Acts only when the old properties expose the four PSU signals and the new ones expose
        /// two. It returns false and changes nothing otherwise.
        /// </summary>
        private static bool TryMigratePSUSettings_4to2(NetworkDevicePropertiesViewModel oldProperties, NetworkDevicePropertiesViewModel newProperties)
        {
            bool psu_migrated = false;

            if (oldProperties is IPSU4PropertiesViewModel old4 && newProperties is IPSU2PropertiesViewModel new2)
            {
                // Any non-default mains value becomes Open and the default becomes Disabled, so
                // the original signal mode itself is not carried over.
                new2.PSUMainsFault = old4.PSUMainsFault != default ? PSUSignalMode.Open : PSUSignalMode.Disabled;

                // The three battery-related old signals fold into one. For example, with only
                // PSUBatteryChargerFault set and the other two at default, the new PSUBatteryFault
                // becomes Open. With all three at default it becomes Disabled.
                new2.PSUBatteryFault =
                    (old4.PSUBatteryFault != default ||
                     old4.PSUBatteryChargerFault != default ||
                     old4.PSUBatteryHighImpedance != default) ?
                    PSUSignalMode.Open : PSUSignalMode.Disabled;

                psu_migrated = true;
            }

            return psu_migrated;
        }

        /// <summary>
        /// The argument order is new first, then old. The callers pass the caller-supplied
        /// properties as oldProperties, and the four PSU fields are copied verbatim onto the new
        /// properties.
        /// </summary>
        private static void RestorePSUSettings(NetworkDevicePropertiesViewModel newProperties, NetworkDevicePropertiesViewModel oldProperties)
        {
            newProperties.PSUMainsFault = oldProperties.PSUMainsFault;

            newProperties.PSUBatteryFault = oldProperties.PSUBatteryFault;
            newProperties.PSUBatteryChargerFault = oldProperties.PSUBatteryChargerFault;
            newProperties.PSUBatteryHighImpedance = oldProperties.PSUBatteryHighImpedance;
        }

        /// <summary>
        /// The serial number pairs the device's identifier with its own UniqueID.
        /// </summary>
        public static UsbSerialNumber GetUsbSerialNumber(this NetworkDeviceViewModel device)
            => new(device.Identifier, device.UniqueID);

        /// <summary>
        /// Uses the OtherUniqueID from the properties, with this device's identifier, so the result
        /// is the serial number of the partner unit rather than this one.
        /// </summary>
        public static UsbSerialNumber GetOtherUsbSerialNumber(this NetworkDeviceViewModel device)
            => new(device.Identifier, device.Properties.OtherUniqueID);

        public static string GetUsbSerialNumberString(this NetworkDeviceViewModel device)
            => new UsbSerialNumber(device.Identifier, device.UniqueID).ToString();

        public static string GetOtherUsbSerialNumberString(this NetworkDeviceViewModel device)
            => new UsbSerialNumber(device.Identifier, device.Properties.OtherUniqueID).ToString();

        /// <summary>
        /// Keeps this device's UniqueID but substitutes another identifier. It gives the serial
        /// number the same unit would have under a different device type.
        /// </summary>
        public static string GetOtherIdentifierUsbSerialNumberString(this NetworkDeviceViewModel device, DeviceIdentifier otherIdentifier)
            => new UsbSerialNumber(otherIdentifier, device.UniqueID).ToString();

        /// <summary>
        /// Returns the first mismatch found, in a fixed order, so an earlier check decides the
        /// result even when later fields also differ. For example, if VirtualAddress and
        /// SupervisionPeriod both differ between two expander properties, the result is
        /// UpdateCoordinator, because VirtualAddress is checked first.
        /// </summary>
        public static ConsistencyAction CheckConsistency(NetworkDevicePropertiesViewModel deviceA, NetworkDevicePropertiesViewModel deviceB)
        {
            Debug.Assert(deviceA != null);
            Debug.Assert(deviceB != null);

            // Any difference among identity, current and configured channels and raw PSU
            // configuration, or a differing tamper configuration, needs both sides updated. The
            // unique ID must match both as a value and as a string.
            if (!((deviceA.UniqueID == deviceB.UniqueID && deviceA.UniqueIDString.Equals(deviceB.UniqueIDString)) &&
                deviceA.CurrentFieldChannelA == deviceB.CurrentFieldChannelA &&
                deviceA.CurrentFieldChannelB == deviceB.CurrentFieldChannelB &&
                deviceA.CurrentNetworkChannelA == deviceB.CurrentNetworkChannelA &&
                deviceA.CurrentNetworkChannelB == deviceB.CurrentNetworkChannelB &&

                deviceA.FieldChannelA == deviceB.FieldChannelA &&
                deviceA.FieldChannelB == deviceB.FieldChannelB &&
                
                deviceA.RawPSUConfiguration == deviceB.RawPSUConfiguration) ||
                deviceA.RawTamperConfiguration != deviceB.RawTamperConfiguration)
            {
                return ConsistencyAction.UpdateCoordinatorAndExpander;
            }
            // A differing virtual address needs only the coordinator updated.
            if (deviceA.VirtualAddress != deviceB.VirtualAddress)
            {
                return ConsistencyAction.UpdateCoordinator;
            }
            // Redundancy fields are compared only when both sides support redundancy. If either
            // does not, differing redundancy settings are ignored.
            if (deviceA.IsRedundancySupported && deviceB.IsRedundancySupported)
            {
                if (deviceA.IsRedundancyEnabled != deviceB.IsRedundancyEnabled ||
                    deviceA.OtherUniqueID != deviceB.OtherUniqueID)
                {
                    return ConsistencyAction.UpdateCoordinatorAndExpander;
                }
                if (deviceA.OtherVirtualAddress != deviceB.OtherVirtualAddress)
                {
                    return ConsistencyAction.UpdateCoordinator;
                }
            }
            // Coordinator-specific fields are compared only when both objects are coordinator
            // properties, and expander-specific ones only when both are expander properties. Mixed
            // pairs fall through to None once the shared checks pass.
            if (deviceA is CoordinatorPropertiesViewModel cA && deviceB is CoordinatorPropertiesViewModel cB)
            {
                if (cA.TonesPeriod != cB.TonesPeriod)
                {
                    return ConsistencyAction.UpdateCoordinator;
                }

                // DefaultTone is compared only when both objects are also
                // ConventionalExpanderPropertiesViewModel, and CompatibilityMode only when both
                // are Vega coordinator properties.
                if (deviceA is ConventionalExpanderPropertiesViewModel eA && deviceB is ConventionalExpanderPropertiesViewModel eB)
                {
                    if (eA.DefaultTone != eB.DefaultTone)
                    {
                        return ConsistencyAction.UpdateCoordinator;
                    }
                }
                else if (deviceA is VegaCoordinatorPropertiesViewModel fA && deviceB is VegaCoordinatorPropertiesViewModel fB)
                {
                    if (fA.CompatibilityMode != fB.CompatibilityMode)
                    {
                        return ConsistencyAction.UpdateCoordinator;
                    }
                }
            }
            else if (deviceA is ExpanderPropertiesViewModel gA && deviceB is ExpanderPropertiesViewModel gB)
            {
                // A differing supervision period needs both sides updated, while a differing link
                // fault timeout needs only the coordinator.
                if (gA.SupervisionPeriod != gB.SupervisionPeriod)
                {
                    return ConsistencyAction.UpdateCoordinatorAndExpander;
                }
                if (gA.LinkFaultTimeout != gB.LinkFaultTimeout)
                {
                    return ConsistencyAction.UpdateCoordinator;

                }
            }
            // Reached only when every applicable comparison matched.
            return ConsistencyAction.None;
        }

        /// <summary>
        /// Child devices follow the same first-mismatch-wins order. Only the link fault timeout
        /// forces an update of both sides. Every later difference updates the coordinator alone.
        /// </summary>
        public static ConsistencyAction CheckConsistency(ChildDevicePropertiesViewModel deviceA, ChildDevicePropertiesViewModel deviceB)
        {
            Debug.Assert(deviceA != null);
            Debug.Assert(deviceB != null);
            
            if (deviceA.LinkFaultTimeout != deviceB.LinkFaultTimeout)
            {
                return ConsistencyAction.UpdateCoordinatorAndExpander;
            }

            // RawSpecificParameters is compared element by element with SequenceEqual, so two
            // arrays with the same bytes count as equal even if they are different instances.
            if (
                (deviceA.SupervisionPeriod != deviceB.SupervisionPeriod) ||
                (deviceA.RawLedConfiguration != deviceB.RawLedConfiguration) ||
                (deviceA.RawTamperConfiguration != deviceB.RawTamperConfiguration) ||
                (deviceA.RawAlarmConfiguration != deviceB.RawAlarmConfiguration) ||
                (deviceA.AutoShutdownPeriod != deviceB.AutoShutdownPeriod) ||
                (deviceA.UniqueID != deviceB.UniqueID) ||
                !deviceA.RawSpecificParameters.SequenceEqual(deviceB.RawSpecificParameters)
                )
            {
                return ConsistencyAction.UpdateCoordinator;
            }
            // Gives the same result as the block above; a differing VirtualAddress alone still
            // needs only the coordinator updated.
            if (deviceA.VirtualAddress != deviceB.VirtualAddress)
            {
                return ConsistencyAction.UpdateCoordinator;
            }
            return ConsistencyAction.None;
        }
    }
}
