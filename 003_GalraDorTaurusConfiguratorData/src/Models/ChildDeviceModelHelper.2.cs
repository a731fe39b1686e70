/*
 * Builds child-device models in two ways: from a device identifier chosen for a given system, or
 * from the raw index and details row bytes of an expander's device table. CreateDevice picks the
 * concrete model class itself through nested switches on type and operational subtype.
 * CreateInstance decodes the row bytes into an identifier and a device number. It hands them to
 * _CreateInstance, which dispatches to a per-type helper, and then loads the row bytes into the
 * new model through SetData. GetLinkIndex and SetLinkIndex read and write a two-bit field packed
 * into the first byte of a details row.
 */
using GalraDor.TaurusConfigurator.Data.DataTypes;
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Data.Models.ChildDevices;
using GalraDor.TaurusConfigurator.Data.Models.ChildDevices.FireDetectors;
using GalraDor.TaurusConfigurator.Data.Models.ChildDevices.FireDetectors_AudioVisual;
using GalraDor.TaurusConfigurator.Data.Models.ChildDevices.CallPoints;
using GalraDor.TaurusConfigurator.Data.Models.ChildDevices.AudioVisual_Synchronized;
using GalraDor.TaurusConfigurator.Data.Models.ChildDevices.AudioVisual_NonSynchronized;
using GalraDor.TaurusConfigurator.Data.Models.ChildDevices.InputModules;
using GalraDor.TaurusConfigurator.Data.Models.ChildDevices.OutputModules;
using GalraDor.TaurusConfigurator.Data.Models.ChildDevices.DoorHolders;
using GalraDor.TaurusConfigurator.Data.Models.ChildDevices.InputOutputModules;
using GalraDor.TaurusConfigurator.Data.Models.ChildDevices.AncillaryInputDevices;
using GalraDor.TaurusConfigurator.Data.Models.ChildDevices.AncillaryInputOutputDevices;
using GalraDor.TaurusConfigurator.Data.Models.ChildDevices.AncillaryOutputDevices;
using GalraDor.TaurusConfigurator.Data.Models.ChildDevices.SmartEvacuationLight_Synchronized;
using System;
using System.Diagnostics;

namespace GalraDor.TaurusConfigurator.Data.Models;

public static class ChildDeviceModelHelper
{
    /// <summary>
    /// Returns a new model for the identifier, using the system's SystemID and 0 as the first two
    /// constructor arguments in every branch. Unlisted or Unknown subtypes of a handled type give
    /// an UnknownChildDeviceModel rather than an error. Link subtypes and unhandled device types
    /// throw ArgumentException with a localized message.
    /// </summary>
    public static ChildDeviceModel CreateDevice(SystemModel system, DeviceIdentifier identifier, OEMVariant oemVariant)
    {
        // Debug.Assert calls are compiled out of release builds, so there a null system fails only
        // when SystemID is read, and the child-type check is not repeated.
        Debug.Assert(system != null);
        Debug.Assert(DeviceTypeHelper.IsChildDevice(DeviceIdentifierHelper.GetDeviceType(identifier)));

        DeviceType deviceType = DeviceIdentifierHelper.GetDeviceType(identifier);

        ChildDeviceModel retVal;

        switch (deviceType)
        {
            case DeviceType.FireDetector:
                {
                    // Each branch casts the operational subtype into that type's own subtype enum,
                    // so the same raw value means different subtypes under different device types.
                    DeviceSubtype_FireDetector deviceSubtype = (DeviceSubtype_FireDetector)DeviceIdentifierHelper.GetDeviceSubtype_Operational(identifier);
                    switch (deviceSubtype)
                    {
                        case DeviceSubtype_FireDetector.MultiCriteria:
                            retVal = new MultiCriteriaDetectorModel(system.SystemID, 0);
                            break;

                        case DeviceSubtype_FireDetector.MultiCriteriaWithCO:
                            retVal = new MultiCriteriaWithCODetectorModel(system.SystemID, 0);
                            break;

                        case DeviceSubtype_FireDetector.Optical:
                            retVal = new OpticalDetectorModel(system.SystemID, 0);
                            break;

                        case DeviceSubtype_FireDetector.Thermal_RoR:
                        case DeviceSubtype_FireDetector.Thermal_Static:
                        case DeviceSubtype_FireDetector.Thermal_HT:
                            // The three thermal subtypes share one model class, and only this
                            // constructor among the detector branches receives the identifier, the
                            // one input here that tells the subtypes apart.
                            retVal = new ThermalDetectorModel(system.SystemID, 0, identifier);
                            break;

                        case DeviceSubtype_FireDetector.Thermal_Link:
                            // Thermal_Link is rejected outright instead of falling through to the
                            // unknown-device branch below.
                            throw new ArgumentException(GettextHelper.Catalog.GetString("Invalid child device identifier"));

                        // Any subtype value without its own case, including values outside the
                        // enum, becomes an UnknownChildDeviceModel that keeps the full identifier.
                        case DeviceSubtype_FireDetector.Unknown:
                        default:
                            {
                                retVal = new UnknownChildDeviceModel(system.SystemID, 0, identifier);
                                break;
                            }
                    }
                    break;
                }

            case DeviceType.CallPoint:
                {
                    DeviceSubtype_CallPoint deviceSubtype = (DeviceSubtype_CallPoint)DeviceIdentifierHelper.GetDeviceSubtype_Operational(identifier);
                    switch (deviceSubtype)
                    {
                        case DeviceSubtype_CallPoint.ResetOnly:
                        case DeviceSubtype_CallPoint.ResetHush:
                            // ResetOnly and ResetHush map to the same class, so the identifier is
                            // passed to keep the difference.
                            retVal = new CallPointModel(system.SystemID, 0, identifier);
                            break;

                        case DeviceSubtype_CallPoint.Unknown:
                        default:
                            {
                                retVal = new UnknownChildDeviceModel(system.SystemID, 0, identifier);
                                break;
                            }
                    }
                    break;
                }

            case DeviceType.DoorHolder:
                {
                    // No door-holder subtype is recognised here, so every identifier of this type
                    // yields an UnknownChildDeviceModel; DoorHolderModel is only reached through
                    // the OutputModule type below.
                    DeviceSubtype_DoorHolder deviceSubtype = (DeviceSubtype_DoorHolder)DeviceIdentifierHelper.GetDeviceSubtype_Operational(identifier);
                    switch (deviceSubtype)
                    {
                        case DeviceSubtype_DoorHolder.Unknown:
                        default:
                            {
                                retVal = new UnknownChildDeviceModel(system.SystemID, 0, identifier);
                                break;
                            }
                    }
                    break;
                }

            case DeviceType.AudioVisual_Synchronized:
                {
                    DeviceSubtype_AudioVisual_Synchronized deviceSubtype = (DeviceSubtype_AudioVisual_Synchronized)DeviceIdentifierHelper.GetDeviceSubtype_Operational(identifier);
                    switch (deviceSubtype)
                    {
                        case DeviceSubtype_AudioVisual_Synchronized.BaseSounder:
                            retVal = new BaseSounderModel(system.SystemID, 0);
                            break;

                        case DeviceSubtype_AudioVisual_Synchronized.BaseSounderBeacon_Red:
                        case DeviceSubtype_AudioVisual_Synchronized.BaseSounderBeacon_White:
                            // Red and white variants share one class and are told apart by the
                            // identifier passed in.
                            retVal = new BaseSounderBeaconModel(system.SystemID, 0, identifier);
                            break;

                        case DeviceSubtype_AudioVisual_Synchronized.Beacon:
                            retVal = new BeaconModel(system.SystemID, 0);
                            break;

                        case DeviceSubtype_AudioVisual_Synchronized.WallSounderModule_Sounder:
                        case DeviceSubtype_AudioVisual_Synchronized.WallSounderModule_SounderBeacon:
                            retVal = new WallSounderModel(system.SystemID, 0, identifier);
                            break;

                        case DeviceSubtype_AudioVisual_Synchronized.WallSounderModule_Link:
                            // WallSounderModule_Link throws like Thermal_Link, while the two other
                            // wall sounder subtypes build a WallSounderModel.
                            throw new ArgumentException(GettextHelper.Catalog.GetString("Invalid child device identifier"));

                        case DeviceSubtype_AudioVisual_Synchronized.Unknown:
                        default:
                            {
                                retVal = new UnknownChildDeviceModel(system.SystemID, 0, identifier);
                                break;
                            }
                    }
                    break;
                }

            case DeviceType.AudioVisual_NonSynchronized:
                {
                    // Every non-synchronized audio-visual subtype currently results in an
                    // UnknownChildDeviceModel.
                    DeviceSubtype_AudioVisual_NonSynchronized deviceSubtype = (DeviceSubtype_AudioVisual_NonSynchronized)DeviceIdentifierHelper.GetDeviceSubtype_Operational(identifier);
                    switch (deviceSubtype)
                    {
                        case DeviceSubtype_AudioVisual_NonSynchronized.Unknown:
                        default:
                            {
                                retVal = new UnknownChildDeviceModel(system.SystemID, 0, identifier);
                                break;
                            }
                    }
                    break;
                }

            case DeviceType.InputModule:
                {
                    DeviceSubtype_InputModule deviceSubtype = (DeviceSubtype_InputModule)DeviceIdentifierHelper.GetDeviceSubtype_Operational(identifier);
                    switch (deviceSubtype)
                    {
                        case DeviceSubtype_InputModule.Default:
                            retVal = new InputModuleModel(system.SystemID, 0);
                            break;

                        case DeviceSubtype_InputModule.KeySwitch:
                            retVal = new KeySwitchModel(system.SystemID, 0);
                            break;

                        case DeviceSubtype_InputModule.HushButton:
                            retVal = new HushButtonModel(system.SystemID, 0);
                            break;

                        case DeviceSubtype_InputModule.Unknown:
                        default:
                            {
                                retVal = new UnknownChildDeviceModel(system.SystemID, 0, identifier);
                                break;
                            }
                    }
                    break;
                }

            case DeviceType.OutputModule:
                {
                    DeviceSubtype_OutputModule deviceSubtype = (DeviceSubtype_OutputModule)DeviceIdentifierHelper.GetDeviceSubtype_Operational(identifier);
                    switch (deviceSubtype)
                    {
                        case DeviceSubtype_OutputModule.Out24V:
                            retVal = new OutputModule24VModel(system.SystemID, 0);
                            break;

                        case DeviceSubtype_OutputModule.Out220V:
                            retVal = new OutputModule220VModel(system.SystemID, 0);
                            break;

                        case DeviceSubtype_OutputModule.RemoteIndicator:
                            retVal = new RemoteIndicatorModel(system.SystemID, 0);
                            break;

                        case DeviceSubtype_OutputModule.DoorHolder:
                            // A door holder is modelled as an output module subtype, not under
                            // DeviceType.DoorHolder.
                            retVal = new DoorHolderModel(system.SystemID, 0);
                            break;

                        case DeviceSubtype_OutputModule.Unknown:
                        default:
                            {
                                retVal = new UnknownChildDeviceModel(system.SystemID, 0, identifier);
                                break;
                            }
                    }
                    break;
                }

            case DeviceType.AncillaryInputDevice:
                {
                    DeviceSubtype_AncillaryInputDevice deviceSubtype = (DeviceSubtype_AncillaryInputDevice)DeviceIdentifierHelper.GetDeviceSubtype_Operational(identifier);
                    switch (deviceSubtype)
                    {
                        case DeviceSubtype_AncillaryInputDevice.WaterLeakageDetector:
                            retVal = new WaterLeakageDetectorModel(system.SystemID, 0);
                            break;

                        case DeviceSubtype_AncillaryInputDevice.Unknown:
                        default:
                            {
                                retVal = new UnknownChildDeviceModel(system.SystemID, 0, identifier);
                                break;
                            }
                    }
                    break;
                }

            case DeviceType.AncillaryInputOutputDevice:
                {
                    // Like the non-synchronized and output ancillary branches, this one has only
                    // the unknown fallback.
                    DeviceSubtype_AncillaryInputOutputDevice deviceSubtype = (DeviceSubtype_AncillaryInputOutputDevice)DeviceIdentifierHelper.GetDeviceSubtype_Operational(identifier);
                    switch (deviceSubtype)
                    {
                        case DeviceSubtype_AncillaryInputOutputDevice.Unknown:
                        default:
                            {
                                retVal = new UnknownChildDeviceModel(system.SystemID, 0, identifier);
                                break;
                            }
                    }
                    break;
                }

            case DeviceType.AncillaryOutputDevice:
                {
                    DeviceSubtype_AncillaryOutputDevice deviceSubtype = (DeviceSubtype_AncillaryOutputDevice)DeviceIdentifierHelper.GetDeviceSubtype_Operational(identifier);
                    switch (deviceSubtype)
                    {
                        case DeviceSubtype_AncillaryOutputDevice.Unknown:
                        default:
                            {
                                retVal = new UnknownChildDeviceModel(system.SystemID, 0, identifier);
                                break;
                            }
                    }
                    break;
                }

            case DeviceType.SmartEvacuationLight_Synchronized:
                {
                    DeviceSubtype_SmartEvacuationLight_Synchronized deviceSubtype = (DeviceSubtype_SmartEvacuationLight_Synchronized)DeviceIdentifierHelper.GetDeviceSubtype_Operational(identifier);

                    // AdaptiveSign is tested before grouping because it has its own model class
                    // outside the dimmable and not-dimmable groups.
                    if (deviceSubtype == DeviceSubtype_SmartEvacuationLight_Synchronized.AdaptiveSign)
                    {
                        retVal = new AdaptiveSignModel(system.SystemID, 0);
                    }
                    else
                    {
                        // All other smart evacuation light subtypes are sorted into groups by
                        // DeviceSubtypeHelper; each of the two known groups gets one class, which
                        // receives the identifier to keep the exact subtype.
                        DeviceSubtype_SmartEvacuationLight_Group smartEvacuationLightGroup = DeviceSubtypeHelper.GetSmartEvacuationLightSubtypeGroup(deviceSubtype);
                        switch (smartEvacuationLightGroup)
                        {
                            case DeviceSubtype_SmartEvacuationLight_Group.NotDimmable:
                                retVal = new ControlGearModuleNotDimmableModel(system.SystemID, 0, identifier);
                                break;

                            case DeviceSubtype_SmartEvacuationLight_Group.Dimmable:
                                retVal = new ControlGearModuleDimmableModel(system.SystemID, 0, identifier);
                                break;

                            // Any group other than NotDimmable or Dimmable falls back to an
                            // unknown model instead of throwing.
                            default:
                                retVal = new UnknownChildDeviceModel(system.SystemID, 0, identifier);
                                break;
                        }
                    }
                    break;
                }

            // Besides the two None values, every type with no case above lands here and throws,
            // including FireDetector_AudioVisual and InputOutputModule, which _CreateInstance does
            // handle.
            case DeviceType.None_00:
            case DeviceType.None_FF:
            default:
                throw new ArgumentException(GettextHelper.Catalog.GetString("Invalid child device identifier"));
        }

        // Every path that reaches here has assigned retVal, because each switch default either
        // assigns or throws.
        return retVal;
    }


    /// <summary>
    /// Dispatches on device type alone to a per-type helper, passing the expander and device
    /// numbers through unchanged. A type without a case, including the None values, makes it return
    /// null instead of throwing, and CreateInstance relies on that.
    /// </summary>
    private static ChildDeviceModel _CreateInstance(DeviceIdentifier identifier, byte expanderNumber, byte deviceNumber)
    {
        DeviceType deviceType = DeviceIdentifierHelper.GetDeviceType(identifier);
        switch (deviceType)
        {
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

        return null;
    }

    /// <summary>
    /// Returns an independent copy of the model, of the same class.
    /// </summary>
    public static ChildDeviceModel CreateCopy(ChildDeviceModel source) => (ChildDeviceModel)source.Clone();

    /// <summary>
    /// Builds a model from one row of an expander's device table. Byte 0 of indexRowData holds the
    /// device type; an empty type returns null before byte 1 is read. Otherwise indexRowData needs
    /// at least two bytes. detailsRowData is optional and goes to SetData unchanged, possibly null.
    /// </summary>
    public static ChildDeviceModel CreateInstance(byte expanderNumber, UInt16 rowIndex, byte[] indexRowData, byte[]? detailsRowData = null)
    {
        // The raw byte is cast straight to DeviceType without a range check, so any byte value
        // reaches the IsEmpty test and the later dispatch.
        DeviceType deviceType = (DeviceType)indexRowData[0];

        if (DeviceTypeHelper.IsEmpty(deviceType))
        {
            return null;
        }

        // Byte 1 of the row becomes the identifier's second part; the third part is fixed at 0
        // here.
        DeviceIdentifier identifier = DeviceIdentifierHelper.GetIdentifier(deviceType, indexRowData[1], 0);
        // Row indexes are zero-based and device numbers start at 1: row 0 gives device 1 and row 4
        // gives device 5. In the default unchecked context the byte cast wraps, so row 255 gives 0
        // and row 300 gives 45.
        byte deviceNumber = (byte)(rowIndex + 1);

        // Unlike CreateDevice, this path goes through the per-type helpers, so the expander and
        // device numbers come from the table position instead of being 0.
        ChildDeviceModel retVal = _CreateInstance(identifier, expanderNumber, deviceNumber);
        // A null result, from an empty row or an unhandled type, is returned as is, so callers
        // must expect null in both cases. SetData is called only on a real model.
        if (retVal != null)
        {
            retVal.SetData(indexRowData, detailsRowData);
        }

        return retVal;
    }

    /// <summary>
    /// The link index is the low two bits of the first details byte, so it is always 0 to 3. For
    /// example, 0xB6 masked with 0x03 gives 2. Convert.ToByte cannot overflow because the masked
    /// value never exceeds 3.
    /// </summary>
    public static byte GetLinkIndex(byte[] detailsRowData)
    {
        return Convert.ToByte(detailsRowData[0] & 0x03);
    }

    /// <summary>
    /// Changes the caller's array in place. The array needs at least one element, and the upper six
    /// bits of byte 0 are preserved.
    /// </summary>
    public static void SetLinkIndex(byte[] detailsRowData, byte linkIndex)
    {
        // Clearing the two low bits first makes the OR below replace the old link index instead of
        // merging with it. For example, 0xB6 becomes 0xB4, and OR with link index 1 gives 0xB5.
        detailsRowData[0] &= 0xFC;
        // Masking the argument keeps higher bits of linkIndex out of the other fields, so a value
        // of 5 is stored as 1.
        detailsRowData[0] |= Convert.ToByte(linkIndex & 0x03);
    }

}
