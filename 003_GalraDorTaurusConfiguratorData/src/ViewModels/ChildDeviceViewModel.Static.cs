/*
 * Checks that a child device identifier names a supported type and subtype, builds the matching
 * editable view model from a stored model or copies an existing view model, and compares two
 * devices to choose a consistency action. All three builders decode the identifier the same way:
 * DeviceIdentifierHelper gives the device type, then the operational subtype, and smart evacuation
 * lights add a grouping step. That pair picks one concrete class, and anything not listed throws
 * ArgumentException. Because each branch casts to the class it picked, the identifier and the
 * runtime class must agree. CheckConsistency returns ConsistencyAction flags: LinkChildDevice asks
 * for a relink, UpdateChildDevice for a settings update only.
 */
using System;
using System.Linq;

using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Data.Models;
using GalraDor.TaurusConfigurator.Data.Models.ChildDevices.AudioVisual_NonSynchronized;
using GalraDor.TaurusConfigurator.Data.Models.ChildDevices.AudioVisual_Synchronized;
using GalraDor.TaurusConfigurator.Data.Models.ChildDevices.CallPoints;
using GalraDor.TaurusConfigurator.Data.Models.ChildDevices.DoorHolders;
using GalraDor.TaurusConfigurator.Data.Models.ChildDevices.FireDetectors;
using GalraDor.TaurusConfigurator.Data.Models.ChildDevices.InputModules;
using GalraDor.TaurusConfigurator.Data.Models.ChildDevices.OutputModules;
using GalraDor.TaurusConfigurator.Data.Models.ChildDevices.AncillaryInputDevices;
using GalraDor.TaurusConfigurator.Data.ViewModels.ChildDevices.AudioVisual_NonSynchronized;
using GalraDor.TaurusConfigurator.Data.ViewModels.ChildDevices.AudioVisual_Synchronized;
using GalraDor.TaurusConfigurator.Data.ViewModels.ChildDevices.CallPoints;
using GalraDor.TaurusConfigurator.Data.ViewModels.ChildDevices.DoorHolders;
using GalraDor.TaurusConfigurator.Data.ViewModels.ChildDevices.FireDetectors;
using GalraDor.TaurusConfigurator.Data.ViewModels.ChildDevices.InputModules;
using GalraDor.TaurusConfigurator.Data.ViewModels.ChildDevices.OutputModules;
using GalraDor.TaurusConfigurator.Data.ViewModels.ChildDevices.AncillaryInputDevices;
using GalraDor.TaurusConfigurator.Data.ViewModels.DataTypes;
using GalraDor.TaurusConfigurator.Data.Models.ChildDevices.SmartEvacuationLight_Synchronized;
using GalraDor.TaurusConfigurator.Data.ViewModels.ChildDevices.SmartEvacuationLight_Synchronized;


namespace GalraDor.TaurusConfigurator.Data.ViewModels
{
    /// <summary>
    /// Stateless static helper. Its methods only read their arguments and call the decoding in
    /// DeviceIdentifierHelper, so they can be called in any order. TryGetCustomizedIdentifier,
    /// CreateDevice and CreateCopy each keep their own list of supported subtypes. A new device
    /// kind must be added to all three, and to its model and view model classes, before it is
    /// accepted end to end.
    /// </summary>
    public static class ChildDeviceViewModelHelper
    {
        #region Methods

        /// <summary>
        /// Validates a child identifier and returns it unchanged: every supported type and subtype
        /// returns realIdentifier itself, never a different value. Unsupported subtypes, and the
        /// types listed as not child devices, throw ArgumentException. Only a DeviceType value with
        /// no case in the outer switch reaches the final return of DeviceIdentifier.None_00.
        /// Example: FireDetector with subtype Optical returns the same identifier, while
        /// FireDetector_AudioVisual throws.
        /// </summary>
        public static DeviceIdentifier TryGetCustomizedIdentifier(DeviceIdentifier realIdentifier)
        {
            // Debug.Assert runs only in debug builds. In a release build a non-child identifier is
            // not stopped here and is judged by the switch below.
            System.Diagnostics.Debug.Assert(DeviceIdentifierHelper.IsChildDevice(realIdentifier));

            // Decode real device type
            DeviceType deviceType = DeviceIdentifierHelper.GetDeviceType(realIdentifier);
            // Each case reads the operational subtype with the same helper call and casts it to
            // that type's own subtype enum, so the cast alone gives the value its meaning for that
            // type.
            switch (deviceType)
            {
                // Non-synchronized audio-visual devices accept a single subtype.
                case DeviceType.AudioVisual_NonSynchronized:
                    {
                        // Only RemoteIndicator is accepted; every other value of this enum reaches
                        // default and throws.
                        DeviceSubtype_AudioVisual_NonSynchronized deviceSubtype = (DeviceSubtype_AudioVisual_NonSynchronized)DeviceIdentifierHelper.GetDeviceSubtype_Operational(realIdentifier);
                        switch (deviceSubtype)
                        {
                            case DeviceSubtype_AudioVisual_NonSynchronized.RemoteIndicator:
                                {
                                    return realIdentifier;
                                }

                            default:
                                {
                                    throw new ArgumentException(GettextHelper.Catalog.GetString("Invalid child device identifier"));
                                }
                        }
                    }

                // Synchronized audio-visual devices accept the three wall sounder module subtypes
                // and the base sounder and beacon subtypes.
                case DeviceType.AudioVisual_Synchronized:
                    {
                        DeviceSubtype_AudioVisual_Synchronized deviceSubtype = (DeviceSubtype_AudioVisual_Synchronized)DeviceIdentifierHelper.GetDeviceSubtype_Operational(realIdentifier);
                        switch (deviceSubtype)
                        {
                            // All three wall sounder module subtypes pass here,
                            // WallSounderModule_Link included. CreateDevice and CreateCopy have
                            // cases only for WallSounderModule_Sounder and
                            // WallSounderModule_SounderBeacon.
                            case DeviceSubtype_AudioVisual_Synchronized.WallSounderModule_Link:
                            case DeviceSubtype_AudioVisual_Synchronized.WallSounderModule_Sounder:
                            case DeviceSubtype_AudioVisual_Synchronized.WallSounderModule_SounderBeacon:
                            case DeviceSubtype_AudioVisual_Synchronized.BaseSounder:
                            case DeviceSubtype_AudioVisual_Synchronized.BaseSounderBeacon_Red:
                            case DeviceSubtype_AudioVisual_Synchronized.BaseSounderBeacon_White:
                            case DeviceSubtype_AudioVisual_Synchronized.Beacon:
                                {
                                    return realIdentifier;
                                }

                            default:
                                {
                                    throw new ArgumentException(GettextHelper.Catalog.GetString("Invalid child device identifier"));
                                }
                        }
                    }

                // Call points accept Default and WaterProof. CreateDevice and CreateCopy map both
                // to the single CallPoint classes.
                case DeviceType.CallPoint:
                    {
                        DeviceSubtype_CallPoint deviceSubtype = (DeviceSubtype_CallPoint)DeviceIdentifierHelper.GetDeviceSubtype_Operational(realIdentifier);
                        switch (deviceSubtype)
                        {
                            case DeviceSubtype_CallPoint.Default:
                            case DeviceSubtype_CallPoint.WaterProof:
                            {
                                    return realIdentifier;
                                }

                            default:
                                {
                                    throw new ArgumentException(GettextHelper.Catalog.GetString("Invalid child device identifier"));
                                }
                        }
                    }

                // Door holders accept only the Default subtype.
                case DeviceType.DoorHolder:
                    {
                        DeviceSubtype_DoorHolder deviceSubtype = (DeviceSubtype_DoorHolder)DeviceIdentifierHelper.GetDeviceSubtype_Operational(realIdentifier);
                        switch (deviceSubtype)
                        {
                            case DeviceSubtype_DoorHolder.Default:
                                {
                                    return realIdentifier;
                                }

                            default:
                                {
                                    throw new ArgumentException(GettextHelper.Catalog.GetString("Invalid child device identifier"));
                                }
                        }
                    }

                // Fire detectors accept seven subtypes, split over two case blocks that both
                // return the identifier unchanged.
                case DeviceType.FireDetector:
                    {
                        DeviceSubtype_FireDetector deviceSubtype = (DeviceSubtype_FireDetector)DeviceIdentifierHelper.GetDeviceSubtype_Operational(realIdentifier);
                        switch (deviceSubtype)
                        {
                            case DeviceSubtype_FireDetector.Optical:
                            case DeviceSubtype_FireDetector.MultiCriteria:
                            case DeviceSubtype_FireDetector.MultiCriteriaWithCO:
                            case DeviceSubtype_FireDetector.Thermal_Static:
                            case DeviceSubtype_FireDetector.Thermal_HT:
                                {
                                    return realIdentifier;
                                }

                            // Thermal_Link and Thermal_RoR return the same result as the block
                            // above. Of the two, only Thermal_RoR has a case in CreateDevice and
                            // CreateCopy; Thermal_Link reaches their default and throws.
                            case DeviceSubtype_FireDetector.Thermal_Link:
                            case DeviceSubtype_FireDetector.Thermal_RoR:
                                {
                                    return realIdentifier;
                                }

                            default:
                                {
                                    throw new ArgumentException(GettextHelper.Catalog.GetString("Invalid child device identifier"));
                                }
                        }
                    }

                // FireDetector_AudioVisual is rejected without decoding its subtype, so no subtype
                // of this type is ever accepted.
                case DeviceType.FireDetector_AudioVisual:
                    {
                        throw new ArgumentException(GettextHelper.Catalog.GetString("Invalid child device identifier"));
                    }

                // Input modules accept only the Default subtype.
                case DeviceType.InputModule:
                    {
                        DeviceSubtype_InputModule deviceSubtype = (DeviceSubtype_InputModule)DeviceIdentifierHelper.GetDeviceSubtype_Operational(realIdentifier);
                        switch (deviceSubtype)
                        {
                            case DeviceSubtype_InputModule.Default:
                                {
                                    return realIdentifier;
                                }

                            default:
                                {
                                    throw new ArgumentException(GettextHelper.Catalog.GetString("Invalid child device identifier"));
                                }
                        }
                    }

                // InputOutputModule is rejected before any subtype is decoded, like
                // FireDetector_AudioVisual.
                case DeviceType.InputOutputModule:
                    {
                        throw new ArgumentException(GettextHelper.Catalog.GetString("Invalid child device identifier"));
                    }

                // Output modules accept Out24V and Out220V. CreateDevice gives each its own model
                // and view model class.
                case DeviceType.OutputModule:
                    {
                        DeviceSubtype_OutputModule deviceSubtype = (DeviceSubtype_OutputModule)DeviceIdentifierHelper.GetDeviceSubtype_Operational(realIdentifier);
                        switch (deviceSubtype)
                        {
                            case DeviceSubtype_OutputModule.Out24V:
                            case DeviceSubtype_OutputModule.Out220V:
                                {
                                    return realIdentifier;
                                }

                            default:
                                {
                                    throw new ArgumentException(GettextHelper.Catalog.GetString("Invalid child device identifier"));
                                }
                        }
                    }

                // Ancillary input devices accept only WaterLeakageDetector.
                case DeviceType.AncillaryInputDevice:
                    {
                        DeviceSubtype_AncillaryInputDevice deviceSubtype = (DeviceSubtype_AncillaryInputDevice)DeviceIdentifierHelper.GetDeviceSubtype_Operational(realIdentifier);
                        switch (deviceSubtype)
                        {
                            case DeviceSubtype_AncillaryInputDevice.WaterLeakageDetector:
                                {
                                    return realIdentifier;
                                }
                            default:
                                {
                                    throw new ArgumentException(GettextHelper.Catalog.GetString("Invalid child device identifier"));
                                }
                        }
                    }
                // No subtype of AncillaryInputOutputDevice is accepted, because the inner switch
                // has only a throwing default. Since that default always throws, the end of this
                // case is unreachable and C# needs no break. A new subtype case that returns keeps
                // this true; one that breaks would need a break added after the inner switch.
                case DeviceType.AncillaryInputOutputDevice:
                    {
                        DeviceSubtype_AncillaryInputOutputDevice deviceSubtype = (DeviceSubtype_AncillaryInputOutputDevice)DeviceIdentifierHelper.GetDeviceSubtype_Operational(realIdentifier);
                        switch (deviceSubtype)
                        {
                            default:
                                {
                                    throw new ArgumentException(GettextHelper.Catalog.GetString("Invalid child device identifier"));
                                }
                        }
                    }
                // As with AncillaryInputOutputDevice, every subtype throws, so the case needs no
                // closing break.
                case DeviceType.AncillaryOutputDevice:
                    {
                        DeviceSubtype_AncillaryOutputDevice deviceSubtype = (DeviceSubtype_AncillaryOutputDevice)DeviceIdentifierHelper.GetDeviceSubtype_Operational(realIdentifier);
                        switch (deviceSubtype)
                        {
                            default:
                                {
                                    throw new ArgumentException(GettextHelper.Catalog.GetString("Invalid child device identifier"));
                                }
                        }
                    }
                // Smart evacuation lights are validated by group rather than by exact subtype.
                case DeviceType.SmartEvacuationLight_Synchronized:
                    {                        
                        DeviceSubtype_SmartEvacuationLight_Synchronized deviceSubtype = (DeviceSubtype_SmartEvacuationLight_Synchronized)DeviceIdentifierHelper.GetDeviceSubtype_Operational(realIdentifier);
                        // The subtype is folded into a group by
                        // GetSmartEvacuationLightSubtypeGroup, and only the group is checked. Any
                        // subtype that maps to Link, NotDimmable or Dimmable is accepted.
                        // CreateDevice and CreateCopy build view models only for the NotDimmable
                        // and Dimmable groups and the AdaptiveSign subtype, so a Link-group
                        // identifier passes here but throws there.
                        DeviceSubtype_SmartEvacuationLight_Group deviceSubtypeGroup = deviceSubtype.GetSmartEvacuationLightSubtypeGroup();                        
                        switch (deviceSubtypeGroup)
                        {
                            case DeviceSubtype_SmartEvacuationLight_Group.Link:
                            case DeviceSubtype_SmartEvacuationLight_Group.NotDimmable:
                            case DeviceSubtype_SmartEvacuationLight_Group.Dimmable:
                                {
                                    return realIdentifier;
                                }
                            default:
                                {
                                    throw new ArgumentException(GettextHelper.Catalog.GetString("Invalid child device identifier"));
                                }
                        }
                    }
                // These types are not child devices and always throw. Any DeviceType value not
                // named in any case skips the switch and gets DeviceIdentifier.None_00 instead.
                case DeviceType.None_00:
                case DeviceType.NetworkDevice:
                case DeviceType.SystemDevice:
                case DeviceType.None_FF:
                    {
                        throw new ArgumentException(GettextHelper.Catalog.GetString("Invalid child device identifier"));
                    }

            }

            // Not child device
            return DeviceIdentifier.None_00;
        }

        /// <summary>
        /// Builds the view model for a stored child device model inside systemVM. The class is
        /// chosen from the identifier stored in the model, not from the model's runtime type, and
        /// the model is then cast to that class. If the two disagree, the explicit cast throws
        /// InvalidCastException; an unsupported type or subtype throws ArgumentException. Example:
        /// OutputModule with subtype Out220V casts the model to OutputModule220VModel and returns a
        /// new OutputModule220VViewModel.
        /// </summary>
        public static ChildDeviceViewModel CreateDevice(SystemViewModel systemVM, ChildDeviceModel childDevice)
        {
            // These checks run only in debug builds. In a release build, a null childDevice fails
            // at childDevice.Identifier with NullReferenceException, and a null systemVM is passed
            // straight to the view model constructor.
            System.Diagnostics.Debug.Assert(systemVM != null);
            System.Diagnostics.Debug.Assert(childDevice != null);
            
            // Create view model from model
            ChildDeviceViewModel childDeviceVM;
            // Every branch either assigns childDeviceVM or throws, so the method never returns
            // null. C# definite assignment would reject the final return if a new case could break
            // without assigning it.
            DeviceType deviceType = DeviceIdentifierHelper.GetDeviceType(childDevice.Identifier);
            switch (deviceType)
            {
                // Only RemoteIndicator builds a view model among the non-synchronized audio-visual
                // subtypes.
                case DeviceType.AudioVisual_NonSynchronized:
                    {
                        DeviceSubtype_AudioVisual_NonSynchronized deviceSubtype = (DeviceSubtype_AudioVisual_NonSynchronized)DeviceIdentifierHelper.GetDeviceSubtype_Operational(childDevice.Identifier);
                        switch (deviceSubtype)
                        {
                            case DeviceSubtype_AudioVisual_NonSynchronized.RemoteIndicator:
                                {
                                    RemoteIndicatorModel remoteIndicatorModel = (RemoteIndicatorModel)childDevice;
                                    childDeviceVM = new RemoteIndicatorViewModel(systemVM, remoteIndicatorModel);                                   
                                    break;
                                }
                            default:
                                {
                                    throw new ArgumentException(GettextHelper.Catalog.GetString("Invalid child device model"));
                                }
                        }
                        // The inner break only leaves the subtype switch; this break leaves the
                        // type switch and goes to the return.
                        break;
                    }

                // Each synchronized audio-visual subtype is mapped to its own model and view model
                // class, and some subtypes share a class.
                case DeviceType.AudioVisual_Synchronized:
                    {
                        DeviceSubtype_AudioVisual_Synchronized deviceSubtype = (DeviceSubtype_AudioVisual_Synchronized)DeviceIdentifierHelper.GetDeviceSubtype_Operational(childDevice.Identifier);
                        switch (deviceSubtype)
                        {
                            case DeviceSubtype_AudioVisual_Synchronized.BaseSounder:
                                {
                                    BaseSounderModel baseSounderModel = (BaseSounderModel)childDevice;
                                    childDeviceVM = new BaseSounderViewModel(systemVM, baseSounderModel);
                                    break;
                                }

                            // Red and White base sounder beacons share one model and view model
                            // class. After construction they are told apart only by the subtype in
                            // the identifier.
                            case DeviceSubtype_AudioVisual_Synchronized.BaseSounderBeacon_Red:
                            case DeviceSubtype_AudioVisual_Synchronized.BaseSounderBeacon_White:
                                {
                                    BaseSounderBeaconModel baseSounderBeaconModel = (BaseSounderBeaconModel)childDevice;
                                    childDeviceVM = new BaseSounderBeaconViewModel(systemVM, baseSounderBeaconModel);
                                    break;
                                }

                            case DeviceSubtype_AudioVisual_Synchronized.Beacon:
                                {
                                    BeaconModel beaconModel = (BeaconModel)childDevice;
                                    childDeviceVM = new BeaconViewModel(systemVM, beaconModel);
                                    break;
                                }

                            // Only the Sounder and SounderBeacon wall sounder subtypes build a
                            // view model. WallSounderModule_Link falls to default and throws,
                            // though TryGetCustomizedIdentifier accepts it.
                            case DeviceSubtype_AudioVisual_Synchronized.WallSounderModule_Sounder:
                            case DeviceSubtype_AudioVisual_Synchronized.WallSounderModule_SounderBeacon:
                                {
                                    WallSounderModel wallSounderModel = (WallSounderModel)childDevice;
                                    childDeviceVM = new WallSounderViewModel(systemVM, wallSounderModel);
                                    break;
                                }

                            default:
                                {
                                    throw new ArgumentException(GettextHelper.Catalog.GetString("Invalid child device model"));
                                }
                        }
                        break;
                    }

                // Both call point subtypes cast to CallPointModel, so a waterproof call point must
                // also be stored as that class.
                case DeviceType.CallPoint:
                    {
                        DeviceSubtype_CallPoint deviceSubtype = (DeviceSubtype_CallPoint)DeviceIdentifierHelper.GetDeviceSubtype_Operational(childDevice.Identifier);
                        switch (deviceSubtype)
                        {
                            case DeviceSubtype_CallPoint.Default:
                            case DeviceSubtype_CallPoint.WaterProof:
                                {
                                    CallPointModel callPointModel = (CallPointModel)childDevice;
                                    childDeviceVM = new CallPointViewModel(systemVM, callPointModel);
                                    break;
                                }
                            default:
                                {
                                    throw new ArgumentException(GettextHelper.Catalog.GetString("Invalid child device model"));
                                }
                        }
                        break;
                    }

                // Door holders build a view model only for the Default subtype.
                case DeviceType.DoorHolder:
                    {
                        DeviceSubtype_DoorHolder deviceSubtype = (DeviceSubtype_DoorHolder)DeviceIdentifierHelper.GetDeviceSubtype_Operational(childDevice.Identifier);
                        switch (deviceSubtype)
                        {
                            case DeviceSubtype_DoorHolder.Default:
                                {
                                    DoorHolderModel doorHolderModel = (DoorHolderModel)childDevice;
                                    childDeviceVM = new DoorHolderViewModel(systemVM, doorHolderModel);
                                    break;
                                }

                            default:
                                {
                                    throw new ArgumentException(GettextHelper.Catalog.GetString("Invalid child device model"));
                                }
                        }
                        break;
                    }

                // Each detector family gets its own class. Three thermal subtypes share one class,
                // and any subtype not listed throws.
                case DeviceType.FireDetector:
                    {
                        DeviceSubtype_FireDetector deviceSubtype = (DeviceSubtype_FireDetector)DeviceIdentifierHelper.GetDeviceSubtype_Operational(childDevice.Identifier);
                        switch (deviceSubtype)
                        {
                            case DeviceSubtype_FireDetector.MultiCriteria:
                                {
                                    MultiCriteriaDetectorModel multiCriteriaDetectorModel = (MultiCriteriaDetectorModel)childDevice;
                                    childDeviceVM = new MultiCriteriaDetectorViewModel(systemVM, multiCriteriaDetectorModel);
                                    break;
                                }

                            case DeviceSubtype_FireDetector.MultiCriteriaWithCO:
                                {
                                    MultiCriteriaWithCODetectorModel multiCriteriaWithCODetectorModel = (MultiCriteriaWithCODetectorModel)childDevice;
                                    childDeviceVM = new MultiCriteriaWithCODetectorViewModel(systemVM, multiCriteriaWithCODetectorModel);
                                    break;
                                }

                            case DeviceSubtype_FireDetector.Optical:
                                {
                                    OpticalDetectorModel opticalDetectorModel = (OpticalDetectorModel)childDevice;
                                    childDeviceVM = new OpticalDetectorViewModel(systemVM, opticalDetectorModel);
                                    break;
                                }

                            // Thermal_RoR, Thermal_Static and Thermal_HT all expect a
                            // ThermalDetectorModel. Thermal_Link has no case here and throws,
                            // though TryGetCustomizedIdentifier accepts it.
                            case DeviceSubtype_FireDetector.Thermal_RoR:
                            case DeviceSubtype_FireDetector.Thermal_Static:
                            case DeviceSubtype_FireDetector.Thermal_HT:
                                {
                                    ThermalDetectorModel thermalDetectorModel = (ThermalDetectorModel)childDevice;
                                    childDeviceVM = new ThermalDetectorViewModel(systemVM, thermalDetectorModel);
                                    break;
                                }

                            default:
                                {
                                    throw new ArgumentException(GettextHelper.Catalog.GetString("Invalid child device model"));
                                }
                        }
                        break;
                    }

                // FireDetector_AudioVisual never builds a view model, whatever its subtype.
                case DeviceType.FireDetector_AudioVisual:
                    {
                        throw new ArgumentException(GettextHelper.Catalog.GetString("Invalid child device model"));
                    }

                // Input modules build a view model only for the Default subtype.
                case DeviceType.InputModule:
                    {
                        DeviceSubtype_InputModule deviceSubtype = (DeviceSubtype_InputModule)DeviceIdentifierHelper.GetDeviceSubtype_Operational(childDevice.Identifier);
                        switch (deviceSubtype)
                        {
                            case DeviceSubtype_InputModule.Default:
                                {
                                    InputModuleModel inputModuleModel = (InputModuleModel)childDevice;
                                    childDeviceVM = new InputModuleViewModel(systemVM, inputModuleModel);
                                    break;
                                }
                            default:
                                {
                                    throw new ArgumentException(GettextHelper.Catalog.GetString("Invalid child device model"));
                                }
                        }
                        break;
                    }

                // InputOutputModule never builds a view model, whatever its subtype.
                case DeviceType.InputOutputModule:
                    {
                        throw new ArgumentException(GettextHelper.Catalog.GetString("Invalid child device model"));
                    }

                // Out24V and Out220V are separate classes, so each needs its own cast and
                // constructor.
                case DeviceType.OutputModule:
                    {
                        DeviceSubtype_OutputModule deviceSubtype = (DeviceSubtype_OutputModule)DeviceIdentifierHelper.GetDeviceSubtype_Operational(childDevice.Identifier);
                        switch (deviceSubtype)
                        {
                            case DeviceSubtype_OutputModule.Out24V:
                                {
                                    OutputModule24VModel outputModule24VModel = (OutputModule24VModel)childDevice;
                                    childDeviceVM = new OutputModule24VViewModel(systemVM, outputModule24VModel);
                                    break;
                                }
                            case DeviceSubtype_OutputModule.Out220V:
                                {
                                    OutputModule220VModel outputModule220VModel = (OutputModule220VModel)childDevice;
                                    childDeviceVM = new OutputModule220VViewModel(systemVM, outputModule220VModel);
                                    break;
                                }
                            default:
                                {
                                    throw new ArgumentException(GettextHelper.Catalog.GetString("Invalid child device model"));
                                }
                        }
                        break;
                    }

                // WaterLeakageDetector is the only ancillary input subtype with a view model.
                case DeviceType.AncillaryInputDevice:
                    {
                        DeviceSubtype_AncillaryInputDevice deviceSubtype = (DeviceSubtype_AncillaryInputDevice)DeviceIdentifierHelper.GetDeviceSubtype_Operational(childDevice.Identifier);
                        switch (deviceSubtype)
                        {
                            case DeviceSubtype_AncillaryInputDevice.WaterLeakageDetector:
                                {
                                    WaterLeakageDetectorModel waterLeakageDetectorModel = (WaterLeakageDetectorModel)childDevice;
                                    childDeviceVM = new WaterLeakageDetectorViewModel(systemVM, waterLeakageDetectorModel);
                                    break;
                                }
                            // This default and those of the later ancillary and evacuation-light
                            // branches throw with the identifier message, while the rest of the
                            // method uses the model message. Both are ArgumentException, and the
                            // text is looked up through the translation catalog, so only the
                            // displayed wording differs.
                            default:
                                {
                                    throw new ArgumentException(GettextHelper.Catalog.GetString("Invalid child device identifier"));
                                }
                        }
                        break;
                    }
                // Every AncillaryInputOutputDevice subtype throws. The missing break after the
                // inner switch compiles only because its end cannot be reached.
                case DeviceType.AncillaryInputOutputDevice:
                    {
                        DeviceSubtype_AncillaryInputOutputDevice deviceSubtype = (DeviceSubtype_AncillaryInputOutputDevice)DeviceIdentifierHelper.GetDeviceSubtype_Operational(childDevice.Identifier);
                        switch (deviceSubtype)
                        {
                            default:
                                {
                                    throw new ArgumentException(GettextHelper.Catalog.GetString("Invalid child device identifier"));
                                }
                        }
                    }
                // Every AncillaryOutputDevice subtype throws, as in the branch above.
                case DeviceType.AncillaryOutputDevice:
                    {
                        DeviceSubtype_AncillaryOutputDevice deviceSubtype = (DeviceSubtype_AncillaryOutputDevice)DeviceIdentifierHelper.GetDeviceSubtype_Operational(childDevice.Identifier);
                        switch (deviceSubtype)
                        {
                            default:
                                {
                                    throw new ArgumentException(GettextHelper.Catalog.GetString("Invalid child device identifier"));
                                }
                        }
                    }
                case DeviceType.SmartEvacuationLight_Synchronized:
                    {
                        // AdaptiveSign is matched by exact subtype before any grouping, so it gets
                        // AdaptiveSignViewModel whatever group GetSmartEvacuationLightSubtypeGroup
                        // would give it. Every other subtype is handled by its group below.
                        DeviceSubtype_SmartEvacuationLight_Synchronized deviceSubtype = (DeviceSubtype_SmartEvacuationLight_Synchronized)DeviceIdentifierHelper.GetDeviceSubtype_Operational(childDevice.Identifier);

                        //Check the configurator identification of the Adaptive Sign Device Subtype
                        if (deviceSubtype == DeviceSubtype_SmartEvacuationLight_Synchronized.AdaptiveSign)
                        {
                            AdaptiveSignModel adaptiveSignModel = (AdaptiveSignModel)childDevice;
                            childDeviceVM = new AdaptiveSignViewModel(systemVM, adaptiveSignModel);

                        }
                        else
                        {
                            DeviceSubtype_SmartEvacuationLight_Group deviceSubtypeGroup = deviceSubtype.GetSmartEvacuationLightSubtypeGroup();
                            // Only the NotDimmable and Dimmable groups build a control gear module
                            // view model. The Link group, which TryGetCustomizedIdentifier
                            // accepts, reaches default and throws.
                            switch (deviceSubtypeGroup)
                            {
                                case DeviceSubtype_SmartEvacuationLight_Group.NotDimmable:
                                    {
                                        ControlGearModuleNotDimmableModel controlGearModuleNotDimmableModel = (ControlGearModuleNotDimmableModel)childDevice;
                                        childDeviceVM = new ControlGearModuleNotDimmableViewModel(systemVM, controlGearModuleNotDimmableModel);
                                        break;
                                    }
                                case DeviceSubtype_SmartEvacuationLight_Group.Dimmable:
                                    {
                                        ControlGearModuleDimmableModel controlGearModuleDimmableModel = (ControlGearModuleDimmableModel)childDevice;
                                        childDeviceVM = new ControlGearModuleDimmableViewModel(systemVM, controlGearModuleDimmableModel);
                                        break;
                                    }
                                default:
                                    {
                                        throw new ArgumentException(GettextHelper.Catalog.GetString("Invalid child device identifier"));
                                    }
                            }
                        }

                        // Both paths of the if/else either assign childDeviceVM or throw, so this
                        // break is reached with a value.
                        break;
                    }
                // None_00, None_FF and every type without its own case here, NetworkDevice and
                // SystemDevice included, share this throwing section. The named labels add nothing
                // beyond default.
                case DeviceType.None_00:
                case DeviceType.None_FF:
                default:
                    {
                        throw new ArgumentException(GettextHelper.Catalog.GetString("Invalid child device model"));
                    }
            }

            // Reached only through a branch that assigned a new view model.
            return childDeviceVM;
        }




        /// <summary>
        /// Makes a new view model of the same concrete class as sourceVM by passing it to that
        /// class's copy constructor; those constructors decide what is copied. The class is chosen
        /// from sourceVM.Identifier, so the cast throws InvalidCastException if the identifier and
        /// the runtime class disagree. Type and subtype coverage matches CreateDevice branch for
        /// branch: a view model that method can build can be copied here, and a subtype it rejects
        /// is rejected here too. Unlike CreateDevice, no SystemViewModel is passed in.
        /// </summary>
        public static ChildDeviceViewModel CreateCopy(ChildDeviceViewModel sourceVM)
        {
            // Debug-only check. In a release build a null sourceVM fails at sourceVM.Identifier
            // with NullReferenceException.
            System.Diagnostics.Debug.Assert(sourceVM != null);
            
            // Create view model from source view model
            ChildDeviceViewModel childDeviceVM;
            // The branch is picked from the view model's current Identifier property, and the same
            // decoding as in CreateDevice is used.
            DeviceType deviceType = DeviceIdentifierHelper.GetDeviceType(sourceVM.Identifier);
            switch (deviceType)
            {
                // Only RemoteIndicator can be copied among the non-synchronized audio-visual
                // subtypes.
                case DeviceType.AudioVisual_NonSynchronized:
                    {
                        DeviceSubtype_AudioVisual_NonSynchronized deviceSubtype = (DeviceSubtype_AudioVisual_NonSynchronized)DeviceIdentifierHelper.GetDeviceSubtype_Operational(sourceVM.Identifier);
                        switch (deviceSubtype)
                        {
                            case DeviceSubtype_AudioVisual_NonSynchronized.RemoteIndicator:
                                {
                                    RemoteIndicatorViewModel remoteIndicatorVM = (RemoteIndicatorViewModel)sourceVM;
                                    childDeviceVM = new RemoteIndicatorViewModel(remoteIndicatorVM);
                                    break;
                                }                           

                            default:
                                {
                                    throw new ArgumentException(GettextHelper.Catalog.GetString("Invalid child device model"));
                                }
                        }
                        break;
                    }

                // Synchronized audio-visual copies use the same subtype-to-class mapping as
                // CreateDevice.
                case DeviceType.AudioVisual_Synchronized:
                    {
                        DeviceSubtype_AudioVisual_Synchronized deviceSubtype = (DeviceSubtype_AudioVisual_Synchronized)DeviceIdentifierHelper.GetDeviceSubtype_Operational(sourceVM.Identifier);
                        switch (deviceSubtype)
                        {
                            case DeviceSubtype_AudioVisual_Synchronized.BaseSounder:
                                {
                                    BaseSounderViewModel  baseSounderVM = (BaseSounderViewModel)sourceVM;
                                    childDeviceVM = new BaseSounderViewModel(baseSounderVM);
                                    break;
                                }

                            // Both beacon colours copy through the one BaseSounderBeaconViewModel
                            // constructor.
                            case DeviceSubtype_AudioVisual_Synchronized.BaseSounderBeacon_Red:
                            case DeviceSubtype_AudioVisual_Synchronized.BaseSounderBeacon_White:
                                {
                                    BaseSounderBeaconViewModel baseSounderBeaconVM = (BaseSounderBeaconViewModel)sourceVM;
                                    childDeviceVM = new BaseSounderBeaconViewModel(baseSounderBeaconVM);
                                    break;
                                }

                            case DeviceSubtype_AudioVisual_Synchronized.Beacon:
                                {
                                    BeaconViewModel  beaconVM = (BeaconViewModel)sourceVM;
                                    childDeviceVM = new BeaconViewModel(beaconVM);
                                    break;
                                }

                            // WallSounderModule_Link has no case, so copying such a device throws
                            // ArgumentException.
                            case DeviceSubtype_AudioVisual_Synchronized.WallSounderModule_Sounder:
                            case DeviceSubtype_AudioVisual_Synchronized.WallSounderModule_SounderBeacon:
                                {
                                    WallSounderViewModel wallSounderVM = (WallSounderViewModel)sourceVM;
                                    childDeviceVM = new WallSounderViewModel(wallSounderVM);
                                    break;
                                }

                            default:
                                {
                                    throw new ArgumentException(GettextHelper.Catalog.GetString("Invalid child device model"));
                                }
                        }
                        break;
                    }

                // Both call point subtypes copy through CallPointViewModel.
                case DeviceType.CallPoint:
                    {
                        DeviceSubtype_CallPoint deviceSubtype = (DeviceSubtype_CallPoint)DeviceIdentifierHelper.GetDeviceSubtype_Operational(sourceVM.Identifier);
                        switch (deviceSubtype)
                        {
                            case DeviceSubtype_CallPoint.Default:
                            case DeviceSubtype_CallPoint.WaterProof:
                                {
                                    CallPointViewModel callPointVM = (CallPointViewModel)sourceVM;
                                    childDeviceVM = new CallPointViewModel(callPointVM);
                                    break;
                                }
                            default:
                                {
                                    throw new ArgumentException(GettextHelper.Catalog.GetString("Invalid child device model"));
                                }
                        }
                        break;
                    }

                // Door holders copy only for the Default subtype.
                case DeviceType.DoorHolder:
                    {
                        DeviceSubtype_DoorHolder deviceSubtype = (DeviceSubtype_DoorHolder)DeviceIdentifierHelper.GetDeviceSubtype_Operational(sourceVM.Identifier);
                        switch (deviceSubtype)
                        {
                            case DeviceSubtype_DoorHolder.Default:
                                {
                                    DoorHolderViewModel doorHolderVM = (DoorHolderViewModel)sourceVM;
                                    childDeviceVM = new DoorHolderViewModel(doorHolderVM);
                                    break;
                                }

                            default:
                                {
                                    throw new ArgumentException(GettextHelper.Catalog.GetString("Invalid child device model"));
                                }
                        }
                        break;
                    }

                // Detector copies follow the same per-family classes as CreateDevice.
                case DeviceType.FireDetector:
                    {
                        DeviceSubtype_FireDetector deviceSubtype = (DeviceSubtype_FireDetector)DeviceIdentifierHelper.GetDeviceSubtype_Operational(sourceVM.Identifier);
                        switch (deviceSubtype)
                        {
                            case DeviceSubtype_FireDetector.MultiCriteria:
                                {
                                    MultiCriteriaDetectorViewModel multiCriteriaDetectorViewModel = (MultiCriteriaDetectorViewModel)sourceVM;
                                    childDeviceVM = new MultiCriteriaDetectorViewModel(multiCriteriaDetectorViewModel);
                                    break;
                                }

                            case DeviceSubtype_FireDetector.MultiCriteriaWithCO:
                                {
                                    MultiCriteriaWithCODetectorViewModel multiCriteriaWithCODetectorViewModel = (MultiCriteriaWithCODetectorViewModel)sourceVM;
                                    childDeviceVM = new MultiCriteriaWithCODetectorViewModel(multiCriteriaWithCODetectorViewModel);
                                    break;
                                }

                            case DeviceSubtype_FireDetector.Optical:
                                {
                                    OpticalDetectorViewModel opticalDetectorViewModel = (OpticalDetectorViewModel)sourceVM;
                                    childDeviceVM = new OpticalDetectorViewModel(opticalDetectorViewModel);
                                    break;
                                }

                            // The three thermal subtypes share ThermalDetectorViewModel;
                            // Thermal_Link is not copied and throws.
                            case DeviceSubtype_FireDetector.Thermal_RoR:
                            case DeviceSubtype_FireDetector.Thermal_Static:
                            case DeviceSubtype_FireDetector.Thermal_HT:
                                {
                                    ThermalDetectorViewModel thermalDetectorViewModel = (ThermalDetectorViewModel)sourceVM;
                                    childDeviceVM = new ThermalDetectorViewModel(thermalDetectorViewModel);
                                    break;
                                }

                            default:
                                {
                                    throw new ArgumentException(GettextHelper.Catalog.GetString("Invalid child device model"));
                                }
                        }
                        break;
                    }

                case DeviceType.FireDetector_AudioVisual:
                    {
                        throw new ArgumentException(GettextHelper.Catalog.GetString("Invalid child device model"));
                    }

                // Input modules copy only for the Default subtype.
                case DeviceType.InputModule:
                    {
                        DeviceSubtype_InputModule deviceSubtype = (DeviceSubtype_InputModule)DeviceIdentifierHelper.GetDeviceSubtype_Operational(sourceVM.Identifier);
                        switch (deviceSubtype)
                        {
                            case DeviceSubtype_InputModule.Default:
                                {
                                    InputModuleViewModel inputModuleVM = (InputModuleViewModel)sourceVM;
                                    childDeviceVM = new InputModuleViewModel(inputModuleVM);
                                    break;
                                }
                            default:
                                {
                                    throw new ArgumentException(GettextHelper.Catalog.GetString("Invalid child device model"));
                                }
                        }
                        break;
                    }

                case DeviceType.InputOutputModule:
                    {
                        throw new ArgumentException(GettextHelper.Catalog.GetString("Invalid child device model"));
                    }

                // Each output module subtype has its own view model class and copy constructor.
                case DeviceType.OutputModule:
                    {
                        DeviceSubtype_OutputModule deviceSubtype = (DeviceSubtype_OutputModule)DeviceIdentifierHelper.GetDeviceSubtype_Operational(sourceVM.Identifier);
                        switch (deviceSubtype)
                        {
                            case DeviceSubtype_OutputModule.Out24V:
                                {
                                    OutputModule24VViewModel outputModuleWithRelayVM = (OutputModule24VViewModel)sourceVM;
                                    childDeviceVM = new OutputModule24VViewModel(outputModuleWithRelayVM);
                                    break;
                                }
                            case DeviceSubtype_OutputModule.Out220V:
                                {
                                    OutputModule220VViewModel outputModuleWithSpeakersVM = (OutputModule220VViewModel)sourceVM;
                                    childDeviceVM = new OutputModule220VViewModel(outputModuleWithSpeakersVM);
                                    break;
                                }
                            default:
                                {
                                    throw new ArgumentException(GettextHelper.Catalog.GetString("Invalid child device model"));
                                }
                        }
                        break;
                    }

                // WaterLeakageDetector is the only ancillary input subtype that can be copied.
                case DeviceType.AncillaryInputDevice:
                    {
                        DeviceSubtype_AncillaryInputDevice deviceSubtype = (DeviceSubtype_AncillaryInputDevice)DeviceIdentifierHelper.GetDeviceSubtype_Operational(sourceVM.Identifier);
                        switch (deviceSubtype)
                        {
                            case DeviceSubtype_AncillaryInputDevice.WaterLeakageDetector:
                                {
                                    WaterLeakageDetectorViewModel waterLeakageDetectorVM = (WaterLeakageDetectorViewModel)sourceVM;
                                    childDeviceVM = new WaterLeakageDetectorViewModel(waterLeakageDetectorVM);
                                    break;
                                }
                            default:
                                {
                                    throw new ArgumentException(GettextHelper.Catalog.GetString("Invalid child device identifier"));
                                }
                        }
                        break;
                    }
                // No AncillaryInputOutputDevice subtype can be copied; the throwing default makes
                // a closing break unnecessary.
                case DeviceType.AncillaryInputOutputDevice:
                    {
                        DeviceSubtype_AncillaryInputOutputDevice deviceSubtype = (DeviceSubtype_AncillaryInputOutputDevice)DeviceIdentifierHelper.GetDeviceSubtype_Operational(sourceVM.Identifier);
                        switch (deviceSubtype)
                        {
                            default:
                                {
                                    throw new ArgumentException(GettextHelper.Catalog.GetString("Invalid child device identifier"));
                                }
                        }
                    }
                // No AncillaryOutputDevice subtype can be copied, as in the branch above.
                case DeviceType.AncillaryOutputDevice:
                    {
                        DeviceSubtype_AncillaryOutputDevice deviceSubtype = (DeviceSubtype_AncillaryOutputDevice)DeviceIdentifierHelper.GetDeviceSubtype_Operational(sourceVM.Identifier);
                        switch (deviceSubtype)
                        {
                            default:
                                {
                                    throw new ArgumentException(GettextHelper.Catalog.GetString("Invalid child device identifier"));
                                }
                        }
                    }

                case DeviceType.SmartEvacuationLight_Synchronized:
                    {
                        DeviceSubtype_SmartEvacuationLight_Synchronized deviceSubtype = (DeviceSubtype_SmartEvacuationLight_Synchronized)DeviceIdentifierHelper.GetDeviceSubtype_Operational(sourceVM.Identifier);

                        //Check the configurator identification of the Adaptive Sign Device Subtype
                        if (deviceSubtype == DeviceSubtype_SmartEvacuationLight_Synchronized.AdaptiveSign)
                        {                            
                            AdaptiveSignViewModel adaptiveVM = (AdaptiveSignViewModel)sourceVM;
                            childDeviceVM = new AdaptiveSignViewModel(adaptiveVM);
                           
                        }
                        else
                        {
                            // Only the NotDimmable and Dimmable groups can be copied; a Link-group
                            // device throws.
                            DeviceSubtype_SmartEvacuationLight_Group deviceSubtypeGroup = deviceSubtype.GetSmartEvacuationLightSubtypeGroup();
                            switch (deviceSubtypeGroup)
                            {
                                case DeviceSubtype_SmartEvacuationLight_Group.NotDimmable:
                                    {
                                        ControlGearModuleNotDimmableViewModel controlGearModuleNotDimmableViewModel = (ControlGearModuleNotDimmableViewModel)sourceVM;
                                        childDeviceVM = new ControlGearModuleNotDimmableViewModel(controlGearModuleNotDimmableViewModel);
                                        break;
                                    }
                                case DeviceSubtype_SmartEvacuationLight_Group.Dimmable:
                                    {
                                        ControlGearModuleDimmableViewModel controlGearModuleDimmableViewModel = (ControlGearModuleDimmableViewModel)sourceVM;
                                        childDeviceVM = new ControlGearModuleDimmableViewModel(controlGearModuleDimmableViewModel);
                                        break;
                                    }

                                default:
                                    {
                                        throw new ArgumentException(GettextHelper.Catalog.GetString("Invalid child device identifier"));
                                    }
                            }
                        }

                        // Both paths of the if/else assign childDeviceVM or throw before this
                        // break.
                        break;
                    }
                // None_00, None_FF and all other types without a case share the throwing default
                // section; the blank line between the labels does not split it.
                case DeviceType.None_00:
                case DeviceType.None_FF:

                default:
                    {
                        throw new ArgumentException(GettextHelper.Catalog.GetString("Invalid child device model"));
                    }
            }
            // Reached only after one branch assigned a copy.
            return childDeviceVM;
        }

        /// <summary>
        /// Compares the field channel settings of two network devices. Returns LinkChildDevice when
        /// FieldChannelA or FieldChannelB differs, otherwise None. No other property is compared,
        /// so changes elsewhere never produce an action from this overload. Example: equal
        /// FieldChannelA but different FieldChannelB gives LinkChildDevice.
        /// </summary>
        public static ConsistencyAction CheckConsistency(NetworkDeviceViewModel deviceA, NetworkDeviceViewModel deviceB)
        {
            System.Diagnostics.Debug.Assert(deviceA != null);
            System.Diagnostics.Debug.Assert(deviceB != null);

            // Starts at None and is only ever OR-ed with flags, so callers test the result bit by
            // bit.
            ConsistencyAction action = ConsistencyAction.None;

            // Field configuration depend on detectors qty
            if ((deviceA.FieldChannelA != deviceB.FieldChannelA) ||
                (deviceA.FieldChannelB != deviceB.FieldChannelB))
            {
                // Any channel difference asks for the child devices to be linked again, not just
                // updated.
                action |= ConsistencyAction.LinkChildDevice;
            }

            return action;
        }

        /// <summary>
        /// Decides how two child devices differ. Returns LinkChildDevice when their identity
        /// differs, UpdateChildDevice when identity matches but a compared setting differs, and
        /// None when all compared values match. Because of the else, settings are compared only
        /// when the identities match, so the result never carries both flags. Example: same
        /// UniqueID and UniqueIDString but a different SupervisionPeriod gives UpdateChildDevice; a
        /// different UniqueID gives LinkChildDevice whatever the settings are.
        /// </summary>
        public static ConsistencyAction CheckConsistency(ChildDeviceViewModel deviceA, ChildDeviceViewModel deviceB)
        {
            System.Diagnostics.Debug.Assert(deviceA != null);
            System.Diagnostics.Debug.Assert(deviceB != null);

            // Left as None when identity and every compared setting match.
            ConsistencyAction action = ConsistencyAction.None;

            // Compare unique ID
            // Compare prefixed ID
            if ((deviceA.UniqueID != deviceB.UniqueID) ||
               (!deviceA.UniqueIDString.Equals(deviceB.UniqueIDString)))
            {
                // A difference in either the numeric UniqueID or its string form forces a relink.
                // deviceA.UniqueIDString must not be null, because Equals is called on it; a null
                // on deviceB only compares unequal.
                action |= ConsistencyAction.LinkChildDevice;
            }

            // Compare common configuration
            else if ((deviceA.SupervisionPeriod != deviceB.SupervisionPeriod) ||
                     (deviceA.RawLedConfiguration != deviceB.RawLedConfiguration) ||
                     (deviceA.RawTamperConfiguration != deviceB.RawTamperConfiguration) ||
                     (deviceA.RawAlarmConfiguration != deviceB.RawAlarmConfiguration) ||
                     (deviceA.AutoShutdownPeriod != deviceB.AutoShutdownPeriod) ||
                     !Enumerable.SequenceEqual(deviceA.RawSpecificParameters, deviceB.RawSpecificParameters))
            {
                // Settings are compared value by value. RawSpecificParameters is compared with
                // Enumerable.SequenceEqual, which checks elements in order with default equality,
                // so sequences that differ in length or order count as different. A null sequence
                // on either side makes it throw ArgumentNullException.
                action |= ConsistencyAction.UpdateChildDevice;
            }
          
            // Holds at most one of LinkChildDevice or UpdateChildDevice, or None.
            return action;
        }

        #endregion
    }
}
