/*
 * Properties that each network device exposes on top of IDeviceProperties: identity and position
 * numbers, firmware versions, a routing table, consistency flags, radio channels, tamper and PSU
 * settings, and redundancy pair data.
 */
using GalraDor.TaurusConfigurator.Data.DataTypes;
using System;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes.NetworkDevices;

namespace GalraDor.TaurusConfigurator.Data.Models
{
    public interface INetworkDeviceProperties : IDeviceProperties
    {
        #region Properties

        int NetworkDeviceID { get; }
        /// <summary>
        /// This and the two numbers below are nullable, so a device may have no value for them;
        /// check HasValue before use.
        /// </summary>
        byte? ExpanderNumber { get; set; }
        ushort? FCPNumber { get; set; } 
        ushort? FCPLoopNumber { get; set; }
        Version AppMCUFirmwareVersion { get; set; } 
        Version DevFirmwareVersion { get; set; } 

        IRoutingTable RoutingTable { get; }

        bool NeedProgramming { get; set; }
        bool NeedRedundancyAlignment { get; set; } 

        GalraDor.TaurusConfigurator.Data.DataTypes.RadioChannel FieldChannelA { get; set; }
        GalraDor.TaurusConfigurator.Data.DataTypes.RadioChannel FieldChannelB { get; set; }
        GalraDor.TaurusConfigurator.Data.DataTypes.RadioChannel CurrentNetworkChannelA { get; set; }
        GalraDor.TaurusConfigurator.Data.DataTypes.RadioChannel CurrentNetworkChannelB { get; set; }
        GalraDor.TaurusConfigurator.Data.DataTypes.RadioChannel CurrentFieldChannelA { get; set; }
        GalraDor.TaurusConfigurator.Data.DataTypes.RadioChannel CurrentFieldChannelB { get; set; }

        /// <summary>
        /// The raw tamper and PSU bytes have only getters here; the interface offers settable views
        /// beside them.
        /// </summary>
        byte RawTamperConfiguration { get; }
        bool IsTamperEnabled { get; set; }

        /// <summary>
        /// Four PSUSignalMode values of two bits each come to eight bits, the width of this byte.
        /// </summary>
        byte RawPSUConfiguration { get; }
        PSUSignalMode PSUMainsFault { get; set; } 
        PSUSignalMode PSUBatteryFault { get; set; }
        PSUSignalMode PSUBatteryHighImpedance { get; set; } 
        PSUSignalMode PSUBatteryChargerFault { get; set; } 

        bool IsRedundancyEnabled { get; set; } 
        RedundancyMode RedundancyMode { get; set; } 

        ulong OtherUniqueID { get; set; } 
        ushort OtherVirtualAddress { get; set; } 

        /// <summary>
        /// Read-only test that sits beside the settable OtherVirtualAddress.
        /// </summary>
        bool HasValidOtherVirtualAddressValue { get; }

        bool ConnectWithPasspartout { get; set; } 

        #endregion
    }
}
