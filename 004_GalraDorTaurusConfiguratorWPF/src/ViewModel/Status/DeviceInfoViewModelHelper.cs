/*
 * Chooses which info view model to build for a device, using only the type and subtype that
 * DeviceIdentifierHelper decodes from the device's Identifier. The public GetSpecificInfoViewModel
 * reads the type, casts the device to the view model class that type's handler expects, and passes
 * it to one private per-type method. Each per-type method decodes the operational subtype and
 * switches on it. It builds a specialised view model for the subtypes it lists, and otherwise
 * ChildDeviceInfoViewModel, or NetworkDeviceInfoViewModel for network devices. The class holds no
 * state, so calls need no order, and each non-null result is a newly constructed object; system
 * devices and unlisted types yield null.
 */
namespace GalraDor.TaurusConfigurator.WPF.ViewModel.Status {

    using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
    using GalraDor.TaurusConfigurator.Data.ViewModels;
    using GalraDor.TaurusConfigurator.WPF.ViewModel.Status.ChildDevices;

    /// <summary>
    /// Only GetSpecificInfoViewModel is public; every private handler is reached through it after
    /// the device type has already been decoded and the device cast.
    /// </summary>
    internal static class DeviceInfoViewModelHelper {

        /// <summary>
        /// Handles non-synchronized audio-visual devices. The switch holds only a default, so every
        /// subtype, listed in the enum or not, ends at the generic ChildDeviceInfoViewModel; the
        /// decoded subtype does not change the result.
        /// </summary>
        private static DeviceInfoViewModel _GetVM_AudioVisual_NonSynchronized(ChildDeviceViewModel device) {

            DeviceSubtype_AudioVisual_NonSynchronized subtype = (DeviceSubtype_AudioVisual_NonSynchronized)DeviceIdentifierHelper.GetDeviceSubtype_Operational(device.Identifier);
            switch (subtype) {
                default:
                break;
            }

            return new ChildDeviceInfoViewModel(device);
        }

        private static DeviceInfoViewModel _GetVM_AudioVisual_Synchronized(ChildDeviceViewModel device) {
            // Every case group here returns ChildDeviceInfoViewModel, as does the final return, so
            // for example a Beacon, a BaseSounder and a subtype with no case all get the same
            // generic view. To give one subtype its own view, change the return in its case group
            // only.
            DeviceSubtype_AudioVisual_Synchronized subtype = (DeviceSubtype_AudioVisual_Synchronized)DeviceIdentifierHelper.GetDeviceSubtype_Operational(device.Identifier);
            switch (subtype) {
                case DeviceSubtype_AudioVisual_Synchronized.WallSounderModule_Sounder:
                return new ChildDeviceInfoViewModel(device);
                case DeviceSubtype_AudioVisual_Synchronized.WallSounderModule_SounderBeacon:
                case DeviceSubtype_AudioVisual_Synchronized.Beacon:
                return new ChildDeviceInfoViewModel(device);
                case DeviceSubtype_AudioVisual_Synchronized.BaseSounder:
                return new ChildDeviceInfoViewModel(device);
                case DeviceSubtype_AudioVisual_Synchronized.BaseSounderBeacon_Red:
                case DeviceSubtype_AudioVisual_Synchronized.BaseSounderBeacon_White:
                case DeviceSubtype_AudioVisual_Synchronized.WallSounderModule_Link:
                return new ChildDeviceInfoViewModel(device);

                default:
                break;
            }

            // Reached by audio-visual subtypes that no case above names.
            return new ChildDeviceInfoViewModel(device);
        }

        private static DeviceInfoViewModel _GetVM_CallPoint(ChildDeviceViewModel device) {

            // The value from GetDeviceSubtype_Operational is reinterpreted as this handler's
            // subtype enum. Each handler casts the same call to a different enum, so the meaning
            // of the number depends on the device type that the caller used to choose the handler.
            DeviceSubtype_CallPoint subtype = (DeviceSubtype_CallPoint)DeviceIdentifierHelper.GetDeviceSubtype_Operational(device.Identifier);
            switch (subtype) {
                case DeviceSubtype_CallPoint.Default:
                case DeviceSubtype_CallPoint.Weatherproof:
                // Default and Weatherproof both build CallPointInfoViewModel; any other call point
                // subtype falls through to the generic view below.
                return new CallPointInfoViewModel(device);

                default:
                break;
            }


            return new ChildDeviceInfoViewModel(device);
        }

        /// <summary>
        /// Devices whose type is DoorHolder get the generic view for every subtype, whatever the
        /// decoded value is.
        /// </summary>
        private static DeviceInfoViewModel _GetVM_DoorHolder(ChildDeviceViewModel device) {
            DeviceSubtype_DoorHolder subtype = (DeviceSubtype_DoorHolder)DeviceIdentifierHelper.GetDeviceSubtype_Operational(device.Identifier);
            switch (subtype) {

                default:
                break;
            }

            return new ChildDeviceInfoViewModel(device);
        }

        /// <summary>
        /// Seven detector subtypes are listed, all sent to FireDetectorInfoViewModel. A detector
        /// subtype outside this list gets the generic view until it is added to these cases.
        /// </summary>
        private static DeviceInfoViewModel _GetVM_FireDetector(ChildDeviceViewModel device) {
            DeviceSubtype_FireDetector subtype = (DeviceSubtype_FireDetector)DeviceIdentifierHelper.GetDeviceSubtype_Operational(device.Identifier);
            switch (subtype) {
                case DeviceSubtype_FireDetector.Thermal_Link:
                case DeviceSubtype_FireDetector.MultiCriteria:
                case DeviceSubtype_FireDetector.Optical:
                case DeviceSubtype_FireDetector.MultiCriteriaWithCO:
                case DeviceSubtype_FireDetector.Thermal_RoR:
                case DeviceSubtype_FireDetector.Thermal_Static:
                case DeviceSubtype_FireDetector.Thermal_HT:
                return new FireDetectorInfoViewModel(device);

                default:
                break;
            }


            // Reached by detector subtypes not among the seven cases above.
            return new ChildDeviceInfoViewModel(device);
        }

        /// <summary>
        /// Combined detector and audio-visual devices get the generic view for every subtype, not
        /// FireDetectorInfoViewModel, because their device type routes them here rather than to
        /// _GetVM_FireDetector.
        /// </summary>
        private static DeviceInfoViewModel _GetVM_FireDetector_AudioVisual(ChildDeviceViewModel device) {
            DeviceSubtype_FireDetector_AudioVisual subtype = (DeviceSubtype_FireDetector_AudioVisual)DeviceIdentifierHelper.GetDeviceSubtype_Operational(device.Identifier);
            switch (subtype) {

                default:
                break;
            }

            return new ChildDeviceInfoViewModel(device);
        }

        /// <summary>
        /// Default gets the input module view, while KeySwitch and HushButton share the broader
        /// module view. Every
        /// other subtype falls back to the generic view.
        /// </summary>
        private static DeviceInfoViewModel _GetVM_InputModule(ChildDeviceViewModel device) {
            DeviceSubtype_InputModule subtype = (DeviceSubtype_InputModule)DeviceIdentifierHelper.GetDeviceSubtype_Operational(device.Identifier);
            switch (subtype) {
                case DeviceSubtype_InputModule.Default:
                return new InputModuleInfoViewModel(device);

                case DeviceSubtype_InputModule.KeySwitch:
                case DeviceSubtype_InputModule.HushButton:
                return new ModuleInfoViewModel(device);

                default:
                break;
            }

            return new ChildDeviceInfoViewModel(device);
        }

        /// <summary>
        /// Input-output modules get the generic view for every subtype.
        /// </summary>
        private static DeviceInfoViewModel _GetVM_InputOutputModule(ChildDeviceViewModel device) {
            DeviceSubtype_InputOutputModule subtype = (DeviceSubtype_InputOutputModule)DeviceIdentifierHelper.GetDeviceSubtype_Operational(device.Identifier);
            switch (subtype) {
                default:
                break;
            }

            return new ChildDeviceInfoViewModel(device);
        }

        /// <summary>
        /// Unlike the child-device handlers, the fallback here is NetworkDeviceInfoViewModel. Every
        /// network subtype therefore gets a network view: the fourteen listed ones explicitly and
        /// any unlisted one through the final return.
        /// </summary>
        private static DeviceInfoViewModel _GetVM_NetworkDevice(NetworkDeviceViewModel device) {
            DeviceSubtype_NetworkDevice subtype = (DeviceSubtype_NetworkDevice)DeviceIdentifierHelper.GetDeviceSubtype_Operational(device.Identifier);
            switch (subtype) {
                case DeviceSubtype_NetworkDevice.ConventionalExpander:
                case DeviceSubtype_NetworkDevice.Expander:
                case DeviceSubtype_NetworkDevice.VegaTranslator:
                case DeviceSubtype_NetworkDevice.EvmeriaTranslator_Lite:
                case DeviceSubtype_NetworkDevice.EvmeriaTranslator:
                case DeviceSubtype_NetworkDevice.EvacuationHub_Vega:
                case DeviceSubtype_NetworkDevice.EvacuationHub_Evmeria:
                case DeviceSubtype_NetworkDevice.EvmeriaExpander:
                case DeviceSubtype_NetworkDevice.EvacuationExpander_Vega:
                case DeviceSubtype_NetworkDevice.EvacuationExpander_Evmeria:
                case DeviceSubtype_NetworkDevice.ZenneNo:
                case DeviceSubtype_NetworkDevice.BasicCoordinator:
                case DeviceSubtype_NetworkDevice.ExpanderMark2:
                case DeviceSubtype_NetworkDevice.Unknown:
                // Unknown sits with the named subtypes, so an unrecognised network device still
                // gets the network view rather than a generic child view.
                return new NetworkDeviceInfoViewModel(device);

                // VegaTranslatorMark2 is the only subtype that gets the redundant panel view. Add any
                // other redundant panel subtype to this case, or it will fall into the plain
                // network view.
                case DeviceSubtype_NetworkDevice.VegaTranslatorMark2:
                return new RedundantNetworkDeviceInfoViewModel(device);

                default:
                break;
            }

            // Reached by subtypes outside both case groups; the result matches the first group.
            return new NetworkDeviceInfoViewModel(device);
        }

        /// <summary>
        /// Output modules can resolve to three different views. Out24V and Out220V get the output
        /// module view, DoorHolder gets the door holder view, and RemoteIndicator and unlisted subtypes get the
        /// generic view.
        /// </summary>
        private static DeviceInfoViewModel _GetVM_OutputModule(ChildDeviceViewModel device) {
            DeviceSubtype_OutputModule subtype = (DeviceSubtype_OutputModule)DeviceIdentifierHelper.GetDeviceSubtype_Operational(device.Identifier);
            switch (subtype) {
                case DeviceSubtype_OutputModule.Out24V:
                case DeviceSubtype_OutputModule.Out220V:
                return new OutputModuleInfoViewModel(device);

                case DeviceSubtype_OutputModule.RemoteIndicator:
                return new ChildDeviceInfoViewModel(device);

                // This is the only path in the class that builds DoorHolderInfoViewModel. A device
                // is shown with that view only when its type is OutputModule and its subtype is
                // DoorHolder.
                case DeviceSubtype_OutputModule.DoorHolder:
                return new DoorHolderInfoViewModel(device);

                default:
                break;
            }

            return new ChildDeviceInfoViewModel(device);
        }

        private static DeviceInfoViewModel _GetVM_AncillaryInputDevice(ChildDeviceViewModel device) {
            DeviceSubtype_AncillaryInputDevice subtype = (DeviceSubtype_AncillaryInputDevice)DeviceIdentifierHelper.GetDeviceSubtype_Operational(device.Identifier);
            switch (subtype) {
                // The water leakage detector gets the generic view, like every other ancillary
                // input subtype.
                case DeviceSubtype_AncillaryInputDevice.WaterLeakageDetector:
                return new ChildDeviceInfoViewModel(device);

                default:
                break;
            }

            return new ChildDeviceInfoViewModel(device);
        }

        /// <summary>
        /// Unknown is the only named subtype, and it gets the same generic view as every other
        /// subtype.
        /// </summary>
        private static DeviceInfoViewModel _GetVM_AncillaryInputOutputDevice(ChildDeviceViewModel device) {
            DeviceSubtype_AncillaryInputOutputDevice subtype = (DeviceSubtype_AncillaryInputOutputDevice)DeviceIdentifierHelper.GetDeviceSubtype_Operational(device.Identifier);
            switch (subtype) {
                case DeviceSubtype_AncillaryInputOutputDevice.Unknown:
                return new ChildDeviceInfoViewModel(device);

                default:
                break;
            }

            return new ChildDeviceInfoViewModel(device);
        }

        /// <summary>
        /// Every ancillary output subtype gets the generic view.
        /// </summary>
        private static DeviceInfoViewModel _GetVM_AncillaryOutputDevice(ChildDeviceViewModel device) {
            DeviceSubtype_AncillaryOutputDevice subtype = (DeviceSubtype_AncillaryOutputDevice)DeviceIdentifierHelper.GetDeviceSubtype_Operational(device.Identifier);
            switch (subtype) {
                default:
                break;
            }

            return new ChildDeviceInfoViewModel(device);
        }

        /// <summary>
        /// Dispatch here uses the subtype's group rather than the subtype itself. A new subtype
        /// gets the evacuation light view as soon as DeviceSubtypeHelper maps it to Dimmable or
        /// NotDimmable.
        /// Subtypes in any other group get the generic view.
        /// </summary>
        private static DeviceInfoViewModel _GetVM_SmartEvacuationLight_Synchronized(ChildDeviceViewModel device) {
            DeviceSubtype_SmartEvacuationLight_Synchronized subtype = (DeviceSubtype_SmartEvacuationLight_Synchronized)DeviceIdentifierHelper.GetDeviceSubtype_Operational(device.Identifier);
            // The subtype is used only as the key for this group lookup; the switch below reads
            // the group alone.
            DeviceSubtype_SmartEvacuationLight_Group group = DeviceSubtypeHelper.GetSmartEvacuationLightSubtypeGroup(subtype);
            switch (group) {
                case DeviceSubtype_SmartEvacuationLight_Group.Dimmable:
                case DeviceSubtype_SmartEvacuationLight_Group.NotDimmable:
                return new SmartEvacuationLightInfoViewModel(device);

                default:
                break;
            }

            // Reached when the group is neither Dimmable nor NotDimmable.
            return new ChildDeviceInfoViewModel(device);
        }

        /// <summary>
        /// Takes the base DeviceViewModel, so no cast is needed, and returns null for every
        /// subtype. A system device therefore never gets an info view model from this helper.
        /// </summary>
        private static DeviceInfoViewModel _GetVM_SystemDevice(DeviceViewModel device) {
            DeviceSubtype_SystemDevice subtype = (DeviceSubtype_SystemDevice)DeviceIdentifierHelper.GetDeviceSubtype_Operational(device.Identifier);
            switch (subtype) {
                default:
                break;
            }

            return null;
        }

        /// <summary>
        /// Entry point. device must not be null, since its Identifier is read at once. The type
        /// decoded from the identifier both selects the handler and fixes the cast: every branch
        /// except SystemDevice casts device explicitly. Callers must handle a null result, which
        /// comes from SystemDevice and from any type without a case.
        /// </summary>
        public static DeviceInfoViewModel GetSpecificInfoViewModel(DeviceViewModel device) {

            DeviceType type = DeviceIdentifierHelper.GetDeviceType(device.Identifier);
            switch (type) {
                case DeviceType.AudioVisualNonSynchronized:
                // An explicit cast throws InvalidCastException instead of returning null, so a
                // device of this type that is not a ChildDeviceViewModel fails here before
                // reaching the handler. The same holds for each child branch below.
                ChildDeviceViewModel deviceViewModel_AudioVisual_NonSynchronized = (ChildDeviceViewModel)device;
                return _GetVM_AudioVisual_NonSynchronized(deviceViewModel_AudioVisual_NonSynchronized);

                case DeviceType.AudioVisualSynchronized:
                ChildDeviceViewModel deviceViewModel_AudioVisual_Synchronized = (ChildDeviceViewModel)device;
                return _GetVM_AudioVisual_Synchronized(deviceViewModel_AudioVisual_Synchronized);

                case DeviceType.CallPoint:
                ChildDeviceViewModel deviceViewModel_CallPoint = (ChildDeviceViewModel)device;
                return _GetVM_CallPoint(deviceViewModel_CallPoint);

                case DeviceType.DoorHolder:
                ChildDeviceViewModel deviceViewModel_DoorHolder = (ChildDeviceViewModel)device;
                return _GetVM_DoorHolder(deviceViewModel_DoorHolder);

                case DeviceType.FireDetector:
                ChildDeviceViewModel deviceViewModel_FireDetector = (ChildDeviceViewModel)device;
                return _GetVM_FireDetector(deviceViewModel_FireDetector);

                case DeviceType.FireDetectorAudioVisual:
                ChildDeviceViewModel deviceViewModel_FireDetector_AudioVisual = (ChildDeviceViewModel)device;
                return _GetVM_FireDetector_AudioVisual(deviceViewModel_FireDetector_AudioVisual);

                case DeviceType.InputModule:
                ChildDeviceViewModel deviceViewModel_InputModule = (ChildDeviceViewModel)device;
                return _GetVM_InputModule(deviceViewModel_InputModule);

                case DeviceType.InputOutputModule:
                ChildDeviceViewModel deviceViewModel_InputOutputModule = (ChildDeviceViewModel)device;
                return _GetVM_InputOutputModule(deviceViewModel_InputOutputModule);

                case DeviceType.NetworkDevice:
                // This is the one branch whose cast target is NetworkDeviceViewModel rather than
                // ChildDeviceViewModel, matching the parameter of _GetVM_NetworkDevice.
                NetworkDeviceViewModel deviceViewModel_NetworkDevice = (NetworkDeviceViewModel)device;
                return _GetVM_NetworkDevice(deviceViewModel_NetworkDevice);

                case DeviceType.OutputModule:
                ChildDeviceViewModel deviceViewModel_OutputModule = (ChildDeviceViewModel)device;
                return _GetVM_OutputModule(deviceViewModel_OutputModule);

                case DeviceType.AncillaryInputDevice:
                ChildDeviceViewModel deviceViewModel_AncillaryInputDevice = (ChildDeviceViewModel)device;
                return _GetVM_AncillaryInputDevice(deviceViewModel_AncillaryInputDevice);

                case DeviceType.AncillaryInputOutputDevice:
                ChildDeviceViewModel deviceViewModel_AncillaryInputOutputDevice = (ChildDeviceViewModel)device;
                return _GetVM_AncillaryInputOutputDevice(deviceViewModel_AncillaryInputOutputDevice);

                case DeviceType.AncillaryOutputDevice:
                ChildDeviceViewModel deviceViewModel_AncillaryOutputDevice = (ChildDeviceViewModel)device;
                return _GetVM_AncillaryOutputDevice(deviceViewModel_AncillaryOutputDevice);

                case DeviceType.SmartEvacuationLight:
                // The device type is SmartEvacuationLight, but the handler reads the subtype as
                // the synchronized enum and dispatches on its group.
                ChildDeviceViewModel deviceViewModel_SmartEvacuationLight_Synchronized = (ChildDeviceViewModel)device;
                return _GetVM_SmartEvacuationLight_Synchronized(deviceViewModel_SmartEvacuationLight_Synchronized);

                case DeviceType.SystemDevice:
                // No cast is made, because _GetVM_SystemDevice accepts the base type; the value
                // returned is null.
                return _GetVM_SystemDevice(device);

                default:
                break;
            }


            // Reached by a DeviceType with no case above. Returning null rather than a generic
            // view leaves it to the caller to handle the missing view.
            return null;
        }
    }

}
