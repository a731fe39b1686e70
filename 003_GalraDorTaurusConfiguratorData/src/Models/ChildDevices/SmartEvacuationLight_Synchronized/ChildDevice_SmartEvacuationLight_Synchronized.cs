/*
 * Builds the synchronized smart evacuation light child models from an identifier and defines three
 * sealed models: adaptive sign, dimmable control gear and non-dimmable control gear. The helper
 * first rejects wrong device types, then tests for the adaptive sign subtype, and only then asks
 * for the subtype group to choose between the dimmable and non-dimmable models. Unlike the other
 * families, it never returns an unknown model. Each model has a new-device constructor, a copy
 * constructor used by Clone, and an internal constructor for the helper.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;

using static GalraDor.TaurusConfigurator.Data.GettextHelper;

namespace GalraDor.TaurusConfigurator.Data.Models.ChildDevices.SmartEvacuationLight_Synchronized
{
    internal static class ChildDeviceModel_SmartEvacuationLight_Synchronized_Helper
    {
        internal static ChildDeviceModel CreateDevice(DeviceIdentifier identifier, byte expanderNumber, byte deviceNumber)
        {
            if (!(identifier.GetDeviceType() == DeviceType.SmartEvacuationLight_Synchronized))
                throw new ArgumentException(Catalog.GetString("Invalid child device identifier"));

            // The adaptive sign check comes first, so that subtype returns before any group
            // lookup.
            DeviceSubtype_SmartEvacuationLight_Synchronized subtypeOperational = (DeviceSubtype_SmartEvacuationLight_Synchronized)identifier.GetDeviceSubtype_Operational();

            //Adaptive Sign
            if (subtypeOperational == DeviceSubtype_SmartEvacuationLight_Synchronized.AdaptiveSign)
                return new AdaptiveSignModel(expanderNumber, deviceNumber);

            // Only the Dimmable group gives the dimmable model. Any other group result, including
            // one for an unexpected subtype, falls through to the non-dimmable model.
            DeviceSubtype_SmartEvacuationLight_Group group = DeviceSubtypeHelper.GetSmartEvacuationLightSubtypeGroup(subtypeOperational);

            //Control Gear Module Dimmable
            if (group == DeviceSubtype_SmartEvacuationLight_Group.Dimmable)
                return new ControlGearModuleDimmableModel(expanderNumber, deviceNumber);

            //Control Gear Module NotDimmable
            return new ControlGearModuleNotDimmableModel(expanderNumber, deviceNumber);
        }

        /// <summary>
        /// Returns an empty list, so no model here is offered for selection.
        /// </summary>
        internal static IEnumerable<DeviceIdentifier> GetAvailableDevices()
        {
            var list = new List<DeviceIdentifier>();

            return list;
        }
    }

    /// <summary>
    /// The identifier is fixed in the public constructor, so callers pass only IDs.
    /// </summary>
    public sealed class AdaptiveSignModel : ChildDeviceModel_SmartEvacuationLight_Synchronized
    {
        public AdaptiveSignModel(int systemID, int childDeviceID) : base(systemID, childDeviceID, DeviceIdentifier.SmartEvacuationLight_Synchronized_AdaptiveSign)
        {
        }

        public AdaptiveSignModel(AdaptiveSignModel source) : base(source)
        {
        }

        internal AdaptiveSignModel(byte expanderNumber, byte deviceNumber) : base(expanderNumber, deviceNumber)
        {
        }

        public override DeviceModel Clone()
            => new AdaptiveSignModel(this);
    }

    public sealed class ControlGearModuleDimmableModel : ChildDeviceModel_SmartEvacuationLight_Synchronized
    {
        /// <summary>
        /// The assert checks the identifier only in debug builds, through
        /// IsSmartEvacuationLight_Dimmable.
        /// </summary>
        public ControlGearModuleDimmableModel(int systemID, int childDeviceID, DeviceIdentifier identifier) : base(systemID, childDeviceID, identifier)
        {
            Debug.Assert(identifier.IsSmartEvacuationLight_Dimmable());
        }

        public ControlGearModuleDimmableModel(ControlGearModuleDimmableModel source) : base(source)
        {
        }

        /// <summary>
        /// Used by the helper after the group lookup. No identifier is passed, so the exact
        /// dimmable subtype is not recorded here.
        /// </summary>
        internal ControlGearModuleDimmableModel(byte expanderNumber, byte deviceNumber) : base(expanderNumber, deviceNumber)
        {
        }

        public override DeviceModel Clone()
            => new ControlGearModuleDimmableModel(this);
    }

    public sealed class ControlGearModuleNotDimmableModel : ChildDeviceModel_SmartEvacuationLight_Synchronized
    {
        /// <summary>
        /// The assert, active only in debug builds, requires a non-dimmable identifier.
        /// </summary>
        public ControlGearModuleNotDimmableModel(int systemID, int childDeviceID, DeviceIdentifier identifier) : base(systemID, childDeviceID, identifier)
        {
            Debug.Assert(identifier.IsSmartEvacuationLight_NotDimmable());
        }

        public ControlGearModuleNotDimmableModel(ControlGearModuleNotDimmableModel source) : base(source)
        {
        }

        internal ControlGearModuleNotDimmableModel(byte expanderNumber, byte deviceNumber) : base(expanderNumber, deviceNumber)
        {
        }

        /// <summary>
        /// Uses the copy constructor, so the clone keeps this runtime type.
        /// </summary>
        public override DeviceModel Clone()
            => new ControlGearModuleNotDimmableModel(this);
    }
}
