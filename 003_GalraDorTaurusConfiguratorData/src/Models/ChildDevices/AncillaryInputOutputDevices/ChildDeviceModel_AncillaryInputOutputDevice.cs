/*
 * Sets the factory defaults for ancillary input/output devices and treats tamper on/off as one bit
 * of TamperConfiguration. The overridden DEFAULT_ properties give these LED defaults: FaultEnabled
 * plus TamperRelationEnabled. Alarms default to Disabled and tamper to WallTamperEnabled, so a new
 * device starts with wall tamper on and alarms off. IsTamperEnabled reads and writes only the
 * WallTamperEnabled bit. The three constructors cover three cases: a new device built from an
 * identifier, a copy of another device, and a device already known by expander and device number.
 * All three hand straight to the base class.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes.ChildDevices;

namespace GalraDor.TaurusConfigurator.Data.Models.ChildDevices.AncillaryInputOutputDevices
{
    /// <summary>
    /// Base class for ancillary input/output devices
    /// </summary>
    public abstract class ChildDeviceModel_AncillaryInputOutputDevice : ChildDeviceModel_InputOutput
    {
        /// <summary>
        /// Default value of OtherLedConfiguration
        /// </summary>
        protected override LedSettingsFlags DEFAULT_OTHER_LED_CONFIGURATION => LedSettingsFlags.FaultEnabled | LedSettingsFlags.TamperRelationEnabled;

        /// <summary>
        /// Default value of AlarmConfiguration
        /// </summary>
        protected override AlarmSettingsFlags DEFAULT_ALARM_CONFIGURATION => AlarmSettingsFlags.Disabled;

        /// <summary>
        /// Default value of TamperConfiguration
        /// </summary>
        protected override TamperSettingsFlags DEFAULT_TAMPER_CONFIGURATION => TamperSettingsFlags.WallTamperEnabled;

        /// <summary>
        /// Let you enable or disable the tamper function of the device
        /// </summary>
        public override bool IsTamperEnabled
        {
            // Reports true whenever the WallTamperEnabled bit is present, whatever other bits
            // TamperConfiguration also holds.
            get => TamperConfiguration.HasFlag(TamperSettingsFlags.WallTamperEnabled);
            set
            {
                // OR sets that bit and AND with its complement clears it, so every other
                // TamperSettingsFlags bit keeps its value. For example, with WallTamperEnabled and
                // one other bit set, writing false leaves only the other bit, and writing true
                // brings back both. Writing the same value twice changes nothing.
                if (value)
                    TamperConfiguration |= TamperSettingsFlags.WallTamperEnabled;
                else
                    TamperConfiguration &= ~TamperSettingsFlags.WallTamperEnabled;
            }
        }

        /// <summary>
        /// Constructor for a not till-now mapped device
        /// </summary>
        /// <param name="systemID">System ID</param>
        /// <param name="childDeviceID">System-wide unique ID</param>
        /// <param name="identifier">The pre-known identifier of the device</param>
        public ChildDeviceModel_AncillaryInputOutputDevice(int systemID, int childDeviceID, DeviceIdentifier identifier) : base(systemID, childDeviceID, identifier)
        {
            // Debug.Assert is compiled only into DEBUG builds, so a release build accepts an
            // identifier of another device type without complaint.
            Debug.Assert(identifier.GetDeviceType() == DeviceType.AncillaryInputOutputDevice);
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="source">The device to copy</param>
        public ChildDeviceModel_AncillaryInputOutputDevice(ChildDeviceModel_AncillaryInputOutputDevice source) : base(source)
        {
        }

        /// <summary>
        /// Constructor for already till-now known devices
        /// </summary>
        /// <param name="expanderNumber">Expander number</param>
        /// <param name="deviceNumber">Device number</param>
        public ChildDeviceModel_AncillaryInputOutputDevice(Byte expanderNumber, Byte deviceNumber) : base(expanderNumber, deviceNumber)
        {
        }
    }
}
