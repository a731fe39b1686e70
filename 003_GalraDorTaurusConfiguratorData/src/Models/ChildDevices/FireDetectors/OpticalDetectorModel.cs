/*
 * Optical-only fire detector. It wraps RawParameter01 in an optical channel, supplies the default
 * sensitivity and flags for it, exposes the sensitivity as a read-write property and adds that
 * byte to the dictionary entries. It creates no thermal channel, so the thermal DEFAULT_
 * properties, which throw in the base, are never read.
 */
using GalraDor.TaurusConfigurator.Data.DataTypes.ChildDeviceDictionary;
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes.ChildDevices;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes.ChildDevices.FireDetectors;
using System.Collections.Generic;

namespace GalraDor.TaurusConfigurator.Data.Models.ChildDevices.FireDetectors
{
    public sealed class OpticalDetectorModel : ChildDeviceModel_FireDetector,
                                               IOpticalDetectorProperties
    {
        private readonly OpticalChannelData _opticalChannel;

        /// <summary>
        /// Normal sensitivity and the channel-enabled plus double-angle flags are written into
        /// RawParameter01 when the channel is built with defaults.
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
        /// Both directions go through the channel, so setting the sensitivity changes only bits 1–2
        /// of RawParameter01.
        /// </summary>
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

        public OpticalDetectorModel(int systemID, int childDeviceID)
            : base(systemID, childDeviceID, DeviceIdentifier.FireDetector_Optical)
        {
            _opticalChannel = new OpticalChannelData(this, setDefaultValues: true);
        }

        /// <summary>
        /// Passing false keeps the byte held after base(source) instead of resetting it to
        /// defaults.
        /// </summary>
        public OpticalDetectorModel(OpticalDetectorModel source)
            : base(source)
        {
            _opticalChannel = new OpticalChannelData(this, setDefaultValues: false);
        }

        internal OpticalDetectorModel(byte expanderNumber, byte deviceNumber)
            : base(expanderNumber, deviceNumber)
        {
            _opticalChannel = new OpticalChannelData(this, setDefaultValues: true);
        }

        /// <summary>
        /// The base entries come first, followed by one Parameter01 entry that carries the whole
        /// optical byte, flags and sensitivity bits together.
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

        public override DeviceModel Clone()
        {
            return new OpticalDetectorModel(this);
        }
    }
}
