/*
 * Builds the models of devices on a loop in three ways: new and empty from a device identifier
 * (CreateDevice), as a duplicate of an existing model (CreateCopy), or loaded from configuration
 * table rows (CreateInstance, through _CreateInstance). CreateDevice and CreateCopy follow the
 * same steps. DeviceIdentifierHelper splits the identifier into a device type and an operational
 * subtype, and nested switches map that pair to one concrete model class. Any pair with no model
 * throws ArgumentException with a translated message. CreateInstance reads the type and subtype
 * from the row bytes, hands construction to a helper for each device type, then fills the model
 * from the rows. GetLinkIndex and SetLinkIndex read and write the two low bits of the first
 * details byte. All members are static and share no state, so the calls can be made in any order.
 */
namespace GalraDor.TaurusConfigurator.Data.Models {
    using System;
    using System.Diagnostics;

    using GalraDor.TaurusConfigurator.Data.DataTypes;
    using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
    using GalraDor.TaurusConfigurator.Data.Models.ChildDevices.AncillaryInputDevices;
    using GalraDor.TaurusConfigurator.Data.Models.ChildDevices.AncillaryInputOutputDevices;
    using GalraDor.TaurusConfigurator.Data.Models.ChildDevices.AncillaryOutputDevices;
    using GalraDor.TaurusConfigurator.Data.Models.ChildDevices.AudioVisual_NonSynchronized;
    using GalraDor.TaurusConfigurator.Data.Models.ChildDevices.AudioVisual_Synchronized;
    using GalraDor.TaurusConfigurator.Data.Models.ChildDevices.CallPoints;
    using GalraDor.TaurusConfigurator.Data.Models.ChildDevices.DoorHolders;
    using GalraDor.TaurusConfigurator.Data.Models.ChildDevices.FireDetectors;
    using GalraDor.TaurusConfigurator.Data.Models.ChildDevices.FireDetectors_AudioVisual;
    using GalraDor.TaurusConfigurator.Data.Models.ChildDevices.InputModules;
    using GalraDor.TaurusConfigurator.Data.Models.ChildDevices.InputOutputModules;
    using GalraDor.TaurusConfigurator.Data.Models.ChildDevices.OutputModules;
    using GalraDor.TaurusConfigurator.Data.Models.ChildDevices.SmartEvacuationLight_Synchronized;

    /// <summary>
    /// The three creation paths do not support the same set of device types: only _CreateInstance
    /// handles FireDetector_AudioVisual and InputOutputModule, so such devices can be loaded from
    /// rows but not created or copied here.
    /// </summary>
    public static class ChildDeviceModelHelper {
      /// <summary>
      /// Returns a new model for the given system, or throws ArgumentException. Each model receives
      /// system.SystemID and 0. Classes that serve more than one subtype also receive the
      /// identifier, because the class alone cannot say which of those subtypes was chosen.
      /// oemVariant is never read in this method.
      /// </summary>
      public static ChildDeviceModel CreateDevice(SystemModel system, DeviceIdentifier identifier, OEMVariant oemVariant) {
         // Debug.Assert runs only in builds with DEBUG defined. In other builds a null system
         // fails only when system.SystemID is first read, after the identifier has already been
         // checked.
         Debug.Assert(system != null);
         Debug.Assert(DeviceTypeHelper.IsChildDevice(DeviceIdentifierHelper.GetDeviceType(identifier)));

         ChildDeviceModel model;

         // The outer switch picks the device family. Each inner switch casts the same operational
         // subtype value to that family's own subtype enum, so the raw value means something
         // different in each family.
         switch (DeviceIdentifierHelper.GetDeviceType(identifier)) {
            #region AudioVisual_NonSynchonized

            case DeviceType.AudioVisual_NonSynchronized:
               // Only RemoteIndicator has a model in this family; any other subtype value falls to
               // the inner default and throws.
               switch ((DeviceSubtype_AudioVisual_NonSynchronized) DeviceIdentifierHelper.GetDeviceSubtype_Operational(identifier)) {
                  case DeviceSubtype_AudioVisual_NonSynchronized.RemoteIndicator:
                     model = new RemoteIndicatorModel(system.SystemID, 0);
                     break;

                  default:
                     throw new ArgumentException(GettextHelper.Catalog.GetString("Invalid child device identifier"));
               }

               break;

            #endregion AudioVisual_NonSynchonized

            #region AudioVisual_Synchonized

            case DeviceType.AudioVisual_Synchronized:
               switch ((DeviceSubtype_AudioVisual_Synchronized) DeviceIdentifierHelper.GetDeviceSubtype_Operational(identifier)) {
                  case DeviceSubtype_AudioVisual_Synchronized.BaseSounder:
                     model = new BaseSounderModel(system.SystemID, 0);
                     break;

                  // Red and White share BaseSounderBeaconModel. The identifier passed in is what
                  // keeps the colour, since the class is the same for both.
                  case DeviceSubtype_AudioVisual_Synchronized.BaseSounderBeacon_Red:
                  case DeviceSubtype_AudioVisual_Synchronized.BaseSounderBeacon_White:
                     model = new BaseSounderBeaconModel(system.SystemID, 0, identifier);
                     break;

                  case DeviceSubtype_AudioVisual_Synchronized.Beacon:
                     model = new BeaconModel(system.SystemID, 0);
                     break;

                  // Both wall sounder module subtypes map to WallSounderModel, which again
                  // receives the identifier to keep the variant.
                  case DeviceSubtype_AudioVisual_Synchronized.WallSounderModule_Sounder:
                  case DeviceSubtype_AudioVisual_Synchronized.WallSounderModule_SounderBeacon:
                     model = new WallSounderModel(system.SystemID, 0, identifier);
                     break;

                  default:
                     throw new ArgumentException(GettextHelper.Catalog.GetString("Invalid child device identifier"));
               }

               break;

            #endregion AudioVisual_Synchonized

            #region CallPoint

            case DeviceType.CallPoint:
               switch ((DeviceSubtype_CallPoint) DeviceIdentifierHelper.GetDeviceSubtype_Operational(identifier)) {
                  // Single and Double call points share CallPointModel and differ only by the
                  // identifier passed in.
                  case DeviceSubtype_CallPoint.Single:
                  case DeviceSubtype_CallPoint.Double:
                     model = new CallPointModel(system.SystemID, 0, identifier);
                     break;

                  default:
                     throw new ArgumentException(GettextHelper.Catalog.GetString("Invalid child device identifier"));
               }

               break;

            #endregion CallPoint

            #region DoorHolder

            case DeviceType.DoorHolder:
               switch ((DeviceSubtype_DoorHolder) DeviceIdentifierHelper.GetDeviceSubtype_Operational(identifier)) {
                  case DeviceSubtype_DoorHolder.Default:
                     model = new DoorHolderModel(system.SystemID, 0);
                     break;

                  default:
                     throw new ArgumentException(GettextHelper.Catalog.GetString("Invalid child device identifier"));
               }

               break;

            #endregion DoorHolder

            #region FireDetector

            // FireDetector_AudioVisual is a separate device type and has no case in this switch,
            // so it reaches the outer default and throws.
            case DeviceType.FireDetector:
               switch ((DeviceSubtype_FireDetector) DeviceIdentifierHelper.GetDeviceSubtype_Operational(identifier)) {
                  case DeviceSubtype_FireDetector.MultiCriteria:
                     model = new MultiCriteriaDetectorModel(system.SystemID, 0);
                     break;

                  case DeviceSubtype_FireDetector.MultiCriteriaWithCO:
                     model = new MultiCriteriaWithCODetectorModel(system.SystemID, 0);
                     break;

                  case DeviceSubtype_FireDetector.Optical:
                     model = new OpticalDetectorModel(system.SystemID, 0);
                     break;

                  // All three thermal subtypes (rate of rise, static and HT) share
                  // ThermalDetectorModel, which gets the identifier to tell them apart.
                  case DeviceSubtype_FireDetector.Thermal_RoR:
                  case DeviceSubtype_FireDetector.Thermal_Static:
                  case DeviceSubtype_FireDetector.Thermal_HT:
                     model = new ThermalDetectorModel(system.SystemID, 0, identifier);
                     break;

                  default:
                     throw new ArgumentException(GettextHelper.Catalog.GetString("Invalid child device identifier"));
               }

               break;

            #endregion FireDetector

            #region InputModule

            case DeviceType.InputModule:
               switch ((DeviceSubtype_InputModule) DeviceIdentifierHelper.GetDeviceSubtype_Operational(identifier)) {
                  case DeviceSubtype_InputModule.Default:
                     model = new InputModuleModel(system.SystemID, 0);
                     break;

                  default:
                     throw new ArgumentException(GettextHelper.Catalog.GetString("Invalid child device identifier"));
               }

               break;

            #endregion InputModule

            #region OutputModule

            // Out24V and Out220V map to two different classes, so the voltage is fixed by the
            // class itself and the identifier is not passed.
            case DeviceType.OutputModule:
               switch ((DeviceSubtype_OutputModule) DeviceIdentifierHelper.GetDeviceSubtype_Operational(identifier)) {
                  case DeviceSubtype_OutputModule.Out24V:
                     model = new OutputModule24VModel(system.SystemID, 0);
                     break;

                  case DeviceSubtype_OutputModule.Out220V:
                     model = new OutputModule220VModel(system.SystemID, 0);
                     break;

                  default:
                     throw new ArgumentException(GettextHelper.Catalog.GetString("Invalid child device identifier"));
               }

               break;

            #endregion OutputModule

            #region Ancillary Input Device

            case DeviceType.AncillaryInputDevice:
               switch ((DeviceSubtype_AncillaryInputDevice) DeviceIdentifierHelper.GetDeviceSubtype_Operational(identifier)) {
                  case DeviceSubtype_AncillaryInputDevice.WaterLeakageDetector:
                     model = new WaterLeakageDetectorModel(system.SystemID, 0);
                     break;

                  default:
                     throw new ArgumentException(GettextHelper.Catalog.GetString("Invalid child device identifier"));
               }

               break;

            #endregion Ancillary Input Device

            #region Ancillary Input/Output Device

            // Every subtype of this family throws, so no model can be created for it here. Because
            // each path ends in a throw, the case needs no break.
            case DeviceType.AncillaryInputOutputDevice:
               switch ((DeviceSubtype_AncillaryInputOutputDevice) DeviceIdentifierHelper.GetDeviceSubtype_Operational(identifier)) {
                  case DeviceSubtype_AncillaryInputOutputDevice.Unknown:
                  default:
                     throw new ArgumentException(GettextHelper.Catalog.GetString("Invalid child device identifier"));
               }

            #endregion Ancillary Input/Output Device

            #region Ancillary Output Device

            // Same as the ancillary input/output family: all subtypes, Unknown included, end in
            // ArgumentException.
            case DeviceType.AncillaryOutputDevice:
               switch ((DeviceSubtype_AncillaryOutputDevice) DeviceIdentifierHelper.GetDeviceSubtype_Operational(identifier)) {
                  case DeviceSubtype_AncillaryOutputDevice.Unknown:
                  default:
                     throw new ArgumentException(GettextHelper.Catalog.GetString("Invalid child device identifier"));
               }

            #endregion Ancillary Output Device

            #region SmartEvacuationLight_Synchronized

            // AdaptiveSign is tested directly. Every other subtype is first sorted by
            // DeviceSubtypeHelper into a dimmable or not-dimmable group, and the group picks the
            // control gear class.
            case DeviceType.SmartEvacuationLight_Synchronized:
               var subtype = (DeviceSubtype_SmartEvacuationLight_Synchronized) DeviceIdentifierHelper.GetDeviceSubtype_Operational(identifier);
               if (subtype == DeviceSubtype_SmartEvacuationLight_Synchronized.AdaptiveSign) {
                  model = new AdaptiveSignModel(system.SystemID, 0);
               } else {
                  // A subtype that belongs to neither group falls to the default below and throws,
                  // even though the device type itself is valid.
                  var subtypeGroup = DeviceSubtypeHelper.GetSmartEvacuationLightSubtypeGroup(subtype);
                  switch (subtypeGroup) {
                     case DeviceSubtype_SmartEvacuationLight_Group.NotDimmable:
                        model = new ControlGearModuleNotDimmableModel(system.SystemID, 0, identifier);
                        break;

                     case DeviceSubtype_SmartEvacuationLight_Group.Dimmable:
                        model = new ControlGearModuleDimmableModel(system.SystemID, 0, identifier);
                        break;

                     default:
                        throw new ArgumentException(GettextHelper.Catalog.GetString("Invalid child device identifier"));
                  }
               }

               break;

            #endregion SmartEvacuationLight_Synchronized

            // Catches every type with no case above, including FireDetector_AudioVisual and
            // InputOutputModule, and any identifier whose type is not a child device.
            default:
               throw new ArgumentException(GettextHelper.Catalog.GetString("Invalid child device identifier"));
         }

         // model is always assigned here, because every path that does not assign it throws first.
         return model;
      }

      /// <summary>
      /// Returns a new model of the same concrete class, built by that class's copy constructor.
      /// The class is chosen the same way as in CreateDevice, from source.Identifier. The source's
      /// runtime class must match its identifier: if it does not, the cast throws
      /// InvalidCastException instead of ArgumentException. How deep the copy goes depends on each
      /// copy constructor.
      /// </summary>
      public static ChildDeviceModel CreateCopy(ChildDeviceModel source) {
         Debug.Assert(source != null);

         ChildDeviceModel deviceCopy;

         // The identifier is decoded again from the source, so a copy keeps the source's subtype
         // without being told it.
         switch (DeviceIdentifierHelper.GetDeviceType(source.Identifier)) {
            #region AudioVisual_NonSynchonized

            case DeviceType.AudioVisual_NonSynchronized:
               switch ((DeviceSubtype_AudioVisual_NonSynchronized) DeviceIdentifierHelper.GetDeviceSubtype_Operational(source.Identifier)) {
                  case DeviceSubtype_AudioVisual_NonSynchronized.RemoteIndicator:
                     // The cast fails at runtime if the identifier says RemoteIndicator but source
                     // is some other class.
                     var deviceModel = (RemoteIndicatorModel) (object) source;

                     deviceCopy = new RemoteIndicatorModel(deviceModel);
                     break;

                  default:
                     throw new ArgumentException(GettextHelper.Catalog.GetString("Invalid child device identifier"));
               }

               break;

            #endregion AudioVisual_NonSynchonized

            #region AudioVisual_Synchonized

            case DeviceType.AudioVisual_Synchronized:
               switch ((DeviceSubtype_AudioVisual_Synchronized) DeviceIdentifierHelper.GetDeviceSubtype_Operational(source.Identifier)) {
                  case DeviceSubtype_AudioVisual_Synchronized.BaseSounder:
                     var device_BaseSounderModel = (BaseSounderModel) (object) source;

                     deviceCopy = new BaseSounderModel(device_BaseSounderModel);
                     break;

                  // Both colours are copied through BaseSounderBeaconModel, so the copy keeps the
                  // source's colour only if its copy constructor carries the identifier over.
                  case DeviceSubtype_AudioVisual_Synchronized.BaseSounderBeacon_Red:
                  case DeviceSubtype_AudioVisual_Synchronized.BaseSounderBeacon_White:
                     var device_BaseSounderBeaconModel = (BaseSounderBeaconModel) (object) source;

                     deviceCopy = new BaseSounderBeaconModel(device_BaseSounderBeaconModel);
                     break;

                  case DeviceSubtype_AudioVisual_Synchronized.Beacon:
                     var device_BeaconModel = (BeaconModel) (object) source;

                     deviceCopy = new BeaconModel(device_BeaconModel);
                     break;

                  case DeviceSubtype_AudioVisual_Synchronized.WallSounderModule_Sounder:
                  case DeviceSubtype_AudioVisual_Synchronized.WallSounderModule_SounderBeacon:
                     var device_WallSounderModel = (WallSounderModel) (object) source;

                     deviceCopy = new WallSounderModel(device_WallSounderModel);
                     break;

                  default:
                     throw new ArgumentException(GettextHelper.Catalog.GetString("Invalid child device identifier"));
               }

               break;

            #endregion AudioVisual_Synchonized

            #region CallPoint

            case DeviceType.CallPoint:
               switch ((DeviceSubtype_CallPoint) DeviceIdentifierHelper.GetDeviceSubtype_Operational(source.Identifier)) {
                  case DeviceSubtype_CallPoint.Single:
                  case DeviceSubtype_CallPoint.Double:
                     var deviceModel = (CallPointModel) (object) source;

                     deviceCopy = new CallPointModel(deviceModel);
                     break;

                  default:
                     throw new ArgumentException(GettextHelper.Catalog.GetString("Invalid child device identifier"));
               }

               break;

            #endregion CallPoint

            #region DoorHolder

            case DeviceType.DoorHolder:
               switch ((DeviceSubtype_DoorHolder) DeviceIdentifierHelper.GetDeviceSubtype_Operational(source.Identifier)) {
                  case DeviceSubtype_DoorHolder.Default:
                     var deviceModel = (DoorHolderModel) (object) source;

                     deviceCopy = new DoorHolderModel(deviceModel);
                     break;

                  default:
                     throw new ArgumentException(GettextHelper.Catalog.GetString("Invalid child device identifier"));
               }

               break;

            #endregion DoorHolder

            #region FireDetector

            case DeviceType.FireDetector:
               switch ((DeviceSubtype_FireDetector) DeviceIdentifierHelper.GetDeviceSubtype_Operational(source.Identifier)) {
                  case DeviceSubtype_FireDetector.MultiCriteria:
                     var deviceModel_MultiCriteria = (MultiCriteriaDetectorModel) (object) source;

                     deviceCopy = new MultiCriteriaDetectorModel(deviceModel_MultiCriteria);
                     break;

                  case DeviceSubtype_FireDetector.MultiCriteriaWithCO:
                     var deviceModel_MultiCriteriaWithCO = (MultiCriteriaWithCODetectorModel) (object) source;

                     deviceCopy = new MultiCriteriaWithCODetectorModel(deviceModel_MultiCriteriaWithCO);
                     break;

                  case DeviceSubtype_FireDetector.Optical:
                     var deviceModel_Optical = (OpticalDetectorModel) (object) source;

                     deviceCopy = new OpticalDetectorModel(deviceModel_Optical);
                     break;

                  // The three thermal subtypes are all cast to ThermalDetectorModel, matching how
                  // CreateDevice built them.
                  case DeviceSubtype_FireDetector.Thermal_RoR:
                  case DeviceSubtype_FireDetector.Thermal_Static:
                  case DeviceSubtype_FireDetector.Thermal_HT:
                     var deviceModel_Thermal = (ThermalDetectorModel) (object) source;

                     deviceCopy = new ThermalDetectorModel(deviceModel_Thermal);
                     break;

                  default:
                     throw new ArgumentException(GettextHelper.Catalog.GetString("Invalid child device identifier"));
               }

               break;

            #endregion FireDetector

            #region InputModule

            case DeviceType.InputModule:
               switch ((DeviceSubtype_InputModule) DeviceIdentifierHelper.GetDeviceSubtype_Operational(source.Identifier)) {
                  case DeviceSubtype_InputModule.Default:
                     var deviceModel = (InputModuleModel) (object) source;

                     deviceCopy = new InputModuleModel(deviceModel);
                     break;

                  default:
                     throw new ArgumentException(GettextHelper.Catalog.GetString("Invalid child device identifier"));
               }

               break;

            #endregion InputModule

            #region OutputModule

            case DeviceType.OutputModule:
               switch ((DeviceSubtype_OutputModule) DeviceIdentifierHelper.GetDeviceSubtype_Operational(source.Identifier)) {
                  case DeviceSubtype_OutputModule.Out24V:
                     var deviceModel_Out24V = (OutputModule24VModel) (object) source;

                     deviceCopy = new OutputModule24VModel(deviceModel_Out24V);
                     break;

                  case DeviceSubtype_OutputModule.Out220V:
                     var deviceModel_Out220V = (OutputModule220VModel) (object) source;

                     deviceCopy = new OutputModule220VModel(deviceModel_Out220V);
                     break;

                  default:
                     throw new ArgumentException(GettextHelper.Catalog.GetString("Invalid child device identifier"));
               }

               break;

            #endregion OutputModule

            #region Ancillary Input Device

            case DeviceType.AncillaryInputDevice:
               switch ((DeviceSubtype_AncillaryInputDevice) DeviceIdentifierHelper.GetDeviceSubtype_Operational(source.Identifier)) {
                  case DeviceSubtype_AncillaryInputDevice.WaterLeakageDetector:
                     var deviceModel_WaterLeakageDetector = (WaterLeakageDetectorModel) (object) source;

                     deviceCopy = new WaterLeakageDetectorModel(deviceModel_WaterLeakageDetector);
                     break;

                  default:
                     throw new ArgumentException(GettextHelper.Catalog.GetString("Invalid child device identifier"));
               }

               break;

            #endregion Ancillary Input Device

            #region Ancillary Input/Output Device

            // As in CreateDevice, models of the ancillary input/output and output families cannot
            // be copied; every subtype throws.
            case DeviceType.AncillaryInputOutputDevice:
               switch ((DeviceSubtype_AncillaryInputOutputDevice) DeviceIdentifierHelper.GetDeviceSubtype_Operational(source.Identifier)) {
                  case DeviceSubtype_AncillaryInputOutputDevice.Unknown:
                  default:
                     throw new ArgumentException(GettextHelper.Catalog.GetString("Invalid child device identifier"));
               }

            #endregion Ancillary Input/Output Device

            #region Ancillary Output Device

            case DeviceType.AncillaryOutputDevice:
               switch ((DeviceSubtype_AncillaryOutputDevice) DeviceIdentifierHelper.GetDeviceSubtype_Operational(source.Identifier)) {
                  case DeviceSubtype_AncillaryOutputDevice.Unknown:
                  default:
                     throw new ArgumentException(GettextHelper.Catalog.GetString("Invalid child device identifier"));
               }

            #endregion Ancillary Output Device

            #region SmartEvacuationLight_Synchronized

            // Mirrors the smart evacuation light branch of CreateDevice. The AdaptiveSign test
            // comes first, then the dimmable or not-dimmable group picks the cast, so a source
            // built by CreateDevice always maps back to its own class.
            case DeviceType.SmartEvacuationLight_Synchronized:
               var subtype = (DeviceSubtype_SmartEvacuationLight_Synchronized) DeviceIdentifierHelper.GetDeviceSubtype_Operational(source.Identifier);
               if (subtype == DeviceSubtype_SmartEvacuationLight_Synchronized.AdaptiveSign) {
                  var deviceModel_AdaptiveSignModel = (AdaptiveSignModel) (object) source;

                  deviceCopy = new AdaptiveSignModel(deviceModel_AdaptiveSignModel);
               } else {
                  var subtypeGroup = DeviceSubtypeHelper.GetSmartEvacuationLightSubtypeGroup(subtype);
                  switch (subtypeGroup) {
                     case DeviceSubtype_SmartEvacuationLight_Group.NotDimmable:
                        var deviceModel_ControlGearModuleNotDimmableModel = (ControlGearModuleNotDimmableModel) (object) source;

                        deviceCopy = new ControlGearModuleNotDimmableModel(deviceModel_ControlGearModuleNotDimmableModel);
                        break;

                     case DeviceSubtype_SmartEvacuationLight_Group.Dimmable:
                        var deviceModel_ControlGearModuleDimmableModel = (ControlGearModuleDimmableModel) (object) source;

                        deviceCopy = new ControlGearModuleDimmableModel(deviceModel_ControlGearModuleDimmableModel);
                        break;

                     default:
                        throw new ArgumentException(GettextHelper.Catalog.GetString("Invalid child device identifier"));
                  }
               }

               break;

            #endregion SmartEvacuationLight_Synchronized

            // Types not listed, such as FireDetector_AudioVisual and InputOutputModule, cannot be
            // copied here even when loaded from rows.
            default:
               throw new ArgumentException(GettextHelper.Catalog.GetString("Invalid child device identifier"));
         }

         // deviceCopy is assigned on every path that does not throw.
         return deviceCopy;
      }

      /// <summary>
      /// Sends the identifier to the creation helper for its device type. Each helper receives the
      /// expander and device numbers, and the subtype is handled inside that helper. This switch
      /// covers two more types than CreateDevice does, FireDetector_AudioVisual and
      /// InputOutputModule.
      /// </summary>
      private static ChildDeviceModel _CreateInstance(DeviceIdentifier identifier, byte expanderNumber, byte deviceNumber) {
         switch (DeviceIdentifierHelper.GetDeviceType(identifier)) {
            case DeviceType.FireDetector:
               return ChildDeviceModel_FireDetector_Helper.CreateDevice(identifier, expanderNumber, deviceNumber);

            case DeviceType.FireDetector_AudioVisual:
               return ChildDeviceModel_FireDetector_AudioVisual_Helper.CreateDevice(identifier, expanderNumber, deviceNumber);

            case DeviceType.CallPoint:
               return ChildDeviceModel_CallPoint_Helper.CreateDevice(identifier, expanderNumber, deviceNumber);

            case DeviceType.AudioVisual_Synchronized:
               return ChildDeviceModel_AudioVisual_Synchronized_Helper.CreateDevice(identifier, expanderNumber, deviceNumber);

            case DeviceType.AudioVisual_NonSynchronized:
               return ChildDeviceModel_AudioVisual_NonSynchronized_Helper.CreateDevice(identifier, expanderNumber, deviceNumber);

            case DeviceType.InputModule:
               return ChildDeviceModel_InputModule_Helper.CreateDevice(identifier, expanderNumber, deviceNumber);

            case DeviceType.OutputModule:
               return ChildDeviceModel_OutputModule_Helper.CreateDevice(identifier, expanderNumber, deviceNumber);

            case DeviceType.DoorHolder:
               return ChildDeviceModel_DoorHolder_Helper.CreateDevice(identifier, expanderNumber, deviceNumber);

            case DeviceType.InputOutputModule:
               return ChildDeviceModel_InputOutputModule_Helper.CreateDevice(identifier, expanderNumber, deviceNumber);

            case DeviceType.AncillaryInputDevice:
               return ChildDeviceModel_AncillaryInputDevice_Helper.CreateDevice(identifier, expanderNumber, deviceNumber);

            case DeviceType.AncillaryInputOutputDevice:
               return ChildDeviceModel_AncillaryInputOutputDevice_Helper.CreateDevice(identifier, expanderNumber, deviceNumber);

            case DeviceType.AncillaryOutputDevice:
               return ChildDeviceModel_AncillaryOutputDevice_Helper.CreateDevice(identifier, expanderNumber, deviceNumber);

            case DeviceType.SmartEvacuationLight_Synchronized:
               return ChildDeviceModel_SmartEvacuationLight_Synchronized_Helper.CreateDevice(identifier, expanderNumber, deviceNumber);
         }

         // Reached for any type without a case, such as a value read from a row that is not a
         // child device type. The caller treats null as "no device".
         return null;
      }

      /// <summary>
      /// Loads one device from a configuration table row. Byte 0 of indexRowData holds the device
      /// type and byte 1 the subtype. rowIndex counts from zero, while device numbers count from
      /// one. detailsRowData defaults to null and is passed to SetData unchanged.
      /// </summary>
      public static ChildDeviceModel CreateInstance(byte expanderNumber, ushort rowIndex, byte[] indexRowData, byte[] detailsRowData = null) {
         // A null indexRowData throws NullReferenceException here, and an empty one throws
         // IndexOutOfRangeException.
         var deviceType = (DeviceType) indexRowData[0];

         // Empty rows return before byte 1 is read, so an empty row only needs its type byte.
         if (DeviceTypeHelper.IsEmpty(deviceType)) {
            return null;
         }

         // The identifier combines the type from byte 0 with the subtype byte. The type is not
         // checked against the child device types; an unknown type ends as null in
         // _CreateInstance.
         var identifier = DeviceIdentifierHelper.GetIdentifier(deviceType, indexRowData[1]);
         // Device number = rowIndex + 1: row 0 gives device 1, row 9 gives device 10. In an
         // unchecked context the byte cast keeps only the low 8 bits, so row 255 gives 256, which
         // becomes device 0.
         var deviceNumber = (byte) (rowIndex + 1);
         var instance = _CreateInstance(identifier, expanderNumber, deviceNumber);

         // SetData runs only when a model was created. For an unknown type the method returns
         // null, the same result as for an empty row.
         if (instance != null) {
            instance.SetData(indexRowData, detailsRowData);
         }

         return instance;
      }

      /// <summary>
      /// Masking with 0x03 keeps bits 0 and 1, so the result is always 0 to 3. For example, 0xA7
      /// gives 3 and 0x5E gives 2. Convert.ToByte cannot overflow on a value in that range. An
      /// empty or null array throws.
      /// </summary>
      public static byte GetLinkIndex(byte[] detailsRowData) {
         return Convert.ToByte(detailsRowData[0] & 0x03);
      }

      /// <summary>
      /// Changes the caller's array in place. Only bits 0 and 1 of byte 0 change; the other six
      /// bits keep their value. For example, byte 0xA7 with linkIndex 2 gives 0xA4 after clearing
      /// and 0xA6 after setting.
      /// </summary>
      public static void SetLinkIndex(byte[] detailsRowData, byte linkIndex) {
         // The bits are cleared first because OR can only set bits. Without this step, an old
         // index of 3 followed by a new index of 1 would still read back as 3.
         detailsRowData[0] &= 0xfc;
         // linkIndex is masked to two bits, so values above 3 wrap: 5 is stored as 1. GetLinkIndex
         // then returns linkIndex & 3, not the value that was passed in.
         detailsRowData[0] |= Convert.ToByte(linkIndex & 0x03);
      }
   }
}
