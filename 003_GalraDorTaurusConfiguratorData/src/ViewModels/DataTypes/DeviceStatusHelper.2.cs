/*
 * Turns a device view model's live status into nullable values for display, with one extension
 * method per indicator. Each method pattern-matches device.Status against the status view model
 * type that carries that indicator. Some methods also check device.Properties or
 * device.Identifier. A mismatch gives null, meaning the indicator does not apply to this device.
 * In most methods, a matching status whose StatusFlags is Unknown gives false (or null for numeric
 * readings), so an unreported device does not show an active condition. The Other variants apply
 * the same rules to OtherStatusFlags of a redundant network status, and no method keeps state, so
 * call order does not matter.
 */
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Data.Models.ChildDevices.FireDetectors;
using GalraDor.TaurusConfigurator.Data.ViewModels.ChildDevices;
using GalraDor.TaurusConfigurator.Data.ViewModels.DataTypes.ChildDevices;
using GalraDor.TaurusConfigurator.Data.ViewModels.DataTypes.ChildDevices.FireDetectors;
using GalraDor.TaurusConfigurator.Data.ViewModels.DataTypes.ChildDevices.InputModules;
using GalraDor.TaurusConfigurator.Data.ViewModels.DataTypes.ChildDevices.OutputModules;
using GalraDor.TaurusConfigurator.Data.ViewModels.DataTypes.ChildDevices.SmartEvacuationLight_Synchronized;
using GalraDor.TaurusConfigurator.Data.ViewModels.NetworkDevices;

namespace GalraDor.TaurusConfigurator.Data.ViewModels.DataTypes
{
    /// <summary>
    /// Static and stateless. Every member is an extension on DeviceViewModel, so callers write
    /// device.TryGetAlarm() and test the result for null before reading it.
    /// </summary>
    public static class DeviceStatusHelper
    {
        /// <summary>
        /// Returns the child status's LinkQuality as its underlying integer plus offset. For
        /// example, an underlying value of 3 with offset 1 gives 4. A null device, a non-child
        /// status or a quality of Unknown gives null. Unknown is filtered before the offset is
        /// added, so no offset can turn it into a number.
        /// </summary>
        public static int? TryGetLinkQuality(this DeviceViewModel device, int offset = 0)
        {
            if (device?.Status is ChildDeviceStatusViewModel cds && cds.LinkQuality != LinkQuality.Unknown)
            {
                return (int)cds.LinkQuality + offset;
            }

            return null;
        }

        /// <summary>
        /// Same as TryGetLinkQuality, but reads the primary path quality of a network status. Child
        /// statuses give null here.
        /// </summary>
        public static int? TryGetLinkQuality_PrimaryPath(this DeviceViewModel device, int offset = 0)
        {
            if (device?.Status is NetworkDeviceStatusViewModel cds && cds.LinkQuality_PrimaryPath != LinkQuality.Unknown)
            {
                return (int)cds.LinkQuality_PrimaryPath + offset;
            }

            return null;
        }

        /// <summary>
        /// Backup path counterpart of TryGetLinkQuality_PrimaryPath. Each path is filtered on its
        /// own, so one path can give a number while the other gives null when only its quality is
        /// Unknown.
        /// </summary>
        public static int? TryGetLinkQuality_BackupPath(this DeviceViewModel device, int offset = 0)
        {
            if (device?.Status is NetworkDeviceStatusViewModel cds && cds.LinkQuality_BackupPath != LinkQuality.Unknown)
            {
                return (int)cds.LinkQuality_BackupPath + offset;
            }

            return null;
        }

        /// <summary>
        /// Reads device.Status without the ?. guard used elsewhere, so device must not be null. The
        /// network status type is tested before the child type. A status matching neither type
        /// gives null, and a matched but Unknown status gives false.
        /// </summary>
        public static bool? TryGetLinkFault(this DeviceViewModel device)
        {
            if (device.Status != null)
            {
                if (device.Status is NetworkDeviceStatusViewModel ndsvm)
                {
                    // The Unknown comparison short-circuits first, so an unreported status reads
                    // false whatever its other bits hold.
                    return ndsvm.StatusFlags != NetworkDeviceStatus.Unknown && ndsvm.StatusFlags.HasFlag(NetworkDeviceStatus.LinkFault);
                }

                if (device.Status is ChildDeviceStatusViewModel cds)
                {
                    return cds.StatusFlags != ChildDeviceStatus.Unknown && cds.StatusFlags.HasFlag(ChildDeviceStatus.LinkFault);
                }
            }

            return null;
        }

        /// <summary>
        /// Reads the second flag set of a redundant network status. Any status that is not a
        /// RedundantNetworkDeviceStatusViewModel gives null.
        /// </summary>
        public static bool? TryGetOtherLinkFault(this DeviceViewModel device)
        {
            if (device?.Status is RedundantNetworkDeviceStatusViewModel ndsvm)
            {
                return ndsvm.OtherStatusFlags != NetworkDeviceStatus.Unknown && ndsvm.OtherStatusFlags.HasFlag(NetworkDeviceStatus.LinkFault);
            }

            return null;
        }

        /// <summary>
        /// Only child statuses carry the Alarm flag, so network devices give null.
        /// </summary>
        public static bool? TryGetAlarm(this DeviceViewModel device)
        {
            if (device?.Status is ChildDeviceStatusViewModel cds)
            {
                return cds.StatusFlags != ChildDeviceStatus.Unknown && cds.StatusFlags.HasFlag(ChildDeviceStatus.Alarm);
            }

            return null;
        }

        /// <summary>
        /// True only when the detector is in alarm (HasAlarms) and all three readings (Optical, RoR
        /// and Thermal) are at least 240. Example: with alarms present, readings 245, 250 and 240
        /// give true, but 245, 250 and 239 give false. Unlike TryGetOpticalValue, this does not
        /// check device.Properties.
        /// </summary>
        public static bool? TryGetTestAlarm(this DeviceViewModel device)
        {
            if (device?.Status is FireDetectorStatusViewModel fdsvm)
            {
                return fdsvm.StatusFlags != ChildDeviceStatus.Unknown && (fdsvm.StatusFlags.HasAlarms() && fdsvm.OpticalValue >= 240 && fdsvm.RorValue >= 240 && fdsvm.ThermalValue >= 240);
            }

            return null;
        }

        /// <summary>
        /// Reads the OutputActivated bit of a child status. Network statuses give null.
        /// </summary>
        public static bool? TryGetOutputActivated(this DeviceViewModel device)
        {
            if (device?.Status is ChildDeviceStatusViewModel cds)
            {
                return cds.StatusFlags != ChildDeviceStatus.Unknown && cds.StatusFlags.HasFlag(ChildDeviceStatus.OutputActivated);
            }

            return null;
        }
        /// <summary>
        /// Same shape as TryGetLinkFault: device must not be null, and the network type is checked
        /// first. An unmatched status type gives null.
        /// </summary>
        public static bool? TryGetTamper(this DeviceViewModel device)
        {
            if (device.Status != null)
            {
                if (device.Status is NetworkDeviceStatusViewModel ndsvm)
                {
                    return ndsvm.StatusFlags != NetworkDeviceStatus.Unknown && ndsvm.StatusFlags.HasFlag(NetworkDeviceStatus.Tamper);
                }

                if (device.Status is ChildDeviceStatusViewModel cds)
                {
                    return cds.StatusFlags != ChildDeviceStatus.Unknown && cds.StatusFlags.HasFlag(ChildDeviceStatus.Tamper);
                }
            }

            return null;
        }

        /// <summary>
        /// Tamper counterpart for the second flag set of a redundant network status.
        /// </summary>
        public static bool? TryGetOtherTamper(this DeviceViewModel device)
        {
            if (device?.Status is RedundantNetworkDeviceStatusViewModel ndsvm)
            {
                return ndsvm.OtherStatusFlags != NetworkDeviceStatus.Unknown && ndsvm.OtherStatusFlags.HasFlag(NetworkDeviceStatus.Tamper);
            }

            return null;
        }

        /// <summary>
        /// The branches differ. Network statuses use HasFaults on the whole flag value, while child
        /// statuses test the single Fault flag, so the two can count different conditions as a
        /// generic fault. Device must not be null.
        /// </summary>
        public static bool? TryGetGenericFault(this DeviceViewModel device)
        {
            if (device.Status != null)
            {
                if (device.Status is NetworkDeviceStatusViewModel ndsvm)
                {
                    return ndsvm.StatusFlags != NetworkDeviceStatus.Unknown && ndsvm.StatusFlags.HasFaults();
                }

                if (device.Status is ChildDeviceStatusViewModel cds)
                {
                    return cds.StatusFlags != ChildDeviceStatus.Unknown && cds.StatusFlags.HasFlag(ChildDeviceStatus.Fault);
                }
            }

            return null;
        }

        /// <summary>
        /// Applies HasFaults to OtherStatusFlags, mirroring the network branch of
        /// TryGetGenericFault.
        /// </summary>
        public static bool? TryGetOtherGenericFault(this DeviceViewModel device)
        {
            if (device?.Status is RedundantNetworkDeviceStatusViewModel ndsvm)
            {
                return ndsvm.OtherStatusFlags != NetworkDeviceStatus.Unknown && ndsvm.OtherStatusFlags.HasFaults();
            }

            return null;
        }

        /// <summary>
        /// True when battery A reports either its fault flag or its low flag, so callers see a low
        /// battery as a fault. BatteryStatus is read only after StatusFlags is known.
        /// </summary>
        public static bool? TryGetBatteryAFault(this DeviceViewModel device)
        {
            if (device?.Status is ChildDeviceStatusViewModel cds)
            {
                // The Unknown check covers both the fault flag and the BatteryALow flag.
                return cds.StatusFlags != ChildDeviceStatus.Unknown && (cds.BatteryStatus.HasFlag(ChildDeviceBatteryStatusFlags.BatteryAFault) || cds.BatteryStatus.HasFlag(ChildDeviceBatteryStatusFlags.BatteryALow));
            }

            return null;
        }

        /// <summary>
        /// Battery B counterpart of TryGetBatteryAFault, with the same fault-or-low rule.
        /// </summary>
        public static bool? TryGetBatteryBFault(this DeviceViewModel device)
        {
            if (device?.Status is ChildDeviceStatusViewModel cds)
            {
                // The Unknown check covers both the fault flag and the BatteryBLow flag.
                return cds.StatusFlags != ChildDeviceStatus.Unknown && (cds.BatteryStatus.HasFlag(ChildDeviceBatteryStatusFlags.BatteryBFault) || cds.BatteryStatus.HasFlag(ChildDeviceBatteryStatusFlags.BatteryBLow));
            }

            return null;
        }

        /// <summary>
        /// Network statuses read GeneralFault from StatusFlags. Among child devices only fire
        /// detectors qualify, and their value comes from the separate Faults field, while
        /// StatusFlags is still used for the Unknown check. Other child statuses give null, and
        /// device must not be null.
        /// </summary>
        public static bool? TryGetGeneralFault(this DeviceViewModel device)
        {
            if (device.Status != null)
            {
                if (device.Status is NetworkDeviceStatusViewModel ndsvm)
                {
                    return ndsvm.StatusFlags != NetworkDeviceStatus.Unknown && ndsvm.StatusFlags.HasFlag(NetworkDeviceStatus.GeneralFault);
                }

                if (device.Status is FireDetectorStatusViewModel cds)
                {
                    return cds.StatusFlags != ChildDeviceStatus.Unknown && cds.Faults.HasFlag(FireDetectorFaultFlags.GeneralFault);
                }
            }

            return null;
        }

        /// <summary>
        /// GeneralFault bit of the redundant status's second flag set.
        /// </summary>
        public static bool? TryGetOtherGeneralFault(this DeviceViewModel device)
        {
            if (device?.Status is RedundantNetworkDeviceStatusViewModel ndsvm)
            {
                return ndsvm.OtherStatusFlags != NetworkDeviceStatus.Unknown && ndsvm.OtherStatusFlags.HasFlag(NetworkDeviceStatus.GeneralFault);
            }

            return null;
        }

        /// <summary>
        /// Contamination comes from the fire detector's Faults field, not from StatusFlags, and
        /// other status types give null.
        /// </summary>
        public static bool? TryGetContamination(this DeviceViewModel device)
        {
            if (device?.Status is FireDetectorStatusViewModel cds)
            {
                return cds.StatusFlags != ChildDeviceStatus.Unknown && cds.Faults.HasFlag(FireDetectorFaultFlags.Contamination);
            }

            return null;
        }
        /// <summary>
        /// Only network statuses carry FatalFault, so child devices give null.
        /// </summary>
        public static bool? TryGetFatalFault(this DeviceViewModel device)
        {
            if (device?.Status is NetworkDeviceStatusViewModel ndsvm)
            {
                return ndsvm.StatusFlags != NetworkDeviceStatus.Unknown && ndsvm.StatusFlags.HasFlag(NetworkDeviceStatus.FatalFault);
            }

            return null;
        }
        /// <summary>
        /// FatalFault bit of the second flag set. Non-redundant statuses give null.
        /// </summary>
        public static bool? TryGetOtherFatalFault(this DeviceViewModel device)
        {
            if (device?.Status is RedundantNetworkDeviceStatusViewModel ndsvm)
            {
                return ndsvm.OtherStatusFlags != NetworkDeviceStatus.Unknown && ndsvm.OtherStatusFlags.HasFlag(NetworkDeviceStatus.FatalFault);
            }

            return null;
        }

        /// <summary>
        /// Smart evacuation light faults come from that status's own Faults field. They are gated
        /// on the shared StatusFlags Unknown check like the other child types.
        /// </summary>
        public static bool? TryGetLastTestFunctionBatteryFault(this DeviceViewModel device)
        {
            if (device?.Status is SmartEvacuationLightStatusViewModel sels)
            {
                return sels.StatusFlags != ChildDeviceStatus.Unknown && sels.Faults.HasFlag(SmartEvacuationLightFaultFlags.LastTestFuctionBatteryFault);
            }

            return null;
        }

        /// <summary>
        /// Reads the duration-test battery bit of the same Faults field.
        /// </summary>
        public static bool? TryGetLastTestDurationBatteryFault(this DeviceViewModel device)
        {
            if (device?.Status is SmartEvacuationLightStatusViewModel sels)
            {
                return sels.StatusFlags != ChildDeviceStatus.Unknown && sels.Faults.HasFlag(SmartEvacuationLightFaultFlags.LastTestDurationBatteryFault);
            }

            return null;
        }

        /// <summary>
        /// Reads the LED bit of the same Faults field.
        /// </summary>
        public static bool? TryGetLastTestLedFault(this DeviceViewModel device)
        {
            if (device?.Status is SmartEvacuationLightStatusViewModel sels)
            {
                return sels.StatusFlags != ChildDeviceStatus.Unknown && sels.Faults.HasFlag(SmartEvacuationLightFaultFlags.LastTestLedFault);
            }

            return null;
        }

        /// <summary>
        /// Reads the control gear bit of the same Faults field.
        /// </summary>
        public static bool? TryGetControlGearFault(this DeviceViewModel device)
        {
            if (device?.Status is SmartEvacuationLightStatusViewModel sels)
            {
                return sels.StatusFlags != ChildDeviceStatus.Unknown && sels.Faults.HasFlag(SmartEvacuationLightFaultFlags.ControlGearFault);
            }

            return null;
        }

        /// <summary>
        /// Reads the battery charger bit of the same Faults field. Network devices use
        /// TryGetPSUBatteryChargerFault instead.
        /// </summary>
        public static bool? TryGetBatteryChargerFault(this DeviceViewModel device)
        {
            if (device?.Status is SmartEvacuationLightStatusViewModel sels)
            {
                return sels.StatusFlags != ChildDeviceStatus.Unknown && sels.Faults.HasFlag(SmartEvacuationLightFaultFlags.BatteryChargerFault);
            }

            return null;
        }

        /// <summary>
        /// Emergency mode is a plain boolean on the status rather than a flag, so the Unknown check
        /// is its only guard.
        /// </summary>
        public static bool? TryGetEmergencyModeActive(this DeviceViewModel device)
        {
            if (device?.Status is SmartEvacuationLightStatusViewModel sels)
            {
                return sels.StatusFlags != ChildDeviceStatus.Unknown && sels.InternalStatus_EmergencyMode;
            }

            return null;
        }

        /// <summary>
        /// Returns the test status value itself instead of a bool. An Unknown status gives null
        /// rather than a default enum value. The explicit cast on null gives both branches of the
        /// conditional the same nullable type.
        /// </summary>
        public static SmartEvacuationLightTestStatus? TryGetSmartEvacuationLightTestStatus(this DeviceViewModel device)
        {
            if (device?.Status is SmartEvacuationLightStatusViewModel sels)
            {
                return sels.StatusFlags != ChildDeviceStatus.Unknown ? sels.InternalStatus_TestStatus : (SmartEvacuationLightTestStatus?)null;
            }

            return null;
        }

        /// <summary>
        /// Charging is a plain boolean on the status, guarded only by the Unknown check.
        /// </summary>
        public static bool? TryGetBatteryChargingActive(this DeviceViewModel device)
        {
            if (device?.Status is SmartEvacuationLightStatusViewModel sels)
            {
                return sels.StatusFlags != ChildDeviceStatus.Unknown && sels.InternalStatus_BatteryCharging;
            }

            return null;
        }
        /// <summary>
        /// Needs both optical detector properties and a fire detector status. A detector whose
        /// properties lack optical sensing therefore gives null, even though its status has an
        /// OpticalValue. An Unknown status also gives null, not zero.
        /// </summary>
        public static byte? TryGetOpticalValue(this DeviceViewModel device)
        {
            if (device?.Properties is IOpticalDetectorProperties && device?.Status is FireDetectorStatusViewModel sel)
            {
                return sel.StatusFlags != ChildDeviceStatus.Unknown ? sel.OpticalValue : null;
            }

            return null;
        }

        /// <summary>
        /// Also gated on optical detector properties, so contamination readings appear only where
        /// optical sensing is configured.
        /// </summary>
        public static byte? TryGetContaminationValue(this DeviceViewModel device)
        {
            if (device?.Properties is IOpticalDetectorProperties && device?.Status is FireDetectorStatusViewModel sel)
            {
                return sel.StatusFlags != ChildDeviceStatus.Unknown ? sel.ContaminationValue : null;
            }

            return null;
        }

        /// <summary>
        /// Gated on thermal detector properties rather than optical ones. Otherwise it follows the
        /// same rules as TryGetOpticalValue.
        /// </summary>
        public static byte? TryGetRoRValue(this DeviceViewModel device)
        {
            if (device?.Properties is IThermalDetectorProperties && device?.Status is FireDetectorStatusViewModel sel)
            {
                return sel.StatusFlags != ChildDeviceStatus.Unknown ? sel.RorValue : null;
            }

            return null;
        }

        /// <summary>
        /// Gated on thermal detector properties like TryGetRoRValue. An Unknown status gives null.
        /// </summary>
        public static byte? TryGetThermalValue(this DeviceViewModel device)
        {
            if (device?.Properties is IThermalDetectorProperties && device?.Status is FireDetectorStatusViewModel sel)
            {
                return sel.StatusFlags != ChildDeviceStatus.Unknown ? sel.ThermalValue : null;
            }

            return null;
        }

        /// <summary>
        /// Call point status is tested before module status, and each type carries its own
        /// AnalogStandardValue. Any other status type gives null, and device must not be null.
        /// </summary>
        public static byte? TryGetAnalogStandardValue(this DeviceViewModel device)
        {
            if (device.Status != null)
            {
                if (device.Status is CallPointStatusViewModel cpsvm)
                {
                    return cpsvm.StatusFlags != ChildDeviceStatus.Unknown ? cpsvm.AnalogStandardValue : null;
                }

                if (device.Status is ModuleStatusViewModel msvm)
                {
                    return msvm.StatusFlags != ChildDeviceStatus.Unknown ? msvm.AnalogStandardValue : null;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the raw battery voltage byte of a smart evacuation light without scaling. An
        /// Unknown status gives null.
        /// </summary>
        public static byte? TryGetBatteryVoltageValue(this DeviceViewModel device)
        {
            if (device?.Status is SmartEvacuationLightStatusViewModel sels)
            {
                return sels.StatusFlags != ChildDeviceStatus.Unknown ? sels.BatteryVoltageValue : null;
            }

            return null;
        }
        /// <summary>
        /// Tests the PSUMainFault flag on the network status's primary flag set.
        /// </summary>
        public static bool? TryGetPSUMainsFault(this DeviceViewModel device)
        {
            if (device?.Status is NetworkDeviceStatusViewModel ncdsvm)
            {
                return ncdsvm.StatusFlags != NetworkDeviceStatus.Unknown && ncdsvm.StatusFlags.HasFlag(NetworkDeviceStatus.PSUMainFault);
            }

            return null;
        }

        /// <summary>
        /// Mains fault bit of the redundant status's second flag set.
        /// </summary>
        public static bool? TryGetOtherPSUMainsFault(this DeviceViewModel device)
        {
            if (device?.Status is RedundantNetworkDeviceStatusViewModel ndsvm)
            {
                return ndsvm.OtherStatusFlags != NetworkDeviceStatus.Unknown && ndsvm.OtherStatusFlags.HasFlag(NetworkDeviceStatus.PSUMainFault);
            }

            return null;
        }
        /// <summary>
        /// PSU battery fault of a network status. Child devices use the battery A and B methods
        /// instead.
        /// </summary>
        public static bool? TryGetPSUBatteryFault(this DeviceViewModel device)
        {
            if (device?.Status is NetworkDeviceStatusViewModel ndsvm)
            {
                return ndsvm.StatusFlags != NetworkDeviceStatus.Unknown && ndsvm.StatusFlags.HasFlag(NetworkDeviceStatus.PSUBatteryFault);
            }

            return null;
        }
        /// <summary>
        /// Second-flag-set counterpart of TryGetPSUBatteryFault.
        /// </summary>
        public static bool? TryGetOtherPSUBatteryFault(this DeviceViewModel device)
        {
            if (device?.Status is RedundantNetworkDeviceStatusViewModel ndsvm)
            {
                return ndsvm.OtherStatusFlags != NetworkDeviceStatus.Unknown && ndsvm.OtherStatusFlags.HasFlag(NetworkDeviceStatus.PSUBatteryFault);
            }

            return null;
        }

        /// <summary>
        /// High-impedance battery condition from the network status flags.
        /// </summary>
        public static bool? TryGetPSUBatteryHighImpedance(this DeviceViewModel device)
        {
            if (device?.Status is NetworkDeviceStatusViewModel ndsvm)
            {
                return ndsvm.StatusFlags != NetworkDeviceStatus.Unknown && ndsvm.StatusFlags.HasFlag(NetworkDeviceStatus.PSUBatteryHighImpedance);
            }

            return null;
        }
        /// <summary>
        /// Second-flag-set counterpart of TryGetPSUBatteryHighImpedance.
        /// </summary>
        public static bool? TryGetOtherPSUBatteryHighImpedance(this DeviceViewModel device)
        {
            if (device?.Status is RedundantNetworkDeviceStatusViewModel ndsvm)
            {
                return ndsvm.OtherStatusFlags != NetworkDeviceStatus.Unknown && ndsvm.OtherStatusFlags.HasFlag(NetworkDeviceStatus.PSUBatteryHighImpedance);
            }

            return null;
        }

        /// <summary>
        /// Charger fault of a network device's PSU, from StatusFlags.
        /// </summary>
        public static bool? TryGetPSUBatteryChargerFault(this DeviceViewModel device)
        {
            if (device?.Status is NetworkDeviceStatusViewModel ndsvm)
            {
                return ndsvm.StatusFlags != NetworkDeviceStatus.Unknown && ndsvm.StatusFlags.HasFlag(NetworkDeviceStatus.PSUBatteryChargerFault);
            }

            return null;
        }
        /// <summary>
        /// Second-flag-set counterpart of TryGetPSUBatteryChargerFault.
        /// </summary>
        public static bool? TryGetOtherPSUBatteryChargerFault(this DeviceViewModel device)
        {
            if (device?.Status is RedundantNetworkDeviceStatusViewModel ndsvm)
            {
                return ndsvm.OtherStatusFlags != NetworkDeviceStatus.Unknown && ndsvm.OtherStatusFlags.HasFlag(NetworkDeviceStatus.PSUBatteryChargerFault);
            }

            return null;
        }

        /// <summary>
        /// Input module faults come from the module's Faults field, after the shared Unknown check.
        /// </summary>
        public static bool? TryGetInputShortFault(this DeviceViewModel device)
        {
            if (device?.Status is InputModuleStatusViewModel sels)
            {
                return sels.StatusFlags != ChildDeviceStatus.Unknown && sels.Faults.HasFlag(InputModuleFaultFlags.InputShort);
            }

            return null;
        }

        /// <summary>
        /// Open-circuit bit of the same input module Faults field.
        /// </summary>
        public static bool? TryGetInputOpenFault(this DeviceViewModel device)
        {
            if (device?.Status is InputModuleStatusViewModel sels)
            {
                return sels.StatusFlags != ChildDeviceStatus.Unknown && sels.Faults.HasFlag(InputModuleFaultFlags.InputOpen);
            }

            return null;
        }

        /// <summary>
        /// The four output and relay methods share OutputModuleStatusViewModel and its Faults
        /// field. Each tests one bit, so several can be true at once.
        /// </summary>
        public static bool? TryGetOutputShortFault(this DeviceViewModel device)
        {
            if (device?.Status is OutputModuleStatusViewModel sels)
            {
                return sels.StatusFlags != ChildDeviceStatus.Unknown && sels.Faults.HasFlag(OutputModuleFaultFlags.OutputShort);
            }

            return null;
        }

        /// <summary>
        /// Open-circuit bit of the output line.
        /// </summary>
        public static bool? TryGetOutputOpenFault(this DeviceViewModel device)
        {
            if (device?.Status is OutputModuleStatusViewModel sels)
            {
                return sels.StatusFlags != ChildDeviceStatus.Unknown && sels.Faults.HasFlag(OutputModuleFaultFlags.OutputOpen);
            }

            return null;
        }

        /// <summary>
        /// Short-circuit bit of the relay.
        /// </summary>
        public static bool? TryGetRelayShortFault(this DeviceViewModel device)
        {
            if (device?.Status is OutputModuleStatusViewModel sels)
            {
                return sels.StatusFlags != ChildDeviceStatus.Unknown && sels.Faults.HasFlag(OutputModuleFaultFlags.RelayShort);
            }

            return null;
        }

        /// <summary>
        /// Open-circuit bit of the relay.
        /// </summary>
        public static bool? TryGetRelayOpenFault(this DeviceViewModel device)
        {
            if (device?.Status is OutputModuleStatusViewModel sels)
            {
                return sels.StatusFlags != ChildDeviceStatus.Unknown && sels.Faults.HasFlag(OutputModuleFaultFlags.RelayOpen);
            }

            return null;
        }

        /// <summary>
        /// DoorReleased is read from the door holder's Faults field, like MagnetFault and
        /// RemoteSwitchFault. It therefore goes through the same Unknown gate as those faults.
        /// </summary>
        public static bool? TryGetDoorReleased(this DeviceViewModel device)
        {
            if (device?.Status is DoorHolderStatusViewModel sels)
            {
                return sels.StatusFlags != ChildDeviceStatus.Unknown && sels.Faults.HasFlag(DoorHolderFaultFlags.DoorReleased);
            }

            return null;
        }

        /// <summary>
        /// Magnet bit of the door holder Faults field.
        /// </summary>
        public static bool? TryGetMagnetFault(this DeviceViewModel device)
        {
            if (device?.Status is DoorHolderStatusViewModel sels)
            {
                return sels.StatusFlags != ChildDeviceStatus.Unknown && sels.Faults.HasFlag(DoorHolderFaultFlags.MagnetFault);
            }

            return null;
        }

        /// <summary>
        /// Remote switch bit of the door holder Faults field.
        /// </summary>
        public static bool? TryGetRemoteSwitchFault(this DeviceViewModel device)
        {
            if (device?.Status is DoorHolderStatusViewModel sels)
            {
                return sels.StatusFlags != ChildDeviceStatus.Unknown && sels.Faults.HasFlag(DoorHolderFaultFlags.RemoteSwitchFault);
            }

            return null;
        }
        /// <summary>
        /// Applies only when IsCoordinator_SafeEscapeHUB accepts the identifier and the status is a
        /// network status; other devices give null. device.Identifier is read before the ?. guard,
        /// so device must not be null. ExtendedStatus is read without any Unknown check on
        /// StatusFlags.
        /// </summary>
        public static bool? TryGetConnectionLost(this DeviceViewModel device)
        {
            if (device.Identifier.IsCoordinator_SafeEscapeHUB() && device?.Status is NetworkDeviceStatusViewModel ndsvm)
            {
                return ndsvm.ExtendedStatus.HasFlag(NetworkDeviceExtendedStatus.CloudNotConnected);
            }

            return null;
        }

        /// <summary>
        /// Same gating as TryGetConnectionLost, but reads the ConfigurationFault bit of
        /// ExtendedStatus.
        /// </summary>
        public static bool? TryGetConfigurationFault(this DeviceViewModel device)
        {
            if (device.Identifier.IsCoordinator_SafeEscapeHUB() && device?.Status is NetworkDeviceStatusViewModel ndsvm)
            {
                return ndsvm.ExtendedStatus.HasFlag(NetworkDeviceExtendedStatus.ConfigurationFault);
            }

            return null;
        }

        /// <summary>
        /// Returns a plain bool, so devices the checks do not cover give false rather than null.
        /// Expanders with a network status read the SubstitutionAttempt extended flag without an
        /// Unknown check. Any other device falls through to the child status check, and a status
        /// matching neither branch gives false.
        /// </summary>
        public static bool TryGetSubstitutionAttempt(this DeviceViewModel device)
        {
            if (device.Identifier.IsExpander() && device?.Status is NetworkDeviceStatusViewModel ndsvm)
            {
                return ndsvm.ExtendedStatus.HasFlag(NetworkDeviceExtendedStatus.SubstitutionAttempt);
            }
            
            if (device?.Status is ChildDeviceStatusViewModel cds)
            {
                return cds.StatusFlags != ChildDeviceStatus.Unknown && cds.StatusFlags.HasFlag(ChildDeviceStatus.SubstitutionAttempt);
            }

            return false;
        }
    }
}
