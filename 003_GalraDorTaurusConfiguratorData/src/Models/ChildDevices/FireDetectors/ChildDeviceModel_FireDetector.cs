/*
 * Base for fire detector models. It makes wall tamper the default tamper setting and declares
 * virtual defaults for optical sensitivity, optical flags, thermal class and thermal flags, which
 * subclasses override. The nested OpticalChannelData and ThermalChannelData views keep no state of
 * their own; they pack and unpack fields in the owner's RawParameter01 and RawParameter02 bytes. A
 * subclass creates the views in its constructor, passing true to write its defaults or false to
 * keep the bytes already present.
 */
using System.Diagnostics;

using GalraDor.TaurusConfigurator.Data.DataTypes.ChildDeviceDictionary;
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes.ChildDevices;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes.ChildDevices.FireDetectors;


namespace GalraDor.TaurusConfigurator.Data.Models.ChildDevices.FireDetectors {
   public abstract class ChildDeviceModel_FireDetector : ChildDeviceModel_Input {

      protected override TamperSettingsFlags DEFAULT_TAMPER_CONFIGURATION => TamperSettingsFlags.WallTamperEnabled;

      /// <summary>
      /// These zero defaults are read through the owner only when a channel view is created with
      /// defaults, so overrides in the concrete class take effect.
      /// </summary>
      protected virtual OpticalSensitivity DEFAULT_OPTICAL_SENSITIVITY => default(OpticalSensitivity);
      protected virtual OpticalChannelSettingsFlags DEFAULT_OPTICAL_CONFIGURATION => default(OpticalChannelSettingsFlags);

      protected virtual ThermalClass DEFAULT_THERMAL_CLASS => default(ThermalClass);
      protected virtual ThermalChannelSettingsFlags DEFAULT_THERMAL_CONFIGURATION => default(ThermalChannelSettingsFlags);

      public override bool IsTamperEnabled {
         // Only the wall-tamper bit is changed; other TamperConfiguration flags are preserved.
         get => TamperConfiguration.HasFlag(TamperSettingsFlags.WallTamperEnabled);
         set {
            if (value)
               TamperConfiguration |= TamperSettingsFlags.WallTamperEnabled;
            else
               TamperConfiguration &= ~TamperSettingsFlags.WallTamperEnabled;
         }
      }

      public ChildDeviceModel_FireDetector(int systemID, int childDeviceID, DeviceIdentifier identifier)
         : base(systemID, childDeviceID, identifier) {
         Debug.Assert(identifier.GetDeviceType() == DeviceType.FireDetector);
      }

      public ChildDeviceModel_FireDetector(ChildDeviceModel_FireDetector source)
         : base(source) {
      }

      protected ChildDeviceModel_FireDetector(byte expanderNumber, byte deviceNumber)
         : base(expanderNumber, deviceNumber) {
      }

      protected class OpticalChannelData {

         /// <summary>
         /// Bits 0 and 3 hold the optical flags and bits 1 and 2 hold the sensitivity, so the two
         /// masks never overlap.
         /// </summary>
         private const int OPTICAL_CHANNEL_OTHER_SETTINGS_MASK = 0b_0000_1001;

         private const int OPTICAL_CHANNEL_SENSITIVITY_OFFSET = 1;
         private const int OPTICAL_CHANNEL_SENSITIVITY_MASK = 0b_0000_0110;

         private readonly ChildDeviceModel_FireDetector _owner;

         public byte RawData {
            // Reads and writes go straight to the owner's RawParameter01, so every view over the
            // same owner sees the same byte.
            get => _owner.RawParameter01;
            private set => _owner.RawParameter01 = value;
         }

         public OpticalChannelData(ChildDeviceModel_FireDetector owner, bool setDefaultValues) {

            Debug.Assert(owner != null);
            _owner = owner;

            if (setDefaultValues) {

               // The byte is cleared first because the two setters below rewrite only their own
               // masked bits, which would otherwise leave stale bits in place.
               RawData = 0;
               OpticalSensitivity = owner.DEFAULT_OPTICAL_SENSITIVITY;
               Others = owner.DEFAULT_OPTICAL_CONFIGURATION;

            }
         }

         internal OpticalChannelSettingsFlags Others {
            get => (OpticalChannelSettingsFlags)(byte)(RawData & OPTICAL_CHANNEL_OTHER_SETTINGS_MASK);
            set {
               // Clears bits 0 and 3, then ORs the flags in without masking, so a flag value must
               // use only those bits or it would also change the sensitivity bits.
               RawData &= unchecked((byte)~OPTICAL_CHANNEL_OTHER_SETTINGS_MASK);
               RawData |= (byte)value;
            }
         }

         internal OpticalSensitivity OpticalSensitivity {
            get {
               // Example: RawData 0b_0000_0101 masked gives 0b_0100, and shifting right by one
               // gives sensitivity value 2.
               byte temp = (byte)((RawData & OPTICAL_CHANNEL_SENSITIVITY_MASK) >> OPTICAL_CHANNEL_SENSITIVITY_OFFSET);
               return (OpticalSensitivity)temp;
            }
            set {
               // The value is shifted but not masked, so it must fit in two bits (0 to 3). Value 2
               // becomes 0b_0100 and is ORed in after bits 1 and 2 are cleared.
               byte temp = (byte)((byte)value << OPTICAL_CHANNEL_SENSITIVITY_OFFSET);
               RawData &= unchecked((byte)~OPTICAL_CHANNEL_SENSITIVITY_MASK);
               RawData |= temp;
            }
         }
      }

      protected class ThermalChannelData {

         /// <summary>
         /// Same layout as the optical byte, applied to the owner's RawParameter02: flags in bits 0
         /// and 3, thermal class in bits 1 and 2.
         /// </summary>
         private const int THERMAL_CHANNEL_OTHER_SETTINGS_MASK = 0b_0000_1001;

         private const int THERMAL_CHANNEL_CLASS_OFFSET = 1;
         private const int THERMAL_CHANNEL_CLASS_MASK = 0b_0000_0110;

         private readonly ChildDeviceModel_FireDetector _owner;

         public byte RawData {
            get => _owner.RawParameter02;
            private set => _owner.RawParameter02 = value;
         }

         public ThermalChannelData(ChildDeviceModel_FireDetector owner, bool setDefaultValues) {

            Debug.Assert(owner != null);
            _owner = owner;

            if (setDefaultValues) {

               // Reset first so that only the default class and flags remain. The defaults come
               // from the owner's virtual properties, so a subclass can derive its class from the
               // device subtype.
               RawData = 0;
               ThermalClass = owner.DEFAULT_THERMAL_CLASS;
               Others = owner.DEFAULT_THERMAL_CONFIGURATION;

            }
         }

         internal ThermalChannelSettingsFlags Others {
            get => (ThermalChannelSettingsFlags)(byte)(RawData & THERMAL_CHANNEL_OTHER_SETTINGS_MASK);
            set {
               // As with the optical flags, the value is ORed in unmasked and must use only bits 0
               // and 3.
               RawData &= unchecked((byte)~THERMAL_CHANNEL_OTHER_SETTINGS_MASK);
               RawData |= (byte)value;
            }
         }

         internal ThermalClass ThermalClass {
            get {
               byte temp = (byte)((RawData & THERMAL_CHANNEL_CLASS_MASK) >> THERMAL_CHANNEL_CLASS_OFFSET);
               return (ThermalClass)temp;
            }
            set {
               // Example: class value 3 becomes 0b_0110. A value above 3 would spill into bit 3,
               // the flag area.
               byte temp = (byte)((byte)value << THERMAL_CHANNEL_CLASS_OFFSET);
               RawData &= unchecked((byte)~THERMAL_CHANNEL_CLASS_MASK);
               RawData |= temp;
            }
         }
      }
   }
}
