using GalraDor.TaurusConfigurator.Services.Communication;
using GalraDor.TaurusConfigurator.Services.Communication.Channels;
using System.Windows;
using System.Diagnostics;

using WpfApp         = System.Windows.Application;

using DevicesProps   = GalraDor.TaurusConfigurator.WPF.Properties.Settings;

using AppDialogs     = GalraDor.TaurusConfigurator.WPF.View.Dialogs;
using AppDataModels  = GalraDor.TaurusConfigurator.Data.ViewModels;
using NetworkDeviceUSB = GalraDor.TaurusConfigurator.Services.Communication.Channels.NetworkDeviceUSB;

namespace GalraDor.TaurusConfigurator.WPF.Services.Communication
{
    /// <summary>
    /// Resolves how to reach a network device using the channel type stored in the application
    /// settings, asking the user for credentials or an identifier where the channel needs them.
    /// </summary>
    public static class CommunicationDeviceHelperWpf
    {
        /// <summary>
        /// Gets the communication channel information referring to the specified network device.
        /// </summary>
        /// <param name="communicationService">The communication service.</param>
        /// <param name="device">The target device view model.</param>
        /// <param name="searchOptions">The search options.</param>
        /// <param name="result">The result of the operation.</param>
        /// <returns>
        /// Communication channel information relative to the specified network device.
        /// </returns>
        public static TargetEndpointInfo GetTargetEndpointInfo(ICommunicationService communicationService, 
                                                               AppDataModels.NetworkDeviceViewModel    device, 
                                                               out TargetEndpointResult                result,
                                                               TargetEndpointSearchOptions 	           searchOptions = null)
        {
            Debug.Assert(communicationService != null);
            Debug.Assert(device != null);

            // A device without a unique ID is rejected before the channel check, so it reports a
            // result and never throws.
            if (!device.HasUniqueID) 
            {
                result = TargetEndpointResult.Error_DeviceWithoutUniqueID;
                return null;
            }

            // Throw exception with the proper message describing the cause 
            // if the specified device is not available through the selected communication channel
            ChannelType selectedChannelType = (ChannelType)DevicesProps.Default.SelectedCommunicationChannel;
            // A null options object counts as validation enabled, so only an explicit true skips
            // the channel check.
            if (searchOptions?.IgnoreCommunicationChannelValidation != true)
            {
                if (!CommunicationChannelHelper.IsAvailableForDevice(selectedChannelType, device.Identifier, out ChannelType? suggestedChannelType))
                {
                    // This is the one path that throws rather than setting result, so callers must
                    // handle TargetEndpointException as well as the result code.
                    throw new TargetEndpointException(selectedChannelType, suggestedChannelType);
                }
            }

            // A redundant slave is only reachable if redundancy is on and the other unique ID is
            // valid. Either failure returns before any channel lookup.
            if (searchOptions?.ForcedDevice == TargetEndpointSearchOptions.Device.RedundantSlave)
            {
                if (!AppDataModels.DeviceViewModelHelper.HasRedundancyEnabled(device))
                {
                    result = TargetEndpointResult.Error_NoDeviceFound;
                    return null;
                }

                // The parsed value is not used here. Only the success of the check matters.
                string uniqueIDOtherString;
                if (!AppDataModels.DeviceViewModelHelper.HasValidOtherUniqueIDValue(device, out uniqueIDOtherString))
                {
                    result = TargetEndpointResult.Error_DeviceWithoutUniqueID;
                    return null;
                }
            }

            ChannelInfo channelInfo = null;
            switch (selectedChannelType)
            {
            case ChannelType.NetworkDeviceUSB:
                string usbSerialNumberString;
                // Switching on a nullable enum: null options and Device.None both fall to default
                // and use the device's own serial number.
                switch (searchOptions?.ForcedDevice)
                {
                case TargetEndpointSearchOptions.Device.RedundantSlave: 
                    usbSerialNumberString = AppDataModels.NetworkDeviceViewModelHelper.GetOtherUsbSerialNumberString(device);
                    break;
                case TargetEndpointSearchOptions.Device.ExpanderMark2: 
                    usbSerialNumberString = AppDataModels.NetworkDeviceViewModelHelper.GetOtherIdentifierUsbSerialNumberString(device, Data.DataTypes.Devices.DeviceIdentifier.ExpanderMark2);
                    break;
                default:
                    usbSerialNumberString = AppDataModels.NetworkDeviceViewModelHelper.GetUsbSerialNumberString(device);
                    break;
                }
                channelInfo = communicationService.NetworkDeviceUSB.TryGetChannelInfo(usbSerialNumberString);
                break;
            case ChannelType.DongleUSB:
                // Dongle channels ignore ForcedDevice and the device identity and return whichever
                // dongle is saved in settings.
                channelInfo = DevicesProps.Default.SelectedUSBDongle;
                break;
            case ChannelType.DongleBLE:
                channelInfo = DevicesProps.Default.SelectedBLEDongle;
                break;
            case ChannelType.NetworkDeviceBLE:
                // For a redundant slave, BLE reaches the partner unit through OtherUniqueID
                // instead of the device's own UniqueID.
                if (searchOptions?.ForcedDevice == TargetEndpointSearchOptions.Device.RedundantSlave)
                    channelInfo = communicationService.NetworkDeviceBLE.TryGetChannelInfo(device.Properties.OtherUniqueID);
                else
                    channelInfo = communicationService.NetworkDeviceBLE.TryGetChannelInfo(device.UniqueID);
                break;
            default:
                break;
            }

            if (channelInfo == null)
            {
                // When no USB match exists and exactly one unidentified USB device is attached,
                // the likely cause is the wrong unit being connected. That gets its own error
                // instead of "not found". Zero or two or more unknown channels still report not
                // found.
                if (selectedChannelType == ChannelType.NetworkDeviceUSB)
                {
                    ChannelInfo[] unknownChannels = communicationService.NetworkDeviceUSB.GetUnknownChannels();
                    if (unknownChannels.Length == 1)
                    {
                        result = TargetEndpointResult.Error_UnknownDeviceConnected;
                        return null;
                    }
                }

                result = TargetEndpointResult.Error_NoDeviceFound;
                return null;
            }


            App app = ((App)WpfApp.Current);
            // The frequency band comes from the running App, so this overload only works inside
            // the WPF application.
            TargetEndpointInfo retval = CommunicationDeviceHelper.GetTargetEndpointInfo(channelInfo, app.FrequencyBand,device.System.Model, device.Model);

            result = TargetEndpointResult.Success;
            return retval;
        }

        /// <summary>
        /// Wrapper of <see cref="CommunicationDeviceHelper.TryGetUSBDeviceInfo_Coordinator"/> which notifies the user of any catched exception.
        /// </summary>
        private static ChannelInfo _TryGetUSBDeviceInfo_Coordinator(NetworkDeviceUSB.NetworkDeviceUSBService communicationService)
        {
            // Returns null when the lookup throws ChannelException, after showing the message.
            // Other exception types are not caught.
            ChannelInfo channelInfo = null;

            try
            {
                channelInfo = CommunicationDeviceHelper.TryGetUSBDeviceInfo_Coordinator(communicationService);
            } 
            catch (ChannelException exc)
            {
                DialogHelper.ShowError(exc.Message, "");
            }

            return channelInfo;
        }

        /// <summary>
        /// Wrapper of <see cref="CommunicationDeviceHelper.TryGetUSBDeviceInfo_NetworkDevice"/> which notifies the user of any catched exception.
        /// </summary>
        private static ChannelInfo _TryGetUSBDeviceInfo_NetworkDevice(NetworkDeviceUSB.NetworkDeviceUSBService communicationService, byte deviceNumber)
        {
            // Same contract as the coordinator wrapper: ChannelException becomes an error dialog
            // and a null return.
            ChannelInfo channelInfo = null;

            try
            {
                channelInfo = CommunicationDeviceHelper.TryGetUSBDeviceInfo_NetworkDevice(communicationService, deviceNumber);
            } 
            catch (ChannelException exc)
            {
                DialogHelper.ShowError(exc.Message, "");
            }

            return channelInfo;
        }


        /// <summary>
        /// Shows a dialog to ask the user for system and device remote credentials (only if remote authentication is enabled)
        /// and builds a <see cref="TargetEndpointSettings"/> object according to the insterted credentials and the currently selected frequency band.
        /// </summary>
        private static TargetEndpointSettings _TryGetRemoteTargetEndpointSettings(bool acquireNewSystem)
        {
            // Returns null when the dialog is cancelled or closed. Callers treat that as "no
            // endpoint".
            TargetEndpointSettings remoteSettings = null;

            AppDialogs.NetworkDeviceRemoteCredentialsDialog dialog = new AppDialogs.NetworkDeviceRemoteCredentialsDialog(showAddress: false, 
                                                                                                                          showUUID: acquireNewSystem);
            // The address field is hidden, so the address is fixed to 1 before the dialog is
            // shown.
            dialog.ViewModel.Address = 1;
            if (dialog.ShowDialog() == true)
            {
                remoteSettings = dialog.ViewModel.GetTargetEndpointSettings();
            }

            return remoteSettings;
        }


        /// <summary>
        /// Gets the communication channel information referring to the currently selected target device (USB, Dongle or BLE).
        /// </summary>
        /// <param name="communicationService">The communication service.</param>
        /// <param name="acquireNewSystem">Logical value indicating if the specified device has to be acquired with ownership parameter equal to DAP_OWN_NEW_SYSTEM</param>
        /// <returns>
        /// Communication channel information relative to the currently selected target device (USB, Dongle or BLE).
        /// </returns>        
        public static TargetEndpointInfo GetTargetEndpointInfo(ICommunicationService communicationService, bool acquireNewSystem)
        {
            Debug.Assert(communicationService != null);

            // Select the correct channel type
            ChannelType selectedChannelType = (ChannelType)DevicesProps.Default.SelectedCommunicationChannel;

            // Both values must end up non-null for an endpoint to be returned. Any cancelled
            // dialog or failed lookup leaves one of them null.
            ChannelInfo          channelInfo    = null;
            TargetEndpointSettings remoteSettings = null;

            switch (selectedChannelType)
            {
            case ChannelType.NetworkDeviceUSB:
                channelInfo    = _TryGetUSBDeviceInfo_Coordinator(communicationService.NetworkDeviceUSB);
                // Direct USB and BLE need no credentials prompt. They use fixed L1 settings
                // instead of the App's frequency band.
                remoteSettings = new TargetEndpointSettings(Data.DataTypes.FrequencyBand.L1);
                break;
            case ChannelType.DongleUSB:
                channelInfo    = DevicesProps.Default.SelectedUSBDongle;
                // For dongles, acquireNewSystem only affects the credentials dialog. The dongle
                // itself comes from settings.
                remoteSettings = _TryGetRemoteTargetEndpointSettings(acquireNewSystem);
                break;
            case ChannelType.DongleBLE:
                channelInfo    = DevicesProps.Default.SelectedBLEDongle;
                remoteSettings = _TryGetRemoteTargetEndpointSettings(acquireNewSystem);
                break;
            case ChannelType.NetworkDeviceBLE:
                AppDialogs.NetworkDeviceUniqueIDDialog dialog = new AppDialogs.NetworkDeviceUniqueIDDialog();
                if (dialog.ShowDialog() == true)
                {
                    // The unique ID typed by the user both finds the BLE device and is stored in
                    // the settings, so the two always match.
                    channelInfo    = CommunicationDeviceHelper.TryGetBLEDeviceInfo_Coordinator(communicationService.NetworkDeviceBLE, dialog.ViewModel.UniqueID);
                    remoteSettings = new TargetEndpointSettings(Data.DataTypes.FrequencyBand.L1){ UniqueID = dialog.ViewModel.UniqueID };
                }
                break;
            default:
                break;
            }

            if (channelInfo == null || remoteSettings == null)
            {
                return null;
            }

            return new TargetEndpointInfo(channelInfo, remoteSettings);
        }


        /// <summary>
        /// Gets the communication channel information referring to the specified network device, intending to change its network address 
        /// or to fix its ownership.
        /// <para>
        /// This method assumes that each network device is connected to a separate USB serial port. Thus it works regardless of the deviceNumber parameter actual value only if USB channel is selected.
        /// </para>
        /// </summary>
        /// <param name="communicationService">The communication service.</param>
        /// <param name="deviceNumber">The network device number.</param>
        /// <returns>
        /// Communication channel information relative to the currently selected target device (USB, Dongle or BLE).
        /// </returns>
        public static TargetEndpointInfo GetNetworkDeviceEndpointInfo(ICommunicationService communicationService, byte deviceNumber)
        {
            Debug.Assert(communicationService != null);

            // Select the correct channel type
            ChannelType selectedChannelType = (ChannelType)DevicesProps.Default.SelectedCommunicationChannel;

            ChannelInfo               channelInfo    = null;
            TargetEndpointSettings    remoteSettings = null;

            // Currently, we're able to recover the assigned serial port only in USB cases 
            if (selectedChannelType == ChannelType.NetworkDeviceUSB)
            {
                channelInfo    = _TryGetUSBDeviceInfo_NetworkDevice(communicationService.NetworkDeviceUSB, deviceNumber);
                remoteSettings = new TargetEndpointSettings(Data.DataTypes.FrequencyBand.L1);
            }

            if(channelInfo == null || remoteSettings == null)
            {
                return null;
            }

            return new TargetEndpointInfo(channelInfo, remoteSettings);
        }
    }
}
