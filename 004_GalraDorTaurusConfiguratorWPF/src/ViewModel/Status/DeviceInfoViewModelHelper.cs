namespace GalraDor.TaurusConfigurator.WPF.ViewModel.Status {

    using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
    using GalraDor.TaurusConfigurator.Data.ViewModels;
    using GalraDor.TaurusConfigurator.WPF.ViewModel.Status.ChildDevices;

    /// <summary>
    /// This helper has no state. Every call builds a new view model around the device passed in,
    /// and nothing is cached between calls.
    /// </summary>
    internal static class DeviceInfoViewModelHelper {

        /// <summary>
        /// This is the pattern for helpers whose switch has only a default. The subtype is still
        /// read, but every subtype gets the generic child view.
        /// </summary>
        private static DeviceInfoViewModel _GetVM_AudioVisual_NonSynchronized(ChildDeviceViewModel device) {

            DeviceSubtype_AudioVisual_NonSynchronized subtype = DeviceIdentifierHelper.GetDeviceSubtype_Operational(device.Identifier);
            switch (subtype) {
                default:
                break;
            }

            return new ChildDeviceInfoViewModel(device);
        }

        /// <summary>
        /// Every branch, including the default, returns the generic child view. The cases keep the
        /// known subtypes listed so a specific view can be given to one of them later without
        /// rewriting the dispatch.
        /// </summary>
        private static DeviceInfoViewModel _GetVM_AudioVisual_Synchronized(ChildDeviceViewModel device) {
            DeviceSubtype_AudioVisual_Synchronized subtype = DeviceIdentifierHelper.GetDeviceSubtype_Operational(device.Identifier);
            switch (subtype) {
                case DeviceSubtype_AudioVisual_Synchronized.BC_AV_DB:
                return new ChildDeviceInfoViewModel(device);
                case DeviceSubtype_AudioVisual_Synchronized.BC_AVBG_DB:
                case DeviceSubtype_AudioVisual_Synchronized.BC_AVSC_DB:
                return new ChildDeviceInfoViewModel(device);
                case DeviceSubtype_AudioVisual_Synchronized.BC_AV_CS:
                return new ChildDeviceInfoViewModel(device);
                case DeviceSubtype_AudioVisual_Synchronized.BC_AVBG_CS:
                case DeviceSubtype_AudioVisual_Synchronized.BC_AVSB_CS:
                case DeviceSubtype_AudioVisual_Synchronized.BC_AVSBP_CS:
                return new ChildDeviceInfoViewModel(device);

                default:
                break;
            }

            return new ChildDeviceInfoViewModel(device);
        }

        /// <summary>
        /// Only the external and internal call points get the call point view.
        /// </summary>
        private static DeviceInfoViewModel _GetVM_CallPoint(ChildDeviceViewModel device) {

            DeviceSubtype_CallPoint subtype = DeviceIdentifierHelper.GetDeviceSubtype_Operational(device.Identifier);
            switch (subtype) {
                case DeviceSubtype_CallPoint.CP_EXT:
                case DeviceSubtype_CallPoint.CP_INT:
                return new CallPointInfoViewModel(device);

                default:
                break;
            }


            return new ChildDeviceInfoViewModel(device);
        }

        private static DeviceInfoViewModel _GetVM_DoorHolder(ChildDeviceViewModel device) {
            DeviceSubtype_DoorHolder subtype = DeviceIdentifierHelper.GetDeviceSubtype_Operational(device.Identifier);
            switch (subtype) {

                default:
                break;
            }

            return new ChildDeviceInfoViewModel(device);
        }

        /// <summary>
        /// Only the listed detector subtypes get the detector view, and any other detector subtype
        /// shows the generic view. A new detector subtype must be added here to get detector
        /// details.
        /// </summary>
        private static DeviceInfoViewModel _GetVM_FireDetector(ChildDeviceViewModel device) {
            DeviceSubtype_FireDetector subtype = DeviceIdentifierHelper.GetDeviceSubtype_Operational(device.Identifier);
            switch (subtype) {
                case DeviceSubtype_FireDetector.Heat:
                case DeviceSubtype_FireDetector.Multi:
                case DeviceSubtype_FireDetector.Optical:
                case DeviceSubtype_FireDetector.OpticalBeam:
                case DeviceSubtype_FireDetector.VIEW:
                case DeviceSubtype_FireDetector.VIEWTEMP:
                return new FireDetectorInfoViewModel(device);

                default:
                break;
            }


            return new ChildDeviceInfoViewModel(device);
        }

        private static DeviceInfoViewModel _GetVM_FireDetector_AudioVisual(ChildDeviceViewModel device) {
            DeviceSubtype_FireDetector_AudioVisual subtype = DeviceIdentifierHelper.GetDeviceSubtype_Operational(device.Identifier);
            switch (subtype) {

                default:
                break;
            }

            return new ChildDeviceInfoViewModel(device);
        }

        /// <summary>
        /// IOX2 gets the input module view, while CCI and DM share the broader module view. Every
        /// other subtype falls back to the generic view.
        /// </summary>
        private static DeviceInfoViewModel _GetVM_InputModule(ChildDeviceViewModel device) {
            DeviceSubtype_InputModule subtype = DeviceIdentifierHelper.GetDeviceSubtype_Operational(device.Identifier);
            switch (subtype) {
                case DeviceSubtype_InputModule.IOX2:
                return new InputModuleInfoViewModel(device);

                case DeviceSubtype_InputModule.CCI:
                case DeviceSubtype_InputModule.DM:
                return new ModuleInfoViewModel(device);

                default:
                break;
            }

            return new ChildDeviceInfoViewModel(device);
        }

        private static DeviceInfoViewModel _GetVM_InputOutputModule(ChildDeviceViewModel device) {
            DeviceSubtype_InputOutputModule subtype = DeviceIdentifierHelper.GetDeviceSubtype_Operational(device.Identifier);
            switch (subtype) {
                default:
                break;
            }

            return new ChildDeviceInfoViewModel(device);
        }

        /// <summary>
        /// Unlike every child helper, the fallback here is NetworkDeviceInfoViewModel rather than
        /// the generic child view. So an unlisted or new network subtype still gets the network
        /// view.
        /// </summary>
        private static DeviceInfoViewModel _GetVM_NetworkDevice(NetworkDeviceViewModel device) {
            DeviceSubtype_NetworkDevice subtype = DeviceIdentifierHelper.GetDeviceSubtype_Operational(device.Identifier);
            switch (subtype) {
                case DeviceSubtype_NetworkDevice.Airship:
                case DeviceSubtype_NetworkDevice.BaseCamp:
                case DeviceSubtype_NetworkDevice.DB_LTE_R12:
                case DeviceSubtype_NetworkDevice.DA_SS_ST0:
                case DeviceSubtype_NetworkDevice.DA_SS_ST1:
                case DeviceSubtype_NetworkDevice.DA_SS_ST2:
                case DeviceSubtype_NetworkDevice.DA_SS_ST3:
                case DeviceSubtype_NetworkDevice.DA_SS_ST4:
                case DeviceSubtype_NetworkDevice.DA_SS_ST5:
                case DeviceSubtype_NetworkDevice.SpringOne:
                case DeviceSubtype_NetworkDevice.DA_SS_ST6:
                case DeviceSubtype_NetworkDevice.DA_SS_ST7:
                case DeviceSubtype_NetworkDevice.Quartz:
                case DeviceSubtype_NetworkDevice.PD3_Lite_DA:
                return new NetworkDeviceInfoViewModel(device);

                // TFT_7_Panel is the only subtype that gets the redundant panel view. Add any
                // other redundant panel subtype to this case, or it will fall into the plain
                // network view.
                case DeviceSubtype_NetworkDevice.TFT_7_Panel:
                return new RedundantNetworkDeviceInfoViewModel(device);

                default:
                break;
            }

            return new NetworkDeviceInfoViewModel(device);
        }

        /// <summary>
        /// Output modules can resolve to three different views. DD_24V and ROM get the output
        /// module view, DOOR gets the door holder view, and DA and unlisted subtypes get the
        /// generic view.
        /// </summary>
        private static DeviceInfoViewModel _GetVM_OutputModule(ChildDeviceViewModel device) {
            DeviceSubtype_OutputModule subtype = DeviceIdentifierHelper.GetDeviceSubtype_Operational(device.Identifier);
            switch (subtype) {
                case DeviceSubtype_OutputModule.DD_24V:
                case DeviceSubtype_OutputModule.ROM:
                return new OutputModuleInfoViewModel(device);

                case DeviceSubtype_OutputModule.DA:
                return new ChildDeviceInfoViewModel(device);

                // A door holder wired as an output module gets the door holder view here. Devices
                // typed as DoorHolder only ever get the generic view in _GetVM_DoorHolder.
                case DeviceSubtype_OutputModule.DOOR:
                return new DoorHolderInfoViewModel(device);

                default:
                break;
            }

            return new ChildDeviceInfoViewModel(device);
        }

        private static DeviceInfoViewModel _GetVM_AncillaryInputDevice(ChildDeviceViewModel device) {
            DeviceSubtype_AncillaryInputDevice subtype = DeviceIdentifierHelper.GetDeviceSubtype_Operational(device.Identifier);
            switch (subtype) {
                // The same IOX2 subtype name yields the generic view under the ancillary input
                // type, unlike the input module case, because the device type decides first.
                case DeviceSubtype_AncillaryInputDevice.IOX2:
                return new ChildDeviceInfoViewModel(device);

                default:
                break;
            }

            return new ChildDeviceInfoViewModel(device);
        }

        private static DeviceInfoViewModel _GetVM_AncillaryInputOutputDevice(ChildDeviceViewModel device) {
            DeviceSubtype_AncillaryInputOutputDevice subtype = DeviceIdentifierHelper.GetDeviceSubtype_Operational(device.Identifier);
            switch (subtype) {
                case DeviceSubtype_AncillaryInputOutputDevice.Knight:
                return new ChildDeviceInfoViewModel(device);

                default:
                break;
            }

            return new ChildDeviceInfoViewModel(device);
        }

        private static DeviceInfoViewModel _GetVM_AncillaryOutputDevice(ChildDeviceViewModel device) {
            DeviceSubtype_AncillaryOutputDevice subtype = DeviceIdentifierHelper.GetDeviceSubtype_Operational(device.Identifier);
            switch (subtype) {
                default:
                break;
            }

            return new ChildDeviceInfoViewModel(device);
        }

        /// <summary>
        /// Dispatch here uses the subtype's group rather than the subtype itself. A new subtype
        /// gets the evacuation light view as soon as DeviceSubtypeHelper maps it to EV or EXIT.
        /// Subtypes in any other group get the generic view.
        /// </summary>
        private static DeviceInfoViewModel _GetVM_SmartEvacuationLight_Synchronized(ChildDeviceViewModel device) {
            DeviceSubtype_SmartEvacuationLight_Synchronized subtype = DeviceIdentifierHelper.GetDeviceSubtype_Operational(device.Identifier);
            DeviceSubtype_SmartEvacuationLight_Group group = DeviceSubtypeHelper.GetSmartEvacuationLightSubtypeGroup(subtype);
            switch (group) {
                case DeviceSubtype_SmartEvacuationLight_Group.EV:
                case DeviceSubtype_SmartEvacuationLight_Group.EXIT:
                return new SmartEvacuationLightInfoViewModel(device);

                default:
                break;
            }

            return new ChildDeviceInfoViewModel(device);
        }

        /// <summary>
        /// This always returns null, so system devices show no detail view whatever their subtype.
        /// </summary>
        private static DeviceInfoViewModel _GetVM_SystemDevice(DeviceViewModel device) {
            DeviceSubtype_SystemDevice subtype = DeviceIdentifierHelper.GetDeviceSubtype_Operational(device.Identifier);
            switch (subtype) {
                default:
                break;
            }

            return null;
        }

        /// <summary>
        /// Entry point for the status screen. The device type read from the identifier picks the
        /// per-type helper, and each helper then picks a view by subtype. It returns null for
        /// system devices and for any type not listed here, so callers must handle a null view
        /// model.
        /// </summary>
        public static DeviceInfoViewModel GetSpecificInfoViewModel(DeviceViewModel device) {

            DeviceType type = DeviceIdentifierHelper.GetDeviceType(device.Identifier);
            switch (type) {
                case DeviceType.AudioVisualNonSynchronized:
                // The cast assumes every child device type is backed by a ChildDeviceViewModel. If
                // the identifier's type disagrees with the runtime class, the cast throws
                // InvalidCastException instead of returning null.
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
                // Network devices are the only type cast to NetworkDeviceViewModel. A network
                // identifier carried by any other view model class throws here.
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
                ChildDeviceViewModel deviceViewModel_SmartEvacuationLight_Synchronized = (ChildDeviceViewModel)device;
                return _GetVM_SmartEvacuationLight_Synchronized(deviceViewModel_SmartEvacuationLight_Synchronized);

                case DeviceType.SystemDevice:
                // No cast here, because the system device helper only reads the identifier and
                // returns no view model.
                return _GetVM_SystemDevice(device);

                default:
                break;
            }


            // Unlisted device types also end up here with no view model, the same result as system
            // devices.
            return null;
        }
    }

}
