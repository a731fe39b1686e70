/*
 * Multi-criteria fire detector that combines both channels: the optical channel over
 * RawParameter01 and the thermal channel over RawParameter02 of the same model. Its overrides of
 * all four DEFAULT_ properties supply the values the channels write when they are created with
 * defaults. The public properties expose the sensitivity for reading and writing and the thermal
 * class for reading only. GetDictionaryEntries extends the base entry list with the optical byte.
 */
using GalraDor.TaurusConfigurator.Data.DataTypes.ChildDeviceDictionary;
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes.ChildDevices;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes.ChildDevices.FireDetectors;
using System.Collections.Generic;

namespace GalraDor.TaurusConfigurator.Data.Models.ChildDevices.FireDetectors
{
    public sealed class MultiCriteriaDetectorModel : ChildDeviceModel_FireDetector,
                                                     IMulticriteriaDetectorProperties
    {
        private readonly OpticalChannelData _opticalChannel;
        private readonly ThermalChannelData _thermalChannel;

        /// <summary>
        /// Together with DEFAULT_OPTICAL_CONFIGURATION, this gives the defaults that the optical
        /// channel writes into RawParameter01 when setDefaultValues is true.
        /// </summary>
        protected override OpticalSensitivity DEFAULT_OPTICAL_SENSITIVITY
        {
            get
            {
                return OpticalSensitivity.Normal;
            }
        }

        protected override OpticalChannelSettingsFlags DEFAULT_OPTICAL_CONFIGURATION
        {
            get
            {
                return OpticalChannelSettingsFlags.ChannelEnabled | OpticalChannelSettingsFlags.DoubleAngleEnabled;
            }
        }

        /// <summary>
        /// The thermal channel reads this when setDefaultValues is true. The class goes into bits
        /// 1–2 of RawParameter02, and the two flags below go into bits 0 and 3.
        /// </summary>
        protected override ThermalClass DEFAULT_THERMAL_CLASS
        {
            get
            {
                return ThermalClass.A1R;
            }
        }

        protected override ThermalChannelSettingsFlags DEFAULT_THERMAL_CONFIGURATION
        {
            get
            {
                return ThermalChannelSettingsFlags.ChannelEnabled | ThermalChannelSettingsFlags.DifferentialChannelEnabled;
            }
        }

        public OpticalSensitivity OpticalSensitivity
        {
            get
            {
                return _opticalChannel.OpticalSensitivity;
            }
            set
            {
                _opticalChannel.OpticalSensitivity = value;
            }
        }

        /// <summary>
        /// This property has no setter, so this class offers no way to change the thermal class
        /// after creation.
        /// </summary>
        public ThermalClass ThermalClass
        {
            get
            {
                return _thermalChannel.ThermalClass;
            }
        }

        /// <summary>
        /// Creates both channels with defaults, so RawParameter01 and RawParameter02 are
        /// overwritten with this model's default values.
        /// </summary>
        public MultiCriteriaDetectorModel(int systemID, int childDeviceID)
            : base(systemID, childDeviceID, DeviceIdentifier.FireDetector_MultiCriteria)
        {
            _opticalChannel = new OpticalChannelData(this, setDefaultValues: true);
            _thermalChannel = new ThermalChannelData(this, setDefaultValues: true);
        }

        /// <summary>
        /// Passes false so that the channel objects wrap the parameter bytes this object holds
        /// after base(source), instead of resetting them.
        /// </summary>
        public MultiCriteriaDetectorModel(MultiCriteriaDetectorModel source)
            : base(source)
        {
            _opticalChannel = new OpticalChannelData(this, setDefaultValues: false);
            _thermalChannel = new ThermalChannelData(this, setDefaultValues: false);
        }

        /// <summary>
        /// The fire-detector factory uses this constructor; like the public one, it writes the
        /// defaults into both bytes.
        /// </summary>
        internal MultiCriteriaDetectorModel(byte expanderNumber, byte deviceNumber)
            : base(expanderNumber, deviceNumber)
        {
            _opticalChannel = new OpticalChannelData(this, setDefaultValues: true);
            _thermalChannel = new ThermalChannelData(this, setDefaultValues: true);
        }

        /// <summary>
        /// Copies the base entries into a new list and appends one Parameter01 entry that holds the
        /// whole optical byte; this method adds no entry for RawParameter02.
        /// </summary>
        public override IEnumerable<ChildDeviceDictionaryEntry> GetDictionaryEntries()
        {
            IEnumerable<ChildDeviceDictionaryEntry> dictionaryEntries = base.GetDictionaryEntries();

            List<ChildDeviceDictionaryEntry> properData = new List<ChildDeviceDictionaryEntry>(dictionaryEntries);

            ChildDeviceDictionaryEntry entry = new ChildDeviceDictionaryEntry()
            {
                Register = ChildDeviceDictionaryRegister.Parameter01,
                Value = _opticalChannel.RawData
            };

            properData.Add(entry);

            return properData;
        }

        /// <summary>
        /// Builds through the copy constructor, so the clone's channels are created without
        /// defaults.
        /// </summary>
        public override DeviceModel Clone()
        {
            return new MultiCriteriaDetectorModel(this);
        }
    }
}
