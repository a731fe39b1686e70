/*
 * Sixteen-bit network device status in which some members share bits, so one value can match
 * several names.
 */
using System;

namespace GalraDor.TaurusConfigurator.Data.ViewModels.NetworkDevices
{
    [Flags]
    public enum NetworkDeviceStatus : UInt16
    {
        Normal_Jamming = 0x0000,
        /// <summary>
        /// 0b01 &lt;&lt; 12 is 0x1000, bit 12, which no other named member uses.
        /// </summary>
        Normal_LinkQuality = (0b01 << 12),

        Tamper = (1 << 0),

        GeneralFault = (1 << 1),
        FatalFault = (1 << 2),

        PSUMainFault = (1 << 3),
        PSUBatteryFault = (1 << 4),
        PSUBatteryHighImpedance = (1 << 5),
        PSUBatteryChargerFault = (1 << 6),

        RTCBatteryFault = (1 << 7),

        JammingFieldChannelA = (1 << 8),
        JammingFieldChannelB = (1 << 9),
        JammingNetworkChannelA = (1 << 10),
        JammingNetworkChannelB = (1 << 11),

        /// <summary>
        /// 0x0300 covers both field-channel jamming bits, and the next mask, 0x0C00, covers both
        /// network-channel ones.
        /// </summary>
        LqMark_PrimaryPath = (0b11 << 8),
        LqMark_BackupPath =  (0b11 << 10),

        Online = (1 << 13),
        LinkFault = (1 << 14),
        PCConnected = (1 << 15),

        /// <summary>
        /// Has all bits set, so HasFlag returns true for every member, Online and LinkFault
        /// included.
        /// </summary>
        Unknown = 0xFFFF,

        // Other names of the same values, as the callers write them.
        SyncComplete = Online
    }
}
