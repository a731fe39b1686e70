/*
 * Works out three things for child devices: which identifier stands for a given one, which view
 * models to build for a child device model, and whether two property view models disagree enough
 * to need linking or updating. The first two methods take an identifier apart with
 * DeviceIdentifierHelper. They read the device type first, then switch on the operational subtype,
 * cast to that type's own subtype enum. CheckConsistency only compares property values and never
 * looks at identifiers. The class keeps no state, so its methods can be called in any order.
 */
using System;
using System.Diagnostics;
using System.Linq;
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Data.Models;
using GalraDor.TaurusConfigurator.Data.Models.ChildDevices.CallPoints;
using GalraDor.TaurusConfigurator.Data.Models.ChildDevices.FireDetectors;
using GalraDor.TaurusConfigurator.Data.Models.ChildDevices.InputModules;
using GalraDor.TaurusConfigurator.Data.Models.ChildDevices.OutputModules;
using GalraDor.TaurusConfigurator.Data.Models.ChildDevices.SmartEvacuationLight_Synchronized;
using GalraDor.TaurusConfigurator.Data.ViewModels.ChildDevices;
using GalraDor.TaurusConfigurator.Data.ViewModels.DataTypes;
namespace GalraDor.TaurusConfigurator.Data.ViewModels
{
	public static class ChildDeviceViewModelHelper
	{
		#region Public methods
		/// <summary>
		/// Returns realIdentifier unchanged when its type and subtype are among those listed below,
		/// and otherwise returns that type's Unknown identifier. For example, a FireDetector
		/// identifier with subtype Optical comes back as is, while a FireDetector with a subtype
		/// not listed becomes FireDetector_Unknown. Types that are not valid child devices throw
		/// ArgumentException.
		/// </summary>
		public static DeviceIdentifier TryGetCustomizedIdentifier(DeviceIdentifier realIdentifier)
		{
			// The assertion only runs in debug builds. In release builds a non-child identifier
			// goes on into the switch, where None_00, NetworkDevice, SystemDevice and None_FF
			// throw.
			Debug.Assert(DeviceIdentifierHelper.IsChildDevice(realIdentifier));
			DeviceType deviceType = DeviceIdentifierHelper.GetDeviceType(realIdentifier);
			switch (deviceType)
			{
				// The inner switch only breaks, so every non-synchronized audio-visual identifier
				// maps to AudioVisual_NonSynchronized_Unknown, whatever its subtype.
				case DeviceType.AudioVisual_NonSynchronized:
					switch ((DeviceSubtype_AudioVisual_NonSynchronized)DeviceIdentifierHelper.GetDeviceSubtype_Operational(realIdentifier))
					{
						case DeviceSubtype_AudioVisual_NonSynchronized.Unknown:
							break;
					}
					return DeviceIdentifier.AudioVisual_NonSynchronized_Unknown;
				// Seven named subtypes keep their identifier, while Unknown and any other value
				// fall to the default and give AudioVisual_Synchronized_Unknown.
				case DeviceType.AudioVisual_Synchronized:
					switch ((DeviceSubtype_AudioVisual_Synchronized)DeviceIdentifierHelper.GetDeviceSubtype_Operational(realIdentifier))
					{
						case DeviceSubtype_AudioVisual_Synchronized.WallSounderModule_Link:
							return realIdentifier;
						case DeviceSubtype_AudioVisual_Synchronized.WallSounderModule_Sounder:
							return realIdentifier;
						case DeviceSubtype_AudioVisual_Synchronized.WallSounderModule_SounderBeacon:
							return realIdentifier;
						case DeviceSubtype_AudioVisual_Synchronized.Beacon:
							return realIdentifier;
						case DeviceSubtype_AudioVisual_Synchronized.BaseSounder:
							return realIdentifier;
						case DeviceSubtype_AudioVisual_Synchronized.BaseSounderBeacon_Red:
							return realIdentifier;
						case DeviceSubtype_AudioVisual_Synchronized.BaseSounderBeacon_White:
							return realIdentifier;

						case DeviceSubtype_AudioVisual_Synchronized.Unknown:
						default:
							return DeviceIdentifier.AudioVisual_Synchronized_Unknown;
					}
				// Only Break and Call keep their identifier. Other call point subtypes, such as
				// Reset, Door and Key, fall out of the switch to CallPoint_Unknown.
				case DeviceType.CallPoint:
					switch ((DeviceSubtype_CallPoint)DeviceIdentifierHelper.GetDeviceSubtype_Operational(realIdentifier))
					{
						case DeviceSubtype_CallPoint.Break:
						case DeviceSubtype_CallPoint.Call:
							return realIdentifier;
					}
					return DeviceIdentifier.CallPoint_Unknown;
				// As with non-synchronized audio-visual devices, every DoorHolder identifier
				// becomes DoorHolder_Unknown. A door holder under OutputModule, by contrast, keeps
				// its identifier.
				case DeviceType.DoorHolder:
					switch ((DeviceSubtype_DoorHolder)DeviceIdentifierHelper.GetDeviceSubtype_Operational(realIdentifier))
					{
						case DeviceSubtype_DoorHolder.Unknown:
							break;
					}
					return DeviceIdentifier.DoorHolder_Unknown;
				case DeviceType.FireDetector:
					switch ((DeviceSubtype_FireDetector)DeviceIdentifierHelper.GetDeviceSubtype_Operational(realIdentifier))
					{
						case DeviceSubtype_FireDetector.Optical:
							return realIdentifier;
						case DeviceSubtype_FireDetector.MultiCriteria:
							return realIdentifier;
						case DeviceSubtype_FireDetector.MultiCriteriaWithCO:
							return realIdentifier;
						case DeviceSubtype_FireDetector.Thermal_Static:
							return realIdentifier;
						case DeviceSubtype_FireDetector.Thermal_HT:
							return realIdentifier;
						case DeviceSubtype_FireDetector.Thermal_Link:
							return realIdentifier;
						case DeviceSubtype_FireDetector.Thermal_RoR:
							return realIdentifier;

						case DeviceSubtype_FireDetector.Unknown:
						default:
							return DeviceIdentifier.FireDetector_Unknown;
					}
				// A combined fire detector and audio-visual device is rejected with the same
				// message as the non-child types, even though CreateDevice accepts it.
				case DeviceType.FireDetector_AudioVisual:
					throw new ArgumentException(GettextHelper.Catalog.GetString("Invalid child device identifier"));
				case DeviceType.InputModule:
					switch ((DeviceSubtype_InputModule)DeviceIdentifierHelper.GetDeviceSubtype_Operational(realIdentifier))
					{
						case DeviceSubtype_InputModule.Default:
							return realIdentifier;
						case DeviceSubtype_InputModule.Unknown:
						default:
							return DeviceIdentifier.InputModule_Unknown;
					}
				case DeviceType.InputOutputModule:
					throw new ArgumentException(GettextHelper.Catalog.GetString("Invalid child device identifier"));
				// Four output subtypes keep their identifier. Any other value, Unknown included,
				// leaves the switch and maps to OutputModule_Unknown.
				case DeviceType.OutputModule:
					switch ((DeviceSubtype_OutputModule)DeviceIdentifierHelper.GetDeviceSubtype_Operational(realIdentifier))
					{
						case DeviceSubtype_OutputModule.Out24V:
							return realIdentifier;
						case DeviceSubtype_OutputModule.Out220V:
							return realIdentifier;
						case DeviceSubtype_OutputModule.RemoteIndicator:
							return realIdentifier;
						case DeviceSubtype_OutputModule.DoorHolder:
							return realIdentifier;
					}
					return DeviceIdentifier.OutputModule_Unknown;
				case DeviceType.AncillaryInputDevice:
					switch ((DeviceSubtype_AncillaryInputDevice)DeviceIdentifierHelper.GetDeviceSubtype_Operational(realIdentifier))
					{
						case DeviceSubtype_AncillaryInputDevice.WaterLeakageDetector:
							return realIdentifier;
						case DeviceSubtype_AncillaryInputDevice.Unknown:
						default:
							return DeviceIdentifier.AncillaryInputDevice_Unknown;
					}
				// Both the ancillary input/output and ancillary output types map to their Unknown
				// identifier for every subtype.
				case DeviceType.AncillaryInputOutputDevice:
					switch ((DeviceSubtype_AncillaryInputOutputDevice)DeviceIdentifierHelper.GetDeviceSubtype_Operational(realIdentifier))
					{
						case DeviceSubtype_AncillaryInputOutputDevice.Unknown:
							break;
					}
					return DeviceIdentifier.AncillaryInputOutputDevice_Unknown;
				case DeviceType.AncillaryOutputDevice:
					switch ((DeviceSubtype_AncillaryOutputDevice)DeviceIdentifierHelper.GetDeviceSubtype_Operational(realIdentifier))
					{
						case DeviceSubtype_AncillaryOutputDevice.Unknown:
							break;
					}
					return DeviceIdentifier.AncillaryOutputDevice_Unknown;
				// The decision rests on the subtype's group, not on the subtype itself. Link,
				// NotDimmable and Dimmable keep the identifier, and any other group, such as
				// InvalidSubType, maps to the Unknown identifier.
				case DeviceType.SmartEvacuationLight_Synchronized:
					var smartEvacuationLightSubtype = (DeviceSubtype_SmartEvacuationLight_Synchronized)DeviceIdentifierHelper.GetDeviceSubtype_Operational(realIdentifier);
					switch (DeviceSubtypeHelper.GetSmartEvacuationLightSubtypeGroup(smartEvacuationLightSubtype))
					{
						case DeviceSubtype_SmartEvacuationLight_Group.Link:
						case DeviceSubtype_SmartEvacuationLight_Group.NotDimmable:
						case DeviceSubtype_SmartEvacuationLight_Group.Dimmable:
							return realIdentifier;

						default:
							return DeviceIdentifier.SmartEvacuationLight_Synchronized_Unknown;
					}
				case DeviceType.None_00:
				case DeviceType.NetworkDevice:
				case DeviceType.SystemDevice:
				case DeviceType.None_FF:
					throw new ArgumentException(GettextHelper.Catalog.GetString("Invalid child device identifier"));
			}
			// Reached only for a DeviceType value not named in the switch. It returns None_00
			// rather than throwing.
			return DeviceIdentifier.None_00;
		}
		/// <summary>
		/// Builds a ChildDeviceViewModel and, for some type and subtype pairs, attaches specialized
		/// properties and status view models. Each pair casts childDevice to the model class it
		/// expects, so a model whose class does not match its identifier throws
		/// InvalidCastException. Many subtypes attach nothing and leave the view model with
		/// whatever its constructor set.
		/// </summary>
		public static ChildDeviceViewModel CreateDevice(SystemViewModel systemVM, ChildDeviceModel childDevice)
		{
			Debug.Assert(systemVM != null);
			Debug.Assert(childDevice != null);
			ChildDeviceViewModel childDeviceVM;
			// These stay null for cases that get no specialization, and only non-null values are
			// assigned at the end.
			ChildDevicePropertiesViewModel properties = null;
			ChildDeviceStatusViewModel status = null;
			DeviceType deviceType = DeviceIdentifierHelper.GetDeviceType(childDevice.Identifier);
			switch (deviceType)
			{
				// No audio-visual subtype, synchronized or not, gets specialized view models. The
				// inner switches break on every listed case.
				case DeviceType.AudioVisual_NonSynchronized:
					switch ((DeviceSubtype_AudioVisual_NonSynchronized)DeviceIdentifierHelper.GetDeviceSubtype_Operational(childDevice.Identifier))
					{
						case DeviceSubtype_AudioVisual_NonSynchronized.AudioVisual:
							break;
						case DeviceSubtype_AudioVisual_NonSynchronized.AudioVisual_L3:
							break;
						case DeviceSubtype_AudioVisual_NonSynchronized.WallSounderModule_Sounder:
							break;
						case DeviceSubtype_AudioVisual_NonSynchronized.WallSounderModule_SounderBeacon:
							break;
						case DeviceSubtype_AudioVisual_NonSynchronized.Unknown:
							break;
					}
					break;
				case DeviceType.AudioVisual_Synchronized:
					switch ((DeviceSubtype_AudioVisual_Synchronized)DeviceIdentifierHelper.GetDeviceSubtype_Operational(childDevice.Identifier))
					{
						case DeviceSubtype_AudioVisual_Synchronized.BaseSounder:
							break;
						case DeviceSubtype_AudioVisual_Synchronized.BaseSounderBeacon_Red:
							break;
						case DeviceSubtype_AudioVisual_Synchronized.BaseSounderBeacon_White:
							break;
						case DeviceSubtype_AudioVisual_Synchronized.Beacon:
							break;
						case DeviceSubtype_AudioVisual_Synchronized.WallSounderModule_Sounder:
							break;
						case DeviceSubtype_AudioVisual_Synchronized.WallSounderModule_SounderBeacon:
							break;
						case DeviceSubtype_AudioVisual_Synchronized.WallSounderModule_Link:
							break;
						case DeviceSubtype_AudioVisual_Synchronized.Unknown:
							break;
					}
					break;
				case DeviceType.CallPoint:
					switch ((DeviceSubtype_CallPoint)DeviceIdentifierHelper.GetDeviceSubtype_Operational(childDevice.Identifier))
					{
						case DeviceSubtype_CallPoint.Break:
						case DeviceSubtype_CallPoint.Call:
							// Break and Call share CallPointModel and get only a status view
							// model, with no properties. Reset, Door and Key get nothing.
							var callPointDevice = (CallPointModel)childDevice;
							status = new CallPointStatusViewModel(callPointDevice);
							break;
						case DeviceSubtype_CallPoint.Reset:
						case DeviceSubtype_CallPoint.Door:
						case DeviceSubtype_CallPoint.Key:
							break;
					}
					break;
				case DeviceType.DoorHolder:
					switch ((DeviceSubtype_DoorHolder)DeviceIdentifierHelper.GetDeviceSubtype_Operational(childDevice.Identifier))
					{
						case DeviceSubtype_DoorHolder.Unknown:
							break;
					}
					break;
				case DeviceType.FireDetector:
					switch ((DeviceSubtype_FireDetector)DeviceIdentifierHelper.GetDeviceSubtype_Operational(childDevice.Identifier))
					{
						// MultiCriteriaWithCO, Thermal_Link and Unknown leave both view models
						// null, even though TryGetCustomizedIdentifier keeps the real identifier
						// for the first two.
						case DeviceSubtype_FireDetector.MultiCriteria:
							var multiCriteriaDetectorDevice = (MultiCriteriaDetectorModel)childDevice;
							properties = new MultiCriteriaDetectorPropertiesViewModel(multiCriteriaDetectorDevice);
							status = new FireDetectorStatusViewModel(multiCriteriaDetectorDevice);
							break;
						case DeviceSubtype_FireDetector.MultiCriteriaWithCO:
							break;
						case DeviceSubtype_FireDetector.Optical:
							var opticalDetectorDevice = (OpticalDetectorModel)childDevice;
							properties = new OpticalDetectorPropertiesViewModel(opticalDetectorDevice);
							status = new FireDetectorStatusViewModel(opticalDetectorDevice);
							break;
						// All three of these thermal subtypes share ThermalDetectorModel and the
						// same properties view model.
						case DeviceSubtype_FireDetector.Thermal_RoR:
						case DeviceSubtype_FireDetector.Thermal_Static:
						case DeviceSubtype_FireDetector.Thermal_HT:
							var thermalDetectorDevice = (ThermalDetectorModel)childDevice;
							properties = new ThermalDetectorPropertiesViewModel(thermalDetectorDevice);
							status = new FireDetectorStatusViewModel(thermalDetectorDevice);
							break;
						case DeviceSubtype_FireDetector.Thermal_Link:
							break;
						case DeviceSubtype_FireDetector.Unknown:
							break;
					}
					break;
				// Unlike TryGetCustomizedIdentifier, this method accepts this type and
				// InputOutputModule without throwing. They simply get no specialized view models.
				case DeviceType.FireDetector_AudioVisual:
					break;
				case DeviceType.InputModule:
					switch ((DeviceSubtype_InputModule)DeviceIdentifierHelper.GetDeviceSubtype_Operational(childDevice.Identifier))
					{
						case DeviceSubtype_InputModule.Default:
							var inputModuleDevice = (InputModuleModel)childDevice;
							status = new InputModuleStatusViewModel(inputModuleDevice);
							break;
						// KeySwitch gets only the generic ModuleStatusViewModel. HushButton gets
						// the same status type plus its own properties view model.
						case DeviceSubtype_InputModule.KeySwitch:
							var keySwitchDevice = (KeySwitchModel)childDevice;
							status = new ModuleStatusViewModel(keySwitchDevice);
							break;
						case DeviceSubtype_InputModule.HushButton:
							var hushButtonDevice = (HushButtonModel)childDevice;
							properties = new HushButtonPropertiesViewModel(hushButtonDevice);
							status = new ModuleStatusViewModel(hushButtonDevice);
							break;
						case DeviceSubtype_InputModule.Unknown:
							break;
					}
					break;
				case DeviceType.InputOutputModule:
					break;
				case DeviceType.OutputModule:
					switch ((DeviceSubtype_OutputModule)DeviceIdentifierHelper.GetDeviceSubtype_Operational(childDevice.Identifier))
					{
						// Out24V, Out220V and RemoteIndicator use different model classes but
						// share the output module properties and status view models. Only
						// DoorHolder gets its own pair.
						case DeviceSubtype_OutputModule.Out24V:
							var output24VDevice = (OutputModule24VModel)childDevice;
							properties = new OutputModulePropertiesViewModel(output24VDevice);
							status = new OutputModuleStatusViewModel(output24VDevice);
							break;
						case DeviceSubtype_OutputModule.Out220V:
							var output220VDevice = (OutputModule220VModel)childDevice;
							properties = new OutputModulePropertiesViewModel(output220VDevice);
							status = new OutputModuleStatusViewModel(output220VDevice);
							break;
						case DeviceSubtype_OutputModule.RemoteIndicator:
							var remoteIndicatorDevice = (RemoteIndicatorModel)childDevice;
							properties = new OutputModulePropertiesViewModel(remoteIndicatorDevice);
							status = new OutputModuleStatusViewModel(remoteIndicatorDevice);
							break;
						case DeviceSubtype_OutputModule.DoorHolder:
							var doorHolderDevice = (DoorHolderModel)childDevice;
							properties = new DoorHolderPropertiesViewModel(doorHolderDevice);
							status = new DoorHolderStatusViewModel(doorHolderDevice);
							break;
						case DeviceSubtype_OutputModule.Unknown:
							break;
					}
					break;
				case DeviceType.AncillaryInputDevice:
					switch ((DeviceSubtype_AncillaryInputDevice)DeviceIdentifierHelper.GetDeviceSubtype_Operational(childDevice.Identifier))
					{
						case DeviceSubtype_AncillaryInputDevice.WaterLeakageDetector:
							break;
						case DeviceSubtype_AncillaryInputDevice.Unknown:
							break;
					}
					break;
				case DeviceType.AncillaryInputOutputDevice:
					switch ((DeviceSubtype_AncillaryInputOutputDevice)DeviceIdentifierHelper.GetDeviceSubtype_Operational(childDevice.Identifier))
					{
						case DeviceSubtype_AncillaryInputOutputDevice.Unknown:
							break;
					}
					break;
				case DeviceType.AncillaryOutputDevice:
					switch ((DeviceSubtype_AncillaryOutputDevice)DeviceIdentifierHelper.GetDeviceSubtype_Operational(childDevice.Identifier))
					{
						case DeviceSubtype_AncillaryOutputDevice.Unknown:
							break;
					}
					break;
				case DeviceType.SmartEvacuationLight_Synchronized:
					var childDeviceSubtype = ((DeviceSubtype_SmartEvacuationLight_Synchronized)DeviceIdentifierHelper.GetDeviceSubtype_Operational(childDevice.Identifier));
					// AdaptiveSign is checked before the group lookup, so it is handled here
					// whichever group GetSmartEvacuationLightSubtypeGroup would put it in.
					if (childDeviceSubtype == DeviceSubtype_SmartEvacuationLight_Synchronized.AdaptiveSign)
					{
						var adaptiveSignDevice = (AdaptiveSignModel)childDevice;
						properties = new SmartEvacuationLightPropertiesViewModel(adaptiveSignDevice);
						status = new SmartEvacuationLightStatusViewModel(adaptiveSignDevice);
					}
					else
					{
						DeviceSubtype_SmartEvacuationLight_Group group = DeviceSubtypeHelper.GetSmartEvacuationLightSubtypeGroup(childDeviceSubtype);
						switch (group)
						{
							case DeviceSubtype_SmartEvacuationLight_Group.NotDimmable:
								var controlGearNotDimmableDevice = (ControlGearModuleNotDimmableModel)childDevice;
								properties = new SmartEvacuationLightPropertiesViewModel(controlGearNotDimmableDevice);
								status = new SmartEvacuationLightStatusViewModel(controlGearNotDimmableDevice);
								break;
							case DeviceSubtype_SmartEvacuationLight_Group.Dimmable:
								var controlGearDimmableDevice = (ControlGearModuleDimmableModel)childDevice;
								properties = new SmartEvacuationLightPropertiesViewModel(controlGearDimmableDevice);
								status = new SmartEvacuationLightStatusViewModel(controlGearDimmableDevice);
								break;
							// Link and invalid subtypes get no specialized view models.
							// TryGetCustomizedIdentifier still keeps Link identifiers as real
							// ones.
							case DeviceSubtype_SmartEvacuationLight_Group.InvalidSubType:
								break;
							case DeviceSubtype_SmartEvacuationLight_Group.Link:
								break;
						}
					}
					break;
				// None_00, None_FF and every type without a case throw. That includes
				// NetworkDevice and SystemDevice, which reach the default.
				case DeviceType.None_00:
				case DeviceType.None_FF:
				default:
					throw new ArgumentException(GettextHelper.Catalog.GetString("Invalid child device model"));
			}
			// The view model is created only after the switch, so an invalid type throws before
			// anything is built.
			childDeviceVM = new ChildDeviceViewModel(systemVM, childDevice);
			if (properties != null)
			{
				childDeviceVM.Properties = properties;
			}
			if (status != null)
			{
				childDeviceVM.Status = status;
			}
			return childDeviceVM;
		}
		/// <summary>
		/// Compares only the two field channels. Any difference in channel A or channel B yields
		/// LinkChildDevice, and equal channels yield None. This overload never returns
		/// UpdateChildDevice.
		/// </summary>
		public static ConsistencyAction CheckConsistency(NetworkDevicePropertiesViewModel deviceA, NetworkDevicePropertiesViewModel deviceB)
		{
			Debug.Assert(deviceA != null);
			Debug.Assert(deviceB != null);
			if (deviceA.FieldChannelA != deviceB.FieldChannelA ||
				deviceA.FieldChannelB != deviceB.FieldChannelB)
			{
				return ConsistencyAction.LinkChildDevice;
			}
			return ConsistencyAction.None;
		}
		/// <summary>
		/// Identity is checked before configuration, so a UniqueID mismatch returns LinkChildDevice
		/// even when settings also differ. For example, equal IDs with SupervisionPeriod 30 on one
		/// side and 60 on the other yield UpdateChildDevice.
		/// </summary>
		public static ConsistencyAction CheckConsistency(ChildDevicePropertiesViewModel deviceA, ChildDevicePropertiesViewModel deviceB)
		{
			Debug.Assert(deviceA != null);
			Debug.Assert(deviceB != null);
			// The numeric ID and its string form are compared separately, and a mismatch in either
			// means a different device. deviceA.UniqueIDString must be non-null because Equals is
			// called on it.
			if (deviceA.UniqueID != deviceB.UniqueID ||
				!deviceA.UniqueIDString.Equals(deviceB.UniqueIDString))
			{
				return ConsistencyAction.LinkChildDevice;
			}
			else if (deviceA.SupervisionPeriod != deviceB.SupervisionPeriod ||
				  deviceA.RawLedConfiguration != deviceB.RawLedConfiguration ||
				  deviceA.RawTamperConfiguration != deviceB.RawTamperConfiguration ||
				  deviceA.RawAlarmConfiguration != deviceB.RawAlarmConfiguration ||
				  deviceA.AutoShutdownPeriod != deviceB.AutoShutdownPeriod ||
				  !deviceA.RawSpecificParameters.SequenceEqual(deviceB.RawSpecificParameters))
			{
				// Reached only when identity matches and a compared setting differs.
				// RawSpecificParameters is compared element by element in order, so the same
				// values in a different order count as a difference, and both sequences must be
				// non-null.
				return ConsistencyAction.UpdateChildDevice;
			}
			// Means identity and every compared setting agree. Properties not listed above are not
			// compared at all.
			return ConsistencyAction.None;
		}
		#endregion
	}
}
