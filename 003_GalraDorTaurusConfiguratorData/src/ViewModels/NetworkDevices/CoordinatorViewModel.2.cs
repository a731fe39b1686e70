/*
 * Bit layouts of a network device's status word and extended status word, both read by masking.
 */
using GalraDor.TaurusConfigurator.Data.Models.DataTypes.NetworkDevices;
using GalraDor.TaurusConfigurator.Data.ViewModels.DataTypes;
using GalraDor.TaurusConfigurator.Data.ViewModels.DataTypes.ChildDevices;
using GalraDor.TaurusConfigurator.Localization;
using GalaSoft.MvvmLight;
using System;

namespace GalraDor.TaurusConfigurator.Data.ViewModels.NetworkDevices
{
    [Flags]
    public enum NetworkDeviceStatus : ushort
    {
        // Source: NetworkLayer/include/Manager_Network_Status.h
        //         TelvanorLinkageServices/Xpander_Core_Sys/include/XPANDER_Core_Sys_Getters.h
        //         Taurus: Network Device Status

        Normal_Jamming                  = (0),
        /// <summary>
        /// Bit 12 (0x1000) is the one bit between the path-quality fields and Online.
        /// </summary>
        Normal_LinkQuality              = (1 << 12),
        Tamper                          = (1 << 0),
        GeneralFault                    = (1 << 1),
        FatalFault                      = (1 << 2),
        PSUMainFault                    = (1 << 3),
        PSUBatteryFault                 = (1 << 4),
        PSUBatteryHighImpedance         = (1 << 5),
        PSUBatteryChargerFault          = (1 << 6),
        RTCBatteryFault                 = (1 << 7),
        JammingFieldChannelA            = (1 << 8),
        JammingFieldChannelB            = (1 << 9),
        JammingNetworkChannelA          = (1 << 10),
        JammingNetworkChannelB          = (1 << 11),
        /// <summary>
        /// The two path-quality masks reuse the jamming bits. LqMark_PrimaryPath is 0x0300 over
        /// bits 8–9 and LqMark_BackupPath is 0x0C00 over bits 10–11. So (status &amp;
        /// LqMark_PrimaryPath) &gt;&gt; 8 reads a value from 0 to 3; for status 0x0200 it gives 2.
        /// </summary>
        LqMark_PrimaryPath              = (0b11 << 8),
        LqMark_BackupPath               = (0b11 << 10),
        Online                          = (1 << 13), // Note: this mask is set as the first available bit because set when global status is different 0
        LinkFault                       = (1 << 14),
        PCConnected                     = (1 << 15),

        /// <summary>
        /// Unknown sets all sixteen bits, so it matches every mask and must be tested first.
        /// </summary>
        Unknown                         = 0xFFFF,
    }

    /// <summary>
    /// Extended status uses bit 0 for the substitution state and bits 1–2 for the configuration
    /// state.
    /// </summary>
    [Flags]
    public enum NetworkDeviceExtendedStatus : ushort
    {
        // Taurus: Table 14.6 - Substitution State
        Normal = (0),
        SubstitutionAttempt = (1 << 0),

        // Taurus: Table 14.7 – Configuration State
        CloudNotConnected = (1 << 1),
        ConfigurationFault = (1 << 2),
    }
}
