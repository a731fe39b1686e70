/*
 * Chooses the detail control shown for a child device, based on its device identifier.
 * GetSpecificViewerControl reads the device type from the identifier and casts the operational
 * subtype to that type's own subtype enum. It then hands the subtype to one private method per
 * type, and that method returns either a dedicated control or the generic
 * DefaultChildDeviceControl. Network devices, system devices, MAX, Unknown and any type without a
 * case return null, so callers must handle a null control. Each call builds a new control
 * instance, and the class keeps no state between calls.
 */
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.WPF.View.Status.DeviceInfo.ChildDevices;
using System.Windows.Controls;

namespace GalraDor.TaurusConfigurator.WPF.View.Status.DeviceInfo
{
    internal static class DeviceInfoControlHelper
    {
        #region Fields
        #endregion

        #region - - - - - - Methods - - - - - -
        #region Private
        #region GetSpecificViewer

        /// <summary>
        /// This switch has only a default branch, so every subtype of this device type gets the
        /// generic panel. The other single-branch methods that return DefaultChildDeviceControl
        /// work the same way.
        /// </summary>
        private static UserControl _GetControl_AudioVisual_NonSynchronized(DeviceSubtype_AudioVisual_NonSynchronized subtype)
        {
            switch (subtype)
            {
                default: { return new DefaultChildDeviceControl(); }
            }
        }
        private static UserControl _GetControl_AudioVisual_Syncrhonized(DeviceSubtype_AudioVisual_Synchronized subtype)
        {
            switch (subtype)
            {
                default: { return new DefaultChildDeviceControl(); }
            }
        }
        private static UserControl _GetControl_CallPoint(DeviceSubtype_CallPoint subtype)
        {
            switch (subtype)
            {
                // Weatherproof falls through to the Callpoint case, so both call point variants
                // share CallPointControl, and any other call point subtype gets the generic panel.
                case DeviceSubtype_CallPoint.Weatherproof:
                case DeviceSubtype_CallPoint.Callpoint: { return new CallPointControl(); }

                default: { return new DefaultChildDeviceControl(); }
            }
        }
        private static UserControl _GetControl_DoorHolder(DeviceSubtype_DoorHolder subtype)
        {
            switch (subtype)
            {
                // The DoorHolder case returns the same control as the default branch, so every
                // door holder subtype ends up with the generic panel.
                case DeviceSubtype_DoorHolder.DoorHolder: { return new DefaultChildDeviceControl(); }
                default: { return new DefaultChildDeviceControl(); }
            }
        }
        /// <summary>
        /// All detector subtypes share FireDetectorControl. A new detector subtype gets the
        /// generic panel until it is added to this list.
        /// </summary>
        private static UserControl _GetControl_FireDetector(DeviceSubtype_FireDetector subtype)
        {
            switch (subtype)
            {
                case DeviceSubtype_FireDetector.Optical:
                case DeviceSubtype_FireDetector.Thermal_Link:
                case DeviceSubtype_FireDetector.MultiCriteria:
                case DeviceSubtype_FireDetector.MultiCriteriaWithCO:
                case DeviceSubtype_FireDetector.Thermal_RoR:
                case DeviceSubtype_FireDetector.Thermal_Static:
                case DeviceSubtype_FireDetector.Thermal_HT:
                    {
                        return new FireDetectorControl();
                    }

                // This also catches subtype values that match no named member of the enum, since
                // the cast in GetSpecificViewerControl does not reject them.
                default: { return new DefaultChildDeviceControl(); }
            }
        }
        private static UserControl _GetControl_FireDetector_AudioVisual(DeviceSubtype_FireDetector_AudioVisual subtype)
        {
            switch (subtype)
            {
                default: { return new DefaultChildDeviceControl(); }
            }
        }
        private static UserControl _GetControl_InputModule(DeviceSubtype_InputModule subtype)
        {
            switch (subtype)
            {
                // Only the InputModule subtype gets InputModuleControl; every other input module
                // subtype falls back to the generic panel.
                case DeviceSubtype_InputModule.InputModule: { return new InputModuleControl(); }
                default: { return new DefaultChildDeviceControl(); }
            }
        }
        private static UserControl _GetControl_InputOutputModule(DeviceSubtype_InputOutputModule subtype)
        {
            switch (subtype)
            {
                default: { return new DefaultChildDeviceControl(); }
            }
        }
        private static UserControl _GetControl_NetworkDevice(DeviceSubtype_NetworkDevice subtype)
        {
            switch (subtype)
            {
                // Unlike most device types, network devices get null rather than the generic
                // panel, for every subtype.
                default: { return null; }
            }
        }
        private static UserControl _GetControl_OutputModule(DeviceSubtype_OutputModule subtype)
        {
            switch (subtype)
            {
                // The 24 V and 220 V output modules share the same panel.
                case DeviceSubtype_OutputModule.Out24V: { return new OutputModuleControl(); }
                case DeviceSubtype_OutputModule.Out220V: { return new OutputModuleControl(); }
                // Any output module subtype other than the two voltage variants, including unnamed
                // values, gets the generic panel.
                default: { return new DefaultChildDeviceControl(); }
            }
        }
        private static UserControl _GetControl_AncillaryInputDevice(DeviceSubtype_AncillaryInputDevice subtype)
        {
            switch (subtype)
            {
                default: { return new DefaultChildDeviceControl(); }
            }
        }
        private static UserControl _GetControl_AncillaryInputOutputDevice(DeviceSubtype_AncillaryInputOutputDevice subtype)
        {
            switch (subtype)
            {
                default: { return new DefaultChildDeviceControl(); }
            }
        }
        private static UserControl _GetControl_AncillaryOutputDevice(DeviceSubtype_AncillaryOutputDevice subtype)
        {
            switch (subtype)
            {
                default: { return new DefaultChildDeviceControl(); }
            }
        }
        /// <summary>
        /// Here the panel is chosen by subtype group, not by the individual subtype. Only the two
        /// light groups get SmartEvacuationLightControl. Every other group gets the generic panel.
        /// </summary>
        private static UserControl _GetControl_SmartEvacuationLight_Synchronized(DeviceSubtype_SmartEvacuationLight_Synchronized subtype)
        {
            // The subtype-to-group mapping lives in DeviceSubtypeHelper, so whether a given light
            // subtype gets SmartEvacuationLightControl is decided there rather than in this
            // switch.
            var group = DeviceSubtypeHelper.GetSmartEvacuationLightSubtypeGroup(subtype);

            switch (group)
            {
                case DeviceSubtype_SmartEvacuationLight_Group.Dimmable:
                case DeviceSubtype_SmartEvacuationLight_Group.NotDimmable:
                    {
                        return new SmartEvacuationLightControl();
                    }

                default: { return new DefaultChildDeviceControl(); }
            }
        }
        private static UserControl _GetControl_SystemDevice(DeviceSubtype_SystemDevice subtype)
        {
            switch (subtype)
            {
                // System devices, like network devices, yield null for every subtype instead of a
                // generic panel.
                default: { return null; }
            }
        }

        #endregion
        #endregion
        #region Public

        /// <summary>
        /// Example: a call point identifier whose operational subtype is Weatherproof gives
        /// DeviceType.CallPoint here, casts to DeviceSubtype_CallPoint.Weatherproof, and returns a
        /// new CallPointControl. The result may be null, as described for the device types above.
        /// </summary>
        public static UserControl GetSpecificViewerControl(DeviceIdentifier identifier)
        {
            // The type is read first because the operational subtype is only a raw value; it means
            // something only once it is cast to the subtype enum that matches this type.
            switch (DeviceIdentifierHelper.GetDeviceType(identifier))
            {
                case DeviceType.AudioVisual_NonSynchronized:
                    {
                        // An explicit enum cast does not throw when the value matches no named
                        // member, so an unexpected subtype still reaches the per-type method and
                        // lands in its default branch.
                        var subtype = (DeviceSubtype_AudioVisual_NonSynchronized)DeviceIdentifierHelper.GetDeviceSubtype_Operational(identifier);
                        return _GetControl_AudioVisual_NonSynchronized(subtype);
                    }

                case DeviceType.AudioVisual_Synchronized:
                    {
                        var subtype = (DeviceSubtype_AudioVisual_Synchronized)DeviceIdentifierHelper.GetDeviceSubtype_Operational(identifier);
                        return _GetControl_AudioVisual_Syncrhonized(subtype);
                    }

                case DeviceType.CallPoint:
                    {
                        var subtype = (DeviceSubtype_CallPoint)DeviceIdentifierHelper.GetDeviceSubtype_Operational(identifier);
                        return _GetControl_CallPoint(subtype);
                    }

                case DeviceType.DoorHolder:
                    {
                        var subtype = (DeviceSubtype_DoorHolder)DeviceIdentifierHelper.GetDeviceSubtype_Operational(identifier);
                        return _GetControl_DoorHolder(subtype);
                    }

                case DeviceType.FireDetector:
                    {
                        var subtype = (DeviceSubtype_FireDetector)DeviceIdentifierHelper.GetDeviceSubtype_Operational(identifier);
                        return _GetControl_FireDetector(subtype);
                    }

                case DeviceType.FireDetector_AudioVisual:
                    {
                        var subtype = (DeviceSubtype_FireDetector_AudioVisual)DeviceIdentifierHelper.GetDeviceSubtype_Operational(identifier);
                        return _GetControl_FireDetector_AudioVisual(subtype);
                    }

                case DeviceType.InputModule:
                    {
                        var subtype = (DeviceSubtype_InputModule)DeviceIdentifierHelper.GetDeviceSubtype_Operational(identifier);
                        return _GetControl_InputModule(subtype);
                    }

                case DeviceType.InputOutputModule:
                    {
                        var subtype = (DeviceSubtype_InputOutputModule)DeviceIdentifierHelper.GetDeviceSubtype_Operational(identifier);
                        return _GetControl_InputOutputModule(subtype);
                    }

                case DeviceType.NetworkDevice:
                    {
                        var subtype = (DeviceSubtype_NetworkDevice)DeviceIdentifierHelper.GetDeviceSubtype_Operational(identifier);
                        return _GetControl_NetworkDevice(subtype);
                    }

                case DeviceType.OutputModule:
                    {
                        var subtype = (DeviceSubtype_OutputModule)DeviceIdentifierHelper.GetDeviceSubtype_Operational(identifier);
                        return _GetControl_OutputModule(subtype);
                    }

                case DeviceType.AncillaryInputDevice:
                    {
                        var subtype = (DeviceSubtype_AncillaryInputDevice)DeviceIdentifierHelper.GetDeviceSubtype_Operational(identifier);
                        return _GetControl_AncillaryInputDevice(subtype);
                    }

                case DeviceType.AncillaryInputOutputDevice:
                    {
                        var subtype = (DeviceSubtype_AncillaryInputOutputDevice)DeviceIdentifierHelper.GetDeviceSubtype_Operational(identifier);
                        return _GetControl_AncillaryInputOutputDevice(subtype);
                    }

                case DeviceType.AncillaryOutputDevice:
                    {
                        var subtype = (DeviceSubtype_AncillaryOutputDevice)DeviceIdentifierHelper.GetDeviceSubtype_Operational(identifier);
                        return _GetControl_AncillaryOutputDevice(subtype);
                    }

                // The light's subtype is passed on as is; the per-type method then resolves it to
                // a subtype group before choosing a control.
                case DeviceType.SmartEvacuationLight_Synchronized:
                    {
                        var subtype = (DeviceSubtype_SmartEvacuationLight_Synchronized)DeviceIdentifierHelper.GetDeviceSubtype_Operational(identifier);
                        return _GetControl_SmartEvacuationLight_Synchronized(subtype);
                    }


                case DeviceType.SystemDevice:
                    {
                        var subtype = (DeviceSubtype_SystemDevice)DeviceIdentifierHelper.GetDeviceSubtype_Operational(identifier);
                        return _GetControl_SystemDevice(subtype);
                    }

                // MAX and Unknown are listed explicitly but share the default branch, so they
                // return null just like any device type value with no case here.
                case DeviceType.MAX:
                case DeviceType.Unknown:
                default: { return null; }
            }
        }

        #endregion
        #endregion
    }
}
