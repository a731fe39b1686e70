/*
 * Defines the synchronized audio-visual child device models (base sounder, base sounder beacon and
 * beacon) and a helper that builds them from a device identifier. The abstract base class sets the
 * default LED and wall-tamper settings for the family, and each sealed model can replace those
 * defaults. Each model has three constructors: one for a new device with system and child IDs, a
 * copy constructor used by Clone, and an internal one taking expander and device numbers that only
 * the helper calls. The helper checks the device type, maps the operational subtype to a model,
 * and lists the identifiers it offers for selection.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes.ChildDevices;

using static GalraDor.TaurusConfigurator.Data.GettextHelper;

namespace GalraDor.TaurusConfigurator.Data.Models.ChildDevices.AudioVisual_Synchronized
{
    /// <summary>
    /// Red and white base sounder beacons share this one class. Their tamper handling uses the
    /// intrusion bit instead of the wall bit set by the abstract base.
    /// </summary>
    public sealed class BaseSounderBeaconModel : ChildDeviceModel_AudioVisual_Synchronized
    {
        #region Default Params

        /// <summary>
        /// Replaces the base default, WallTamperEnabled, so a new beacon starts with only the
        /// intrusion tamper bit set.
        /// </summary>
        protected override TamperSettingsFlags DEFAULT_TAMPER_CONFIGURATION
            => TamperSettingsFlags.IntrusionTamperEnabled;

        /// <summary>
        /// Hides the base wall-tamper property, so the UI toggle works on the intrusion bit alone.
        /// </summary>
        public override bool IsTamperEnabled
        {
            get => TamperConfiguration.HasFlag(TamperSettingsFlags.IntrusionTamperEnabled);
            set
            {
                // OR sets the bit and AND with its complement clears it, leaving the other tamper
                // bits unchanged. For example, with Wall|Intrusion set, writing false leaves only
                // Wall.
                if (value)
                {
                    TamperConfiguration |= TamperSettingsFlags.IntrusionTamperEnabled;
                }
                else
                {
                    TamperConfiguration &= ~TamperSettingsFlags.IntrusionTamperEnabled;
                }
            }
        }

        #endregion

        /// <summary>
        /// The assert runs only in debug builds. A release build accepts any identifier the base
        /// accepts.
        /// </summary>
        public BaseSounderBeaconModel(int systemID, int childDeviceID, DeviceIdentifier identifier) : base(systemID, childDeviceID, identifier)
        {
            Debug.Assert(identifier == DeviceIdentifier.AudioVisual_Synchronized_BaseSounderBeacon_Red
                || identifier == DeviceIdentifier.AudioVisual_Synchronized_BaseSounderBeacon_White);
        }

        public BaseSounderBeaconModel(BaseSounderBeaconModel source) : base(source)
        {
        }

        /// <summary>
        /// No identifier is passed here, so the red and white subtypes end up as the same class.
        /// </summary>
        internal BaseSounderBeaconModel(byte expanderNumber, byte deviceNumber) : base(expanderNumber, deviceNumber)
        {
        }

        /// <summary>
        /// Uses the copy constructor, so a clone has the same runtime type as the original.
        /// </summary>
        public override DeviceModel Clone()
            => new BaseSounderBeaconModel(this);
    }

    /// <summary>
    /// Overrides tamper the same way as the beacon model above: defaults and toggle both use the
    /// intrusion bit. The identifier is fixed in the public constructor.
    /// </summary>
    public sealed class BaseSounderModel : ChildDeviceModel_AudioVisual_Synchronized
    {
        #region Default Params

        protected override TamperSettingsFlags DEFAULT_TAMPER_CONFIGURATION
            => TamperSettingsFlags.IntrusionTamperEnabled;

        public override bool IsTamperEnabled
        {
            get => TamperConfiguration.HasFlag(TamperSettingsFlags.IntrusionTamperEnabled);
            set
            {
                if (value)
                {
                    TamperConfiguration |= TamperSettingsFlags.IntrusionTamperEnabled;
                }
                else
                {
                    TamperConfiguration &= ~TamperSettingsFlags.IntrusionTamperEnabled;
                }
            }
        }

        #endregion

        public BaseSounderModel(int systemID, int childDeviceID) : base(systemID, childDeviceID, DeviceIdentifier.AudioVisual_Synchronized_BaseSounder)
        {
        }

        public BaseSounderModel(BaseSounderModel source) : base(source)
        {
        }

        internal BaseSounderModel(byte expanderNumber, byte deviceNumber) : base(expanderNumber, deviceNumber)
        {
        }

        public override DeviceModel Clone()
            => new BaseSounderModel(this);
    }

    /// <summary>
    /// Keeps the base defaults, so its tamper toggle works on the wall-tamper bit.
    /// </summary>
    public sealed class BeaconModel : ChildDeviceModel_AudioVisual_Synchronized
    {
        public BeaconModel(int systemID, int childDeviceID) : base(systemID, childDeviceID, DeviceIdentifier.AudioVisual_Synchronized_Beacon)
        {
        }

        public BeaconModel(BeaconModel source) : base(source)
        {
        }

        internal BeaconModel(byte expanderNumber, byte deviceNumber) : base(expanderNumber, deviceNumber)
        {
        }

        public override DeviceModel Clone()
            => new BeaconModel(this);
    }

    /// <summary>
    /// Shared defaults for the family: fault LED plus tamper relation, and wall tamper only.
    /// Subclasses may override any of these.
    /// </summary>
    public abstract class ChildDeviceModel_AudioVisual_Synchronized : ChildDeviceModel_Output
    {
        #region Default Params

        protected override LedSettingsFlags DEFAULT_OTHER_LED_CONFIGURATION
            => LedSettingsFlags.FaultEnabled | LedSettingsFlags.TamperRelationEnabled;

        protected override TamperSettingsFlags DEFAULT_TAMPER_CONFIGURATION
            => TamperSettingsFlags.WallTamperEnabled;

        #endregion

        /// <summary>
        /// HasFlag is true only when the wall bit is set. Setting the property leaves the other
        /// tamper bits unchanged.
        /// </summary>
        public override bool IsTamperEnabled
        {
            get => TamperConfiguration.HasFlag(TamperSettingsFlags.WallTamperEnabled);
            set
            {
                if (value)
                    TamperConfiguration |= TamperSettingsFlags.WallTamperEnabled;
                else
                    TamperConfiguration &= ~TamperSettingsFlags.WallTamperEnabled;
            }
        }

        public ChildDeviceModel_AudioVisual_Synchronized(int systemID, int childDeviceID, DeviceIdentifier identifier) : base(systemID, childDeviceID, identifier)
        {
            Debug.Assert(identifier.GetDeviceType() == DeviceType.AudioVisual_Synchronized);
        }

        public ChildDeviceModel_AudioVisual_Synchronized(ChildDeviceModel_AudioVisual_Synchronized source) : base(source)
        {
        }

        protected ChildDeviceModel_AudioVisual_Synchronized(byte expanderNumber, byte deviceNumber) : base(expanderNumber, deviceNumber)
        {
        }
    }

    internal static class ChildDeviceModel_AudioVisual_Synchronized_Helper
    {
        /// <summary>
        /// Fails fast with a localised ArgumentException when the identifier belongs to another
        /// device type. Otherwise the operational subtype picks the model to build.
        /// </summary>
        internal static ChildDeviceModel CreateDevice(DeviceIdentifier identifier, byte expanderNumber, byte deviceNumber)
        {
            if (!(identifier.GetDeviceType() == DeviceType.AudioVisual_Synchronized))
                throw new ArgumentException(Catalog.GetString("Invalid child device identifier"));

            var subtypeOperational = (DeviceSubtype_AudioVisual_Synchronized)identifier.GetDeviceSubtype_Operational();
            switch (subtypeOperational)
            {
                // A link subtype is rejected the same way as a wrong device type, with no model
                // created.
                case DeviceSubtype_AudioVisual_Synchronized.WallSounderModule_Link:
                    throw new ArgumentException(Catalog.GetString("Invalid child device identifier"));
                //WallSounder Module
                case DeviceSubtype_AudioVisual_Synchronized.WallSounderModule_Sounder:
                case DeviceSubtype_AudioVisual_Synchronized.WallSounderModule_SounderBeacon:
                    return new WallSounderModel(expanderNumber, deviceNumber);
                //Base Sounder
                case DeviceSubtype_AudioVisual_Synchronized.BaseSounder:
                    return new BaseSounderModel(expanderNumber, deviceNumber);
                //Base Sounder Beacon
                case DeviceSubtype_AudioVisual_Synchronized.BaseSounderBeacon_Red:
                case DeviceSubtype_AudioVisual_Synchronized.BaseSounderBeacon_White:
                    return new BaseSounderBeaconModel(expanderNumber, deviceNumber);
                //Beacon
                case DeviceSubtype_AudioVisual_Synchronized.Beacon:
                    return new BeaconModel(expanderNumber, deviceNumber);
                // Subtypes with no case here give an UnknownChildDeviceModel instead of throwing,
                // so the device is still represented.
                default:
                    return new UnknownChildDeviceModel(identifier, expanderNumber, deviceNumber);
            }
        }

        /// <summary>
        /// Returns a new list on each call, holding seven fixed identifiers in a set order that
        /// callers see as given.
        /// </summary>
        internal static IEnumerable<DeviceIdentifier> GetAvailableDevices()
        {
            var list = new List<DeviceIdentifier>()
            {
                DeviceIdentifier.AudioVisual_Synchronized_WallSounderModule_Sounder,
                DeviceIdentifier.AudioVisual_Synchronized_WallSounderModule_SounderBeacon,
                DeviceIdentifier.AudioVisual_Synchronized_WallSounderModule_Sounder_White,
                DeviceIdentifier.AudioVisual_Synchronized_WallSounderModule_SounderBeacon_White,
                DeviceIdentifier.AudioVisual_Synchronized_BaseSounder,
                DeviceIdentifier.AudioVisual_Synchronized_BaseSounderBeacon_Red,
                DeviceIdentifier.AudioVisual_Synchronized_BaseSounderBeacon_White,
            };

            return list;
        }
    }
}
