/*
 * Static extension methods turn a device view model's raw status into single readings for display.
 * Each method tests the device's runtime type, and sometimes a channel interface, to decide
 * whether the reading applies. It returns null when the reading does not apply to that type. When
 * the type matches but the status is still Unknown, flag readings give false and numeric readings
 * give null. The methods share no state and can be called in any order.
 */
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes.ChildDevices.FireDetectors;
using GalraDor.TaurusConfigurator.Data.ViewModels.ChildDevices;
using GalraDor.TaurusConfigurator.Data.ViewModels.ChildDevices.CallPoints;
using GalraDor.TaurusConfigurator.Data.ViewModels.ChildDevices.FireDetectors;
using GalraDor.TaurusConfigurator.Data.ViewModels.ChildDevices.InputModules;
using GalraDor.TaurusConfigurator.Data.ViewModels.ChildDevices.OutputModules;
using GalraDor.TaurusConfigurator.Data.ViewModels.ChildDevices.SmartEvacuationLight_Synchronized;
using GalraDor.TaurusConfigurator.Data.ViewModels.DataTypes.ChildDevices;
using GalraDor.TaurusConfigurator.Data.ViewModels.DataTypes.ChildDevices.FireDetectors;
using GalraDor.TaurusConfigurator.Data.ViewModels.DataTypes.ChildDevices.InputModules;
using GalraDor.TaurusConfigurator.Data.ViewModels.DataTypes.ChildDevices.OutputModules;
using GalraDor.TaurusConfigurator.Data.ViewModels.DataTypes.ChildDevices.SmartEvacuationLight_Synchronized;
using GalraDor.TaurusConfigurator.Data.ViewModels.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Data.ViewModels.NetworkDevices;

namespace GalraDor.TaurusConfigurator.Data.ViewModels.DataTypes
{
    /// <summary>
    /// Every member extends DeviceViewModel, so callers write device.TryGetAlarm() and so on; a
    /// null device gives null from the type tests, except TryGetSubstitutionAttempt, which reads
    /// device.Identifier first.
    /// </summary>
    public static class DeviceStatusHelper
    {

        #region Generic

        /// <summary>
        /// Gives null for devices that are not ChildDeviceViewModel and for a link quality of
        /// Unknown; otherwise it adds offset to the enum's integer value, so a value of 2 with
        /// offset 1 gives 3.
        /// </summary>
        public static int? TryGetLinkQuality(this DeviceViewModel device, int offset = 0) => device is ChildDeviceViewModel alarm && alarm.LinkQuality != LinkQuality.Unknown ? (int)alarm.LinkQuality + offset : (int?)null;

        /// <summary>
        /// Same scheme as TryGetLinkQuality but for network devices, which report a primary and a
        /// backup path separately; the backup variant follows on the next method.
        /// </summary>
        public static int? TryGetLinkQuality_PrimaryPath(this DeviceViewModel device, int offset = 0) => device is NetworkDeviceViewModel network && network.LinkQuality_PrimaryPath != LinkQuality.Unknown ? (int)network.LinkQuality_PrimaryPath + offset : (int?)null;

        public static int? TryGetLinkQuality_BackupPath(this DeviceViewModel device, int offset = 0) => device is NetworkDeviceViewModel network && network.LinkQuality_BackupPath != LinkQuality.Unknown ? (int)network.LinkQuality_BackupPath + offset : (int?)null;

        #endregion

        #region Status

        /// <summary>
        /// The network branch is tested before the child branch. Either kind reports false, not
        /// null, while its status is Unknown, so null here only means the device type has no link
        /// fault reading.
        /// </summary>
        public static bool? TryGetLinkFault(this DeviceViewModel device) =>
            device is NetworkDeviceViewModel alarm ? alarm.Status != ViewModels.NetworkDevices.NetworkDeviceStatus.Unknown &&
                alarm.Status.HasFlag(ViewModels.NetworkDevices.NetworkDeviceStatus.LinkFault)
            : device is ChildDeviceViewModel alarm2 ? alarm2.Status != ChildDeviceStatus.Unknown &&
                alarm2.Status.HasFlag(ChildDeviceStatus.LinkFault)
            : (bool?)null;

        /// <summary>
        /// Only child devices carry the Alarm flag; network devices and other types give null.
        /// </summary>
        public static bool? TryGetAlarm(this DeviceViewModel device) =>
            device is ChildDeviceViewModel alarm ? alarm.Status != ChildDeviceStatus.Unknown &&
                alarm.Status.HasFlag(ChildDeviceStatus.Alarm)
            : (bool?)null;

        /// <summary>
        /// A fire detector counts as in test alarm only when it has alarms and all three readings
        /// are at least 240 out of a byte's 255. For example, readings of 250, 245 and 240 with
        /// alarms give true, but a thermal reading of 239 gives false. All three readings are read
        /// here even when the detector lacks an optical or thermal channel, unlike the per-channel
        /// getters below.
        /// </summary>
        public static bool? TryGetTestAlarm(this DeviceViewModel device) =>
           device is FireDetectorViewModel alarm ? alarm.Status != ChildDeviceStatus.Unknown &&
                (alarm.Status.HasAlarms() &&
                alarm.OpticalValue >= 240 && alarm.RorValue >= 240 && alarm.ThermalValue >= 240)
            : (bool?)null;

        /// <summary>
        /// Reads the OutputActivated flag of any child device while its status is known.
        /// </summary>
        public static bool? TryGetOutputActivated(this DeviceViewModel device) =>
            device is ChildDeviceViewModel alarm ? alarm.Status != ChildDeviceStatus.Unknown &&
                alarm.Status.HasFlag(ChildDeviceStatus.OutputActivated)
            : (bool?)null;

        /// <summary>
        /// Returns a plain bool, so an unrelated device type reads as false rather than null. The
        /// identifier decides the branch first: an expander identifier on a device that is not
        /// ExpanderBaseViewModel gives false. The expander branch reads ExtendedStatus without an
        /// Unknown check.
        /// </summary>
        public static bool TryGetSubstitutionAttempt(this DeviceViewModel device) =>
              DeviceIdentifierHelper.IsExpander(device.Identifier) ? device is ExpanderBaseViewModel d && d.ExtendedStatus.HasFlag(NetworkDeviceExtendedStatus.SubstitutionAttempt)
            : device is ChildDeviceViewModel alarm ? alarm.Status != ChildDeviceStatus.Unknown && alarm.Status.HasFlag(ChildDeviceStatus.SubstitutionAttempt)
            : false;

        /// <summary>
        /// Network and child devices each use their own Tamper flag, and the network branch is
        /// tested first.
        /// </summary>
        public static bool? TryGetTamper(this DeviceViewModel device) =>
            device is NetworkDeviceViewModel alarm ? alarm.Status != ViewModels.NetworkDevices.NetworkDeviceStatus.Unknown &&
                alarm.Status.HasFlag(ViewModels.NetworkDevices.NetworkDeviceStatus.Tamper)
            : device is ChildDeviceViewModel alarm2 ? alarm2.Status != ChildDeviceStatus.Unknown &&
                alarm2.Status.HasFlag(ChildDeviceStatus.Tamper)
            : (bool?)null;

        /// <summary>
        /// For network devices any fault reported by HasFaults() counts, while for child devices
        /// only the single Fault flag counts.
        /// </summary>
        public static bool? TryGetGenericFault(this DeviceViewModel device) =>
            device is NetworkDeviceViewModel alarm ? alarm.Status != ViewModels.NetworkDevices.NetworkDeviceStatus.Unknown &&
                alarm.Status.HasFaults()
            : device is ChildDeviceViewModel alarm2 ? alarm2.Status != ChildDeviceStatus.Unknown &&
                alarm2.Status.HasFlag(ChildDeviceStatus.Fault)
            : (bool?)null;

        /// <summary>
        /// The Unknown check guards both the fault flag and the BatteryALow flag, so either flag
        /// gives true only while Status is known.
        /// </summary>
        public static bool? TryGetBatteryAFault(this DeviceViewModel device) =>
            device is ChildDeviceViewModel alarm ? (alarm.Status != ChildDeviceStatus.Unknown &&
                (alarm.BatteryStatus.HasFlag(ChildDeviceBatteryStatusFlags.BatteryAFault) || alarm.BatteryStatus.HasFlag(ChildDeviceBatteryStatusFlags.BatteryALow)))
            : (bool?)null;

        /// <summary>
        /// Mirrors TryGetBatteryAFault for battery B, with the same grouping of the Unknown check.
        /// </summary>
        public static bool? TryGetBatteryBFault(this DeviceViewModel device) =>
            device is ChildDeviceViewModel alarm ? (alarm.Status != ChildDeviceStatus.Unknown &&
                (alarm.BatteryStatus.HasFlag(ChildDeviceBatteryStatusFlags.BatteryBFault) || alarm.BatteryStatus.HasFlag(ChildDeviceBatteryStatusFlags.BatteryBLow)))
            : (bool?)null;

        /// <summary>
        /// Child devices other than fire detectors give null here, even though they are child
        /// devices, because only fire detectors expose the GeneralFault bit in Faults.
        /// </summary>
        public static bool? TryGetGeneralFault(this DeviceViewModel device) =>
            device is NetworkDeviceViewModel alarm ? alarm.Status != ViewModels.NetworkDevices.NetworkDeviceStatus.Unknown &&
                alarm.Status.HasFlag(ViewModels.NetworkDevices.NetworkDeviceStatus.GeneralFault)
            : device is FireDetectorViewModel alarm2 ? alarm2.Status != ChildDeviceStatus.Unknown &&
                alarm2.Faults.HasFlag(FireDetectorFaultFlags.GeneralFault)
            : (bool?)null;

        /// <summary>
        /// Contamination is read as a fault flag here; the numeric level comes from
        /// TryGetContaminationValue.
        /// </summary>
        public static bool? TryGetContamination(this DeviceViewModel device) =>
              device is FireDetectorViewModel alarm ? alarm.Status != ChildDeviceStatus.Unknown &&
                alarm.Faults.HasFlag(FireDetectorFaultFlags.Contamination)
            : (bool?)null;

        /// <summary>
        /// Only network devices report a fatal fault.
        /// </summary>
        public static bool? TryGetFatalFault(this DeviceViewModel device) =>
            device is NetworkDeviceViewModel alarm ? alarm.Status != ViewModels.NetworkDevices.NetworkDeviceStatus.Unknown &&
                alarm.Status.HasFlag(ViewModels.NetworkDevices.NetworkDeviceStatus.FatalFault)
            : (bool?)null;

        /// <summary>
        /// This and the next getters read the smart evacuation light's Faults flags, giving false
        /// while the status is Unknown and null for other device types.
        /// </summary>
        public static bool? TryGetLastTestFunctionBatteryFault(this DeviceViewModel device) =>
              device is SmartEvacuationLightViewModel alarm ? alarm.Status != ChildDeviceStatus.Unknown &&
                alarm.Faults.HasFlag(SmartEvacuationLightFaultFlags.LastTestFuctionBatteryFault)
            : (bool?)null;

        public static bool? TryGetLastTestDurationBatteryFault(this DeviceViewModel device) =>
            device is SmartEvacuationLightViewModel alarm ? alarm.Status != ChildDeviceStatus.Unknown &&
                alarm.Faults.HasFlag(SmartEvacuationLightFaultFlags.LastTestDurationBatteryFault)
            : (bool?)null;

        public static bool? TryGetLastTestLedFault(this DeviceViewModel device) =>
              device is SmartEvacuationLightViewModel alarm ? alarm.Status != ChildDeviceStatus.Unknown &&
                alarm.Faults.HasFlag(SmartEvacuationLightFaultFlags.LastTestLedFault)
            : (bool?)null;

        public static bool? TryGetControlGearFault(this DeviceViewModel device) =>
              device is SmartEvacuationLightViewModel alarm ? alarm.Status != ChildDeviceStatus.Unknown &&
                alarm.Faults.HasFlag(SmartEvacuationLightFaultFlags.ControlGearFault)
            : (bool?)null;

        public static bool? TryGetBatteryChargerFault(this DeviceViewModel device) =>
              device is SmartEvacuationLightViewModel alarm ? alarm.Status != ChildDeviceStatus.Unknown &&
                alarm.Faults.HasFlag(SmartEvacuationLightFaultFlags.BatteryChargerFault)
            : (bool?)null;

        /// <summary>
        /// The emergency mode and battery charging getters read internal status booleans of the
        /// smart evacuation light rather than fault flags.
        /// </summary>
        public static bool? TryGetEmergencyModeActive(this DeviceViewModel device) =>
              device is SmartEvacuationLightViewModel alarm ? alarm.Status != ChildDeviceStatus.Unknown &&
                alarm.InternalStatus_EmergencyMode
            : (bool?)null;

        /// <summary>
        /// Unlike the bool getters, the type test and the Unknown check are combined, so a smart
        /// evacuation light whose status is Unknown gives null rather than a default test status.
        /// </summary>
        public static SmartEvacuationLightTestStatus? TryGetSmartEvacuationLightTestStatus(this DeviceViewModel device) =>
              device is SmartEvacuationLightViewModel alarm && alarm.Status != ChildDeviceStatus.Unknown
              ? alarm.InternalStatus_TestStatus
              : (SmartEvacuationLightTestStatus?)null;

        public static bool? TryGetBatteryChargingActive(this DeviceViewModel device) =>
            device is SmartEvacuationLightViewModel alarm ? alarm.Status != ChildDeviceStatus.Unknown &&
                alarm.InternalStatus_BatteryCharging
            : (bool?)null;

        /// <summary>
        /// Needs both the fire detector type and the optical channel interface. It gives null when
        /// either is missing or the status is Unknown, so null does not tell which case applied.
        /// </summary>
        public static byte? TryGetOpticalValue(this DeviceViewModel device) =>
            device is FireDetectorViewModel alarm && device is IOpticalChannel ? alarm.Status != ChildDeviceStatus.Unknown
            ? alarm.OpticalValue
            : (byte?)null : (byte?)null;

        /// <summary>
        /// Contamination level also depends on the optical channel, so it shares the optical
        /// reading's conditions.
        /// </summary>
        public static byte? TryGetContaminationValue(this DeviceViewModel device) =>
            device is FireDetectorViewModel alarm && device is IOpticalChannel ? alarm.Status != ChildDeviceStatus.Unknown
            ? alarm.ContaminationValue
            : (byte?)null : (byte?)null;

        /// <summary>
        /// Rate-of-rise and thermal readings depend on IThermalChannel instead of IOpticalChannel,
        /// with the same null rules.
        /// </summary>
        public static byte? TryGetRoRValue(this DeviceViewModel device) =>
            device is FireDetectorViewModel alarm && device is IThermalChannel ? alarm.Status != ChildDeviceStatus.Unknown
            ? alarm.RorValue
            : (byte?)null : (byte?)null;

        public static byte? TryGetThermalValue(this DeviceViewModel device) =>
              device is FireDetectorViewModel alarm && device is IThermalChannel ? alarm.Status != ChildDeviceStatus.Unknown
              ? alarm.ThermalValue
              : (byte?)null : (byte?)null;

        /// <summary>
        /// Call points are tested before modules; each gives null while its own status is Unknown,
        /// and other types give null.
        /// </summary>
        public static byte? TryGetAnalogStandardValue(this DeviceViewModel device) =>
            device is CallPointViewModel alarm ? alarm.Status != ChildDeviceStatus.Unknown
            ? alarm.AnalogStandardValue : (byte?)null
            : device is ModuleViewModel alarm2 ? alarm2.Status != ChildDeviceStatus.Unknown
            ? alarm2.AnalogStandardValue : (byte?)null : (byte?)null;

        /// <summary>
        /// Battery voltage is the raw byte the light reports; no unit conversion is done here.
        /// </summary>
        public static byte? TryGetBatteryVoltageValue(this DeviceViewModel device) =>
            device is SmartEvacuationLightViewModel alarm ? alarm.Status != ChildDeviceStatus.Unknown
            ? alarm.BatteryVoltageValue : (byte?)null : (byte?)null;

        /// <summary>
        /// The PSU getters below read separate network status flags for the mains supply, battery,
        /// battery impedance and charger; child devices give null.
        /// </summary>
        public static bool? TryGetPSUMainsFault(this DeviceViewModel device) =>
            device is NetworkDeviceViewModel alarm ? alarm.Status != ViewModels.NetworkDevices.NetworkDeviceStatus.Unknown &&
                alarm.Status.HasFlag(ViewModels.NetworkDevices.NetworkDeviceStatus.PSUMainFault)
            : (bool?)null;

        public static bool? TryGetPSUBatteryFault(this DeviceViewModel device) =>
            device is NetworkDeviceViewModel alarm ? alarm.Status != ViewModels.NetworkDevices.NetworkDeviceStatus.Unknown &&
                alarm.Status.HasFlag(ViewModels.NetworkDevices.NetworkDeviceStatus.PSUBatteryFault)
            : (bool?)null;

        public static bool? TryGetPSUBatteryHighImpedance(this DeviceViewModel device) =>
              device is NetworkDeviceViewModel alarm ? alarm.Status != ViewModels.NetworkDevices.NetworkDeviceStatus.Unknown &&
                alarm.Status.HasFlag(ViewModels.NetworkDevices.NetworkDeviceStatus.PSUBatteryHighImpedance)
            : (bool?)null;

        public static bool? TryGetPSUBatteryChargerFault(this DeviceViewModel device) =>
            device is NetworkDeviceViewModel alarm ? alarm.Status != ViewModels.NetworkDevices.NetworkDeviceStatus.Unknown &&
                alarm.Status.HasFlag(ViewModels.NetworkDevices.NetworkDeviceStatus.PSUBatteryChargerFault)
            : (bool?)null;

        /// <summary>
        /// Input modules report wiring faults in their own Faults flags; short and open are
        /// separate bits, and both can be read.
        /// </summary>
        public static bool? TryGetInputShortFault(this DeviceViewModel device) =>
            device is InputModuleViewModel alarm ? alarm.Status != ChildDeviceStatus.Unknown
            && alarm.Faults.HasFlag(InputModuleFaultFlags.InputShort)
            : (bool?)null;

        public static bool? TryGetInputOpenFault(this DeviceViewModel device) =>
            device is InputModuleViewModel alarm ? alarm.Status != ChildDeviceStatus.Unknown
            && alarm.Faults.HasFlag(InputModuleFaultFlags.InputOpen)
            : (bool?)null;

        /// <summary>
        /// Output modules report the output line and the relay separately, each with short and open
        /// bits, through the next four getters.
        /// </summary>
        public static bool? TryGetOutputShortFault(this DeviceViewModel device) =>
            device is OutputModuleViewModel alarm ? alarm.Status != ChildDeviceStatus.Unknown
            && alarm.Faults.HasFlag(OutputModuleFaultFlags.OutputShort)
            : (bool?)null;

        public static bool? TryGetOutputOpenFault(this DeviceViewModel device) =>
            device is OutputModuleViewModel alarm ? alarm.Status != ChildDeviceStatus.Unknown
            && alarm.Faults.HasFlag(OutputModuleFaultFlags.OutputOpen)
            : (bool?)null;

        public static bool? TryGetRelayShortFault(this DeviceViewModel device) =>
            device is OutputModuleViewModel alarm ? alarm.Status != ChildDeviceStatus.Unknown
            && alarm.Faults.HasFlag(OutputModuleFaultFlags.RelayShort)
            : (bool?)null;

        public static bool? TryGetRelayOpenFault(this DeviceViewModel device) =>
            device is OutputModuleViewModel alarm ? alarm.Status != ChildDeviceStatus.Unknown
            && alarm.Faults.HasFlag(OutputModuleFaultFlags.RelayOpen)
            : (bool?)null;

        /// <summary>
        /// Only the two evacuation hub types report cloud connection, through ExtendedStatus. There
        /// is no Unknown check, so the flag is read as it stands.
        /// </summary>
        public static bool? TryGetConnectionLost(this DeviceViewModel device) =>
              device is VegaEvacuationHubViewModel alarm ? alarm.ExtendedStatus.HasFlag(NetworkDeviceExtendedStatus.CloudNotConnected)
              : device is EvmeriaEvacuationHubViewModel alarm2 ? alarm2.ExtendedStatus.HasFlag(NetworkDeviceExtendedStatus.CloudNotConnected)
              : (bool?)null;

        /// <summary>
        /// Reads the ConfigurationFault bit of the same ExtendedStatus for either hub type, also
        /// without an Unknown check; every other device type gives null.
        /// </summary>
        public static bool? TryGetConfigurationFault(this DeviceViewModel device) =>
              device is VegaEvacuationHubViewModel alarm ? alarm.ExtendedStatus.HasFlag(NetworkDeviceExtendedStatus.ConfigurationFault)
              : device is EvmeriaEvacuationHubViewModel alarm2 ? alarm2.ExtendedStatus.HasFlag(NetworkDeviceExtendedStatus.ConfigurationFault)
              : (bool?)null;
        #endregion
    }
}
