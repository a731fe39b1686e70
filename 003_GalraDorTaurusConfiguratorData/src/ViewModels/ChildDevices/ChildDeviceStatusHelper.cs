/*
 * Extension methods that classify a child device from its ChildDeviceStatus flags, a separate set
 * of battery flags and, in GetSimplifiedStatus, its status view model. HasFaults and IsNormal are
 * built from the single-flag checks. GetSimplifiedStatus reduces all of these inputs to one
 * SimplifiedDeviceStatus by testing conditions in a fixed priority order, so the first condition
 * that matches decides the result.
 */
using GalraDor.TaurusConfigurator.Data.ViewModels.DataTypes.ChildDevices;

namespace GalraDor.TaurusConfigurator.Data.ViewModels.ChildDevices
{
    using Models.DataTypes;
    using DataTypes.ChildDevices.OutputModules;
    using ViewModels.ChildDevices.OutputModules;
    using DataTypes.ChildDevices;

    public static class ChildDeviceStatusHelper
    {
        public static bool HasAlarms(this ChildDeviceStatus status) => status.HasFlag(ChildDeviceStatus.Alarm);

        public static bool HasOutputActivated(this ChildDeviceStatus status) => status.HasFlag(ChildDeviceStatus.OutputActivated);

        public static bool HasLinkFault(this ChildDeviceStatus status) => status.HasFlag(ChildDeviceStatus.LinkFault);

        /// <summary>
        /// A fault is any one of these: the device Fault, LinkFault, MaxAttempts or Tamper flag, or
        /// a fault or low-charge flag on battery A or battery B. LinkFault therefore counts both as
        /// a link fault and as a fault.
        /// </summary>
        public static bool HasFaults(this ChildDeviceStatus status, ChildDeviceBatteryStatusFlags batteryStatus)
        {
            bool hasFault = (status.HasFlag(ChildDeviceStatus.Fault) ||
                             status.HasFlag(ChildDeviceStatus.LinkFault) ||
                             status.HasFlag(ChildDeviceStatus.MaxAttempts) ||
                             status.HasFlag(ChildDeviceStatus.Tamper) ||
                             batteryStatus.HasFlag(ChildDeviceBatteryStatusFlags.BatteryAFault) ||
                             batteryStatus.HasFlag(ChildDeviceBatteryStatusFlags.BatteryALow) ||
                             batteryStatus.HasFlag(ChildDeviceBatteryStatusFlags.BatteryBFault) ||
                             batteryStatus.HasFlag(ChildDeviceBatteryStatusFlags.BatteryBLow));

            if (hasFault) return true;

            return false;
        }

        /// <summary>
        /// Normal means no alarm, no activated output and no fault from HasFaults.
        /// SubstitutionAttempt and the view model's fault flags are not part of this check.
        /// </summary>
        public static bool IsNormal(this ChildDeviceStatus status, ChildDeviceBatteryStatusFlags batteryStatus) => status.HasAlarms() == false && status.HasOutputActivated() == false && status.HasFaults(batteryStatus) == false;

        public static SimplifiedDeviceStatus GetSimplifiedStatus(this ChildDeviceStatus status, ChildDeviceBatteryStatusFlags batteryStatus, ChildDeviceStatusViewModel childStatusVM)
        {
            // Unknown is matched by equality rather than HasFlag and is checked before everything
            // else.
            if (status == ChildDeviceStatus.Unknown) return SimplifiedDeviceStatus.Unknown;

            // Link fault outranks alarm. For example, a status with both LinkFault and Alarm set
            // yields LinkFault.
            if (status.HasLinkFault()) return SimplifiedDeviceStatus.LinkFault;
            if (status.HasAlarms()) return SimplifiedDeviceStatus.Alarm;
            if (status.HasOutputActivated()) return SimplifiedDeviceStatus.OutputActivated;
            // Door released applies only to door holder view models. It ranks below an activated
            // output and above every fault check.
            if (childStatusVM is DoorHolderStatusViewModel dhStatusVM && dhStatusVM.Faults.HasFlag(DoorHolderFaultFlags.DoorReleased)) return SimplifiedDeviceStatus.DoorReleased;

            if (status.HasFaults(batteryStatus) || status.HasFlag(ChildDeviceStatus.SubstitutionAttempt) || childStatusVM.InternalStatusHasFaultFlags()) return SimplifiedDeviceStatus.Fault;
            // Reached only when none of the conditions above matched.
            if (status.IsNormal(batteryStatus)) return SimplifiedDeviceStatus.Normal;

            return SimplifiedDeviceStatus.Unknown;
        }
    }
}
