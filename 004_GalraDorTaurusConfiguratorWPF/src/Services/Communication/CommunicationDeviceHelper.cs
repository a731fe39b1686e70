using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Data.ViewModels;
using GalraDor.TaurusConfigurator.Services.Communication;
using GalraDor.TaurusConfigurator.Services.Communication.Channels;
using GalraDor.TaurusConfigurator.Services.Communication.Channels.NetworkDeviceUSB;
using GalraDor.TaurusConfigurator.WPF.Properties;
using GalraDor.TaurusConfigurator.WPF.View.Dialogs;
using CommonServiceLocator;

namespace GalraDor.TaurusConfigurator.WPF.Services.Communication
{
    /// <summary>
    /// Chooses the link to a coordinator or network device from the saved channel setting and pairs
    /// it with the radio settings for that target.
    /// </summary>
    public static class CommunicationDeviceHelper
    {
        #region Private Fields

        /// <summary>
        /// Never read in the methods shown.
        /// </summary>
        private static readonly DataContextViewModel _dataContext;

        #endregion //Private Fields

        #region Constructors / Destructors

        /// <summary>
        /// Runs once on first use of the class, so the service locator must already be configured
        /// by then.
        /// </summary>
        static CommunicationDeviceHelper()
        {
            _dataContext = ServiceLocator.Current.GetInstance<DataContextViewModel>();
        }

        #endregion //Constructors / Destructors

        #region  Public Methods

        /// <summary>
        /// Gets the currently configured target endpoint (channel) info.
        /// </summary>
        /// <param name="communicationService">The communication service.</param>
        /// <param name="device">The remote network device.</param>
        /// <param name="result">The result.</param>
        public static TargetEndpointInfo? GetTargetEndpointInfo(ICommunicationService communicationService, NetworkDeviceViewModel device, out TargetEndpointResult result)
        {
            // Debug.Assert only fires in debug builds; a release build goes on and fails later on
            // a null.
            Debug.Assert(communicationService != null);
            Debug.Assert(device != null);

            //Is the device identifier unique?

            if (!device.HasUniqueID)
            {
                // Endpoint settings carry the unique ID, so a device without one cannot be
                // addressed.
                result = TargetEndpointResult.Error_DeviceWithoutUniqueID;
                return null;
            }

            //Try to get device info of the "original" channel

            var channelType = (ChannelType)Settings.Default.SelectedCommunicationChannel;
            ChannelInfo? channelInfo = null;
            // Any other saved channel value leaves channelInfo null and ends as
            // Error_NoDeviceFound.
            switch (channelType)
            {
                case ChannelType.USB:
                    string usbSerialString = NetworkDeviceViewModelHelper.GetUsbSerialNumberString(device);


                    // The device's USB serial picks the attached device, so a different device on
                    // the cable gives no match.
                    channelInfo = communicationService.NetworkDeviceUSB.TryGetChannelInfo(usbSerialString);
                    break;
                case ChannelType.USBDongle:
                    channelInfo = Settings.Default.SelectedUSBDongle;
                    break;
                case ChannelType.BLEDongle:
                    channelInfo = Settings.Default.SelectedBLEDongle;
                    break;
            }

            if (channelInfo == null)
            {
                // Exactly one unknown USB channel means something is attached but is not the
                // device asked for; zero or several fall through to Error_NoDeviceFound.
                if (channelType == ChannelType.USB)
                {
                    var unknownChannels = communicationService.NetworkDeviceUSB.GetUnknownChannels();
                    if (unknownChannels.Length == 1)
                    {
                        result = TargetEndpointResult.Error_UnknownDeviceConnected;
                        return null;
                    }
                }

                result = TargetEndpointResult.Error_NoDeviceFound;
                return null;
            }

            //Try to get target endpoint settings

            var app = (App)Application.Current;
            // The frequency band goes both to the constructor and to the property, so the two
            // always hold the same value.
            var endpointSettings = new TargetEndpointSettings(app.FrequencyBand)
            {
                SystemCode = device.System.SystemCode,
                Address = device.ExpanderNumber!.Value,
                UniqueID = device.UniqueID!.Value,
                ChannelA = device.System.NetworkChannelA,
                ChannelB = device.System.NetworkChannelB,
                ChannelC = device.System.BackupNetworkChannelC ?? 0xff,
                ChannelD = device.System.BackupNetworkChannelD ?? 0xff,
                ChannelE = device.System.BackupNetworkChannelE ?? 0xff,
                PasswordLevel1 = 0,
                PasswordLevel2 = 0,
                FrequencyBand = app.FrequencyBand
            };

            result = TargetEndpointResult.Success;
            return new TargetEndpointInfo(channelInfo, endpointSettings);
        }

        /// <summary>
        /// Tries to get the USB device info of the coordinator device.
        /// </summary>
        /// <param name="communicationService">The communication service.</param>
        private static ChannelInfo? _TryGetUSBDeviceInfo_Coordinator(NetworkDeviceUSBService communicationService)
        {
            // The set of coordinators is taken once and then searched; only exactly one match is
            // used, while none or several show an error and return null.
            ChannelInfo[] availableChannels = communicationService.GetAvailableChannels();
            IEnumerable<ChannelInfo> coordinatorDevices = availableChannels.Where(c => c.DeviceIdentifier.IsCoordinator());

            ChannelInfo? result = null;
            if (coordinatorDevices.Count() == 0)
            {
                var msg = GettextHelper.Catalog.GetString("No coordinator device found");
                DialogHelper.ShowError(msg);
            }
            else if (coordinatorDevices.Count() == 1)
            {
                var deviceInfo = coordinatorDevices.First();
                // Searches the channel again by moniker, so a device unplugged since the list was
                // taken still gives null.
                result = communicationService.TryGetChannelInfo(deviceInfo.Moniker);
            }
            else
            {
                var msg = GettextHelper.Catalog.GetString("Too many coordinator devices found");
                DialogHelper.ShowError(msg);
            }

            return result;
        }

        /// <summary>
        /// Tries to get the USB device info of the network device.
        /// </summary>
        /// <param name="communicationService">The communication service.</param>
        /// <param name="deviceNumber">The device number.</param>
        private static ChannelInfo? _TryGetUSBDeviceInfo_NetworkDevice(NetworkDeviceUSBService communicationService, byte deviceNumber)
        {
            ChannelInfo[] availableChannels = communicationService.GetAvailableChannels();
            IEnumerable<ChannelInfo> networkDevices = availableChannels.Where(c => c.DeviceIdentifier.IsNetworkDevice());

            ChannelInfo? result = null;
            if (networkDevices.Count() == 0)
            {
                var msg = GettextHelper.Catalog.GetString("No network device found");
                DialogHelper.ShowError(msg);
            }
            else if (networkDevices.Count() == 1)
            {
                var deviceInfo = networkDevices.First();
                result = communicationService.TryGetChannelInfo(deviceInfo.Moniker);
            }
            else
            {
                var msg = GettextHelper.Catalog.GetString("Too many network devices found");
                DialogHelper.ShowError(msg);
            }

            return result;
        }

        /// <summary>
        /// Tries to get the target endpoint settings by opening a dialog window.
        /// Returns null if the user canceled the operation.
        /// </summary>
        /// <param name="acquireNewSystem">Whether a new system shall be acquired or if an existing system is needed.</param>
        private static TargetEndpointSettings? _TryGetTargetEndpointSettings(bool acquireNewSystem)
        {
            // Modal dialog; the address is preset to 1 before it opens so the user sees that
            // default.
            var dialog = new NetworkDeviceRemoteCredentialsDialog(false, acquireNewSystem);
            dialog.ViewModel.Address = 1; //Default address
            // ShowDialog returns bool?; false and null both count as cancelled.
            if (dialog.ShowDialog() != true)
                return null;

            return dialog.ViewModel.GetTargetEndpointSettings();
        }

        /// <summary>
        /// Asks the user for all necessary info in order to connect to a remote network device.
        /// Returns null if the user canceled the operation.
        /// </summary>
        /// <param name="communicationService">The communication service.</param>
        /// <param name="acquireNewSystem">Whether a new system shall be acquired or if an existing system is needed.</param>
        public static TargetEndpointInfo? GetTargetEndpointInfo(ICommunicationService communicationService, bool acquireNewSystem)
        {
            Debug.Assert(communicationService != null);

            var channelType = (ChannelType)Settings.Default.SelectedCommunicationChannel;
            ChannelInfo? channelInfo = null;
            TargetEndpointSettings? endpointSettings = null;
            // Over USB no credentials dialog is shown and default settings are used; the dongles
            // ask the user for the remote settings.
            switch (channelType)
            {
                case ChannelType.USB:
                    channelInfo = _TryGetUSBDeviceInfo_Coordinator(communicationService.NetworkDeviceUSB);

                    var app = (App)Application.Current;
                    endpointSettings = new TargetEndpointSettings(app.FrequencyBand);

                    break;
                case ChannelType.USBDongle:
                    channelInfo = Settings.Default.SelectedUSBDongle;
                    endpointSettings = _TryGetTargetEndpointSettings(acquireNewSystem);
                    break;
                case ChannelType.BLEDongle:
                    channelInfo = Settings.Default.SelectedBLEDongle;
                    endpointSettings = _TryGetTargetEndpointSettings(acquireNewSystem);
                    break;
            }

            // Null covers a cancelled dialog, a missing dongle selection, a failed coordinator
            // search and an unknown channel type.
            if (channelInfo == null || endpointSettings == null)
            {
                return null;
            }

            return new TargetEndpointInfo(channelInfo, endpointSettings);
        }

        /// <summary>
        /// Gets the target endpoint info for target endpoints situated on network devices.
        /// Returns null if the user canceled the operation or no device was connected.
        /// </summary>
        /// <param name="communicationService">The communication service.</param>
        /// <param name="deviceNumber">The device number of the network device.</param>
        public static TargetEndpointInfo? GetNetworkDeviceEndpointInfo(ICommunicationService communicationService, byte deviceNumber)
        {
            Debug.Assert(communicationService != null);

            var channelType = (ChannelType)Settings.Default.SelectedCommunicationChannel;
            ChannelInfo? channelInfo = null;
            TargetEndpointSettings? endpointSettings = null;
            // Only the USB channel can reach a network device directly; every other channel
            // returns null.
            if (channelType == ChannelType.USB)
            {
                channelInfo = _TryGetUSBDeviceInfo_NetworkDevice(communicationService.NetworkDeviceUSB, deviceNumber);

                var app = (App)Application.Current;
                endpointSettings = new TargetEndpointSettings(app.FrequencyBand);
            }

            if (channelInfo == null || endpointSettings == null)
            {
                return null;
            }

            return new TargetEndpointInfo(channelInfo, endpointSettings);
        }

        #endregion  //Public Methods        
    }
}
