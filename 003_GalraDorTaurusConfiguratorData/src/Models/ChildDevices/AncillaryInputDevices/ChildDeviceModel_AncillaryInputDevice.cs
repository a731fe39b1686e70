/*
 * Sets the factory defaults for ancillary input devices and treats tamper on/off as one bit of
 * TamperConfiguration. The defaults match the input/output variant except for alarms, which start
 * with AlarmLatchEnabled instead of Disabled. The identifier constructor makes a new device, and
 * the copy constructor clones an existing one. The expander/device-number constructor is
 * protected, so it is reached only through subclasses such as WaterLeakageDetectorModel. That
 * subclass also supplies the fixed AncillaryInputDevice_WaterLeakageDetector identifier when it
 * builds a new device.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes.ChildDevices;

namespace GalraDor.TaurusConfigurator.Data.Models.ChildDevices.AncillaryInputDevices
{
    /// <summary>
    /// Base class for ancillary input devices
    /// </summary>
    public abstract class ChildDeviceModel_AncillaryInputDevice : ChildDeviceModel_Input
    {
        /// <summary>
        /// Default value of OtherLedConfiguration
        /// </summary>
        protected override LedSettingsFlags DEFAULT_OTHER_LED_CONFIGURATION => LedSettingsFlags.FaultEnabled | LedSettingsFlags.TamperRelationEnabled;

        /// <summary>
        /// Default value of AlarmConfiguration
        /// </summary>
        protected override AlarmSettingsFlags DEFAULT_ALARM_CONFIGURATION => AlarmSettingsFlags.AlarmLatchEnabled;

        /// <summary>
        /// Default value of TamperConfiguration
        /// </summary>
        protected override TamperSettingsFlags DEFAULT_TAMPER_CONFIGURATION => TamperSettingsFlags.WallTamperEnabled;

        /// <summary>
        /// Let you enable or disable the tamper function of the device
        /// </summary>
        public override bool IsTamperEnabled
        {
            // True whenever WallTamperEnabled is set, regardless of the other tamper bits.
            get => TamperConfiguration.HasFlag(TamperSettingsFlags.WallTamperEnabled);
            set
            {
                // Only the WallTamperEnabled bit changes: OR sets it and AND with its complement
                // clears it, so any other bit in TamperConfiguration survives both a true and a
                // false write.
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
        public ChildDeviceModel_AncillaryInputDevice(int systemID, int childDeviceID, DeviceIdentifier identifier) : base(systemID, childDeviceID, identifier)
        {
            // Checked only in DEBUG builds; in a release build an identifier of another device
            // type passes through unnoticed.
            Debug.Assert(identifier.GetDeviceType() == DeviceType.AncillaryInputDevice);
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="source">The device to copy</param>
        public ChildDeviceModel_AncillaryInputDevice(ChildDeviceModel_AncillaryInputDevice source) : base(source)
        {
        }

        /// <summary>
        /// Constructor for already till-now known devices
        /// </summary>
        /// <param name="expanderNumber">Expander number</param>
        /// <param name="deviceNumber">Device number</param>
        protected ChildDeviceModel_AncillaryInputDevice(Byte expanderNumber, Byte deviceNumber) : base(expanderNumber, deviceNumber)
        {
        }
    }
}
