/*
 * Extension methods that interpret network device status flags: a fault test over a fixed set of
 * flags, a cloud fault test over the extended status, a reduction to Unknown, Fault or Normal, and
 * extraction of two 2-bit link quality values. GetSimplifiedStatus builds on the other tests.
 */
using GalraDor.TaurusConfigurator.Data.Models.DataTypes;
using CommunityToolkit.Mvvm.ComponentModel;
using GalraDor.TaurusConfigurator.Data.Models.NetworkDevices;

namespace GalraDor.TaurusConfigurator.Data.ViewModels.NetworkDevices
{
    // Network Device Status Helper ----------------------------
    public static class NetworkDeviceStatusHelper
    {
        // INTERFACE

        public static bool HasFaults(this NetworkDeviceStatus status)
        {
            // Any one of these nine flags counts as a fault; flags not listed here never do.
            return
                status.HasFlag(NetworkDeviceStatus.FatalFault) ||
                status.HasFlag(NetworkDeviceStatus.GeneralFault) ||
                status.HasFlag(NetworkDeviceStatus.LinkFault) ||
                status.HasFlag(NetworkDeviceStatus.PSUBatteryChargerFault) || // PBCF Signal also causes the same status bit
                status.HasFlag(NetworkDeviceStatus.PSUBatteryFault) ||
                status.HasFlag(NetworkDeviceStatus.PSUBatteryHighImpedance) ||
                status.HasFlag(NetworkDeviceStatus.PSUMainFault) ||
                status.HasFlag(NetworkDeviceStatus.RTCBatteryFault) ||
                status.HasFlag(NetworkDeviceStatus.Tamper);
        }

        public static bool IsNormal(this NetworkDeviceStatus status)
        {
            return !HasFaults(status);
        }

        public static bool HasCloudFault(this NetworkDeviceExtendedStatus extendedStatus)
        {
            return
                extendedStatus.HasFlag(NetworkDeviceExtendedStatus.CloudNotConnected) ||
                extendedStatus.HasFlag(NetworkDeviceExtendedStatus.ConfigurationFault);
        }

        public static SimplifiedDeviceStatus GetSimplifiedStatus(this NetworkDeviceStatus status, NetworkDeviceExtendedStatus extendedStatus)
        {
            // Checks run in priority order: Unknown first, then device faults or a substitution
            // attempt, then cloud faults, then normal.
            if (status == NetworkDeviceStatus.Unknown)
                return SimplifiedDeviceStatus.Unknown;

            if (status.HasFaults() || extendedStatus.HasFlag(NetworkDeviceExtendedStatus.SubstitutionAttempt))
                return SimplifiedDeviceStatus.Fault;

            if (extendedStatus.HasCloudFault())
                return SimplifiedDeviceStatus.Fault;

            // Reaching this check means HasFaults was false, so IsNormal() is true here.
            if (status.IsNormal() || extendedStatus.HasFlag(NetworkDeviceExtendedStatus.Normal))
                return SimplifiedDeviceStatus.Normal;

            return SimplifiedDeviceStatus.Unknown;
        }

        public static bool GetLinkQualityValues(this NetworkDeviceStatus status, out byte primaryPath, out byte secondaryPath)
        {
            // Without Normal_LinkQuality both outputs are 0 and false is returned, so callers must
            // check the result to tell a 0 reading from no reading.
            if (!status.HasFlag(NetworkDeviceStatus.Normal_LinkQuality))
            {
                primaryPath = 0;
                secondaryPath = 0;
                return false;
            }

            // Primary path is bits 8–9 and secondary bits 10–11, each 0 to 3; bits 8–11 equal to
            // binary 1110 give primary 2 and secondary 3.
            primaryPath = (byte)(((ushort)status >> 8) & 3);
            secondaryPath = (byte)(((ushort)status >> 10) & 3);
            return true;
        }
    }
}
