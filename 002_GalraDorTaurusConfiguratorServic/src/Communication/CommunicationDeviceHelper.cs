/*
 * Builds the addressing data the communication layer needs to reach a network device, and finds
 * the channel to reach it over. GetTargetEndpointSettings copies system-wide radio settings plus
 * one device's address and unique ID into a TargetEndpointSettings. GetTargetEndpointInfo pairs
 * those settings with a ChannelInfo. The USB lookups scan the available channels, keep those whose
 * device identifier matches the wanted kind, and insist on exactly one match. The BLE lookup
 * instead derives a moniker straight from the unique ID.
 */
using GalraDor.TaurusConfigurator.Data.DataTypes;
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Data.Models;
using GalraDor.TaurusConfigurator.Services.Communication.Channels;
using GalraDor.TaurusConfigurator.Services.Communication.Channels.NetworkDeviceBLE;
using GalraDor.TaurusConfigurator.Services.Communication.Channels.NetworkDeviceUSB;
using System;
using System.Diagnostics;
using System.Linq;
using GetText;
using GalraDor.TaurusConfigurator.Services.Communication.Adapters.BluetoothLE_ST;

namespace GalraDor.TaurusConfigurator.Services.Communication
{
    /// <summary>
	/// Helpers for accessing with the communication service.
	/// </summary>
	public static class CommunicationDeviceHelper
    {
        /// <summary>
        /// The device must have an ExpanderNumber, because reading .Value on an empty nullable
        /// throws InvalidOperationException. Both passwords are written as zero.
        /// </summary>
        public static TargetEndpointSettings GetTargetEndpointSettings(FrequencyBand frequencyBand, SystemModel system, NetworkDeviceModel device)
        {
            Debug.Assert(device != null);

            // The band passed to the constructor is overwritten by the FrequencyBand initializer
            // below, so the frequencyBand argument decides the stored band. Backup channels C to E
            // that the system leaves unset become RadioChannel.Invalid, while A and B are copied
            // as they are.
            var endpointSettingsReq = new TargetEndpointSettings(FrequencyBand.Band868MHz)
            {
                SystemCode = system.SystemCode,
                Address = device.ExpanderNumber.Value,
                UniqueID = device.UniqueID,
                ChannelA = system.NetworkChannelA,
                ChannelB = system.NetworkChannelB,
                ChannelC = system.BackupNetworkChannelC ?? RadioChannel.Invalid,
                ChannelD = system.BackupNetworkChannelD ?? RadioChannel.Invalid,
                ChannelE = system.BackupNetworkChannelE ?? RadioChannel.Invalid,
                PasswordLevel1 = 0,
                PasswordLevel2 = 0,
                FrequencyBand = frequencyBand
            };

            return endpointSettingsReq;
        }

        public static TargetEndpointInfo GetTargetEndpointInfo(ChannelInfo channelInfo, FrequencyBand frequencyBand, SystemModel system, NetworkDeviceModel device)
        {
            Debug.Assert(channelInfo != null);
            Debug.Assert(device != null);

            var endpointSettings = GetTargetEndpointSettings(frequencyBand, system, device);

            var endpointInfo = new TargetEndpointInfo(channelInfo, endpointSettings);

            return endpointInfo;
        }

        /// <summary>
        /// Zero or several coordinator channels both throw a ChannelException with a localized
        /// message. Only a single match goes on to TryGetChannelInfo by its moniker; for example,
        /// two coordinators attached at once give "Too many coordinator devices found".
        /// </summary>
        public static ChannelInfo TryGetUSBDeviceInfo_Coordinator(NetworkDeviceUSBService communicationService)
        {
            var channelInfos = communicationService.GetAvailableChannels();

            var coordinatorChannelInfos = channelInfos.Where(c => DeviceIdentifierHelper.IsCoordinator(c.DeviceIdentifier));

            ChannelInfo channelInfo = null;

            if (coordinatorChannelInfos.Count() == 0)
                throw new ChannelException(GettextHelper.Catalog.GetString("No coordinator device found"), ChannelExceptionType.Generic);
            else if (coordinatorChannelInfos.Count() == 1)
                channelInfo = communicationService.TryGetChannelInfo(coordinatorChannelInfos.First().Moniker);
            else
                throw new ChannelException(GettextHelper.Catalog.GetString("Too many coordinator devices found"), ChannelExceptionType.Generic);

            return channelInfo;
        }

        /// <summary>
        /// Works like the coordinator lookup but filters on network-device identifiers, with the
        /// same rule of exactly one match.
        /// </summary>
        public static ChannelInfo TryGetUSBDeviceInfo_NetworkDevice(NetworkDeviceUSBService communicationService, byte deviceNumber)
        {
            var channelInfos = communicationService.GetAvailableChannels();

            var networkDeviceChannelInfos = channelInfos.Where(c => DeviceIdentifierHelper.IsNetworkDevice(c.DeviceIdentifier));

            ChannelInfo channelInfo = null;

            if (networkDeviceChannelInfos.Count() == 0)
                throw new ChannelException(GettextHelper.Catalog.GetString("No network device found"), ChannelExceptionType.Generic);
            else if (networkDeviceChannelInfos.Count() == 1)
                channelInfo = communicationService.TryGetChannelInfo(networkDeviceChannelInfos.First().Moniker);
            else
                throw new ChannelException(GettextHelper.Catalog.GetString("Too many network devices found"), ChannelExceptionType.Generic);

            return channelInfo;
        }
        /// <summary>
        /// No scan or count happens here: the moniker is computed from the unique ID and handed to
        /// the BLE service, which decides what comes back.
        /// </summary>
        public static ChannelInfo TryGetBLEDeviceInfo_Coordinator(NetworkDeviceBLEService communicationService, ulong uniqueID)
        {
            var moniker = BluetoothLEHelper.GetMoniker(uniqueID);

            var channelInfo = communicationService.TryGetChannelInfo(moniker);

            return channelInfo;
        }
    }

}
