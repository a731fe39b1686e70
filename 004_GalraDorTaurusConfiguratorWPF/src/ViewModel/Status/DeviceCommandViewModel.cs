/*
 * Backs a status panel that sends radio commands to one selected device, or broadcast commands
 * through a coordinator. It does this by building ChildRadioMessage objects and raising one of two
 * events, and a subscriber performs the actual transmission. Each public RelayCommand pairs a send
 * method with a can-execute rule, and every rule ends by requiring _SendMessageCanExecute. That
 * gate checks device consistency, the absence of a substitution attempt and an AVAILABLE
 * communication layer. CommLayerStatus is set from outside and drives both the text shown in
 * Message and command availability. The device-type properties are recomputed from the identifier
 * on each read, while the system-wide green LED flag is fixed once in the constructor.
 */
using GalraDor.TaurusConfigurator.Data.DataTypes;
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Data.KnowledgeBase;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes;
using GalraDor.TaurusConfigurator.Data.ViewModels;
using GalraDor.TaurusConfigurator.Data.ViewModels.DataTypes;
using GalraDor.TaurusConfigurator.Data.ViewModels.NetworkDevices;
using GalraDor.TaurusConfigurator.Services.Communication.PCInterface;
using FirmwareFeatureHelper = GalraDor.TaurusConfigurator.Services.KnowledgeBase.FirmwareFeatureHelper;
using GalaSoft.MvvmLight.CommandWpf;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace GalraDor.TaurusConfigurator.WPF.ViewModel.Status
{
    public class DeviceCommandViewModel : WindowAwareViewModel
    {
        /// <summary>
        /// Used to look up the system's network devices and its coordinator; it is assigned once in
        /// the constructor and never replaced.
        /// </summary>
        private readonly StatusViewModel _statusVM;
        /// <summary>
        /// True when every network device of the device's system reports the GreenLedTest firmware
        /// feature; it is computed once in the constructor, so later firmware changes are not
        /// reflected.
        /// </summary>
        private readonly bool _networkDeviceHasGreenLedTest;

        // Fields, Properties
        private string _message;
        /// <summary>
        /// Starts at UNAVAILABLE, the enum's default value, until a caller sets CommLayerStatus;
        /// Message stays null until that setter first runs.
        /// </summary>
        private ChildCommLayerStatus _commLayerStatus;

        public DeviceViewModel CurrentDevice { get; protected set; }

        public string Message
        {
            get => _message;
            private set => SetProperty(ref _message, value);
        }

        /// <summary>
        /// True for input children except call points, transmitter interfaces, loop interfaces and
        /// thermal fire detectors; each read calls the helpers again for the current identifier.
        /// </summary>
        public bool DeviceHasTestMode => DeviceIdentifierHelper.IsChildDevice_Input(CurrentDevice.Identifier)
                                         && DeviceIdentifierHelper.GetDeviceType(CurrentDevice.Identifier) != DeviceType.CallPoint
                                         && DeviceIdentifierHelper.GetDeviceType(CurrentDevice.Identifier) != DeviceType.TransmitterInterface
                                         && DeviceIdentifierHelper.GetDeviceType(CurrentDevice.Identifier) != DeviceType.LoopInterface
                                         && !DeviceIdentifierHelper.IsFireDetector_Thermal(CurrentDevice.Identifier);
        public bool DeviceIsInput => DeviceIdentifierHelper.IsChildDevice_Input(CurrentDevice.Identifier);
        public bool DeviceIsOutput => DeviceIdentifierHelper.IsChildDevice_Output(CurrentDevice.Identifier);
        public bool DeviceIsChild => DeviceIdentifierHelper.IsChildDevice(CurrentDevice.Identifier);
        /// <summary>
        /// True only for sounders, flashers and fire fighter telephones, the device types with tone
        /// outputs.
        /// </summary>
        public bool DeviceHasTones => DeviceIdentifierHelper.GetDeviceType(CurrentDevice.Identifier) == DeviceType.Sounder
                         || DeviceIdentifierHelper.GetDeviceType(CurrentDevice.Identifier) == DeviceType.Flasher
                         || DeviceIdentifierHelper.GetDeviceType(CurrentDevice.Identifier) == DeviceType.FireFighterTelephone;
        public bool DeviceIsSmartEvacuationLight => DeviceIdentifierHelper.GetDeviceType(CurrentDevice.Identifier) == DeviceType.EvacuationLight;

        public bool DeviceHasGreenLedTest
        {
            get
            {
                // Both conditions must hold: the whole system's network devices support the
                // feature, and this device is a child whose own firmware has it; a non-child
                // device yields false.
                if (!_networkDeviceHasGreenLedTest)
                    return false;
                if (CurrentDevice is ChildDeviceViewModel device)
                    return FirmwareFeatureHelper.HasFeature(device, FirmwareFeature.Feature_ChildDevice_GreenLedTest);
                return false;
            }
        }

        public enum ChildCommLayerStatus
        {
            UNAVAILABLE,
            AVAILABLE,
            SENDING
        }

        public ChildCommLayerStatus CommLayerStatus
        {
            get => _commLayerStatus;
            set
            {
                // Message is updated before the state is stored; a value outside the three members
                // leaves Message as it was but is still stored below.
                switch (value)
                {
                    case ChildCommLayerStatus.UNAVAILABLE:
                        Message = GettextHelper.Catalog.GetString("Messages can be sent only with status monitoring running");
                        break;
                    case ChildCommLayerStatus.AVAILABLE:
                        Message = GettextHelper.Catalog.GetString("Press a button to send a command to the device");
                        break;
                    case ChildCommLayerStatus.SENDING:
                        Message = GettextHelper.Catalog.GetString("...sending message...");
                        break;
                    default:
                        break;
                }

                // Fires only when the status crosses into or out of AVAILABLE; for example
                // UNAVAILABLE to SENDING does not fire, while SENDING to AVAILABLE does.
                // _commLayerStatus still holds the old value at this point.
                if ((_commLayerStatus != ChildCommLayerStatus.AVAILABLE && value == ChildCommLayerStatus.AVAILABLE)
                    || (_commLayerStatus == ChildCommLayerStatus.AVAILABLE && value != ChildCommLayerStatus.AVAILABLE))
                {
                    // Handle UI command buttons availability
                    SendPrimaryToneOn.RaiseCanExecuteChanged();
                }

                // Stored after the transition check so the comparison above still sees the
                // previous state.
                _commLayerStatus = value;
            }
        }

        // Constructors
        public DeviceCommandViewModel(StatusViewModel statusVM, DeviceViewModel deviceVM)
        {
            // The asserts run only in debug builds; in release, a null deviceVM instead fails at
            // the CurrentDevice.System access below with a NullReferenceException.
            Debug.Assert(statusVM != null);
            Debug.Assert(deviceVM != null);

            _statusVM = statusVM;
            CurrentDevice = deviceVM;

            IEnumerable<NetworkDeviceViewModel> networkDevices = _statusVM.GetNetworkDevices(CurrentDevice.System);
            // Counts devices lacking the feature, and zero negatives sets the flag, including for
            // an empty collection. Example: three network devices with one lacking the feature
            // gives a count of 1, so the flag is false.
            int countGreenLedNegatives = networkDevices.Count(nd => !FirmwareFeatureHelper.HasFeature(nd, FirmwareFeature.Feature_ChildDevice_GreenLedTest));
            _networkDeviceHasGreenLedTest = countGreenLedNegatives == 0;

            // Each command gets a can-execute rule; the three output commands share one, as do the
            // two test mode commands, the two many-children resets and the two LED commands.
            SendPrimaryToneOn = new RelayCommand(_SendPrimaryToneOn, _SendOutputCommand_CanExecute);
            SendSecondaryToneOn = new RelayCommand(_SendSecondaryToneOn, _SendOutputCommand_CanExecute);
            SendOutputOff = new RelayCommand(_SendOutputOff, _SendOutputCommand_CanExecute);
            SendReset = new RelayCommand(_SendReset, _SendMessageCanExecute);
            SendResetToManyChilden = new RelayCommand(_SendResetToManyChildren, _SendResetToManyChildren_CanExecute);
            SendPhysicalResetToManyChildren = new RelayCommand(_SendPhysicalResetToManyChildren, _SendResetToManyChildren_CanExecute);
            SendEnterTestMode = new RelayCommand(_SendEnterTestMode, _SendTestMessageCanExecute);
            SendExitTestMode = new RelayCommand(_SendExitTestMode, _SendTestMessageCanExecute);
            SendLocationTest = new RelayCommand(_SendLocationTest, _SendMessageCanExecute);
            SendLuminaryTest = new RelayCommand(_SendLuminaryTest, _SendMessageCanExecute);
            SendPhysicalReset = new RelayCommand(_SendPhysicalReset, _SendMessageCanExecute);
            SendSetWULmode = new RelayCommand(_SendSetWULmode, _SendSetWULmode_CanExecute);
            SendGreenLedBlink = new RelayCommand(_SendGreenLedBlinkCommand, _SendLedCommand_CanExecute);
            SendLedOff = new RelayCommand(_SendLedOffCommand, _SendLedCommand_CanExecute);
        }

        // Events
        public event EventHandler<ChildRadioMessage> RequestSendMessageToChild;
        /// <summary>
        /// Both events only hand the built message to subscribers; nothing is transmitted from this
        /// class, and with no subscriber the ?.Invoke calls do nothing.
        /// </summary>
        public event EventHandler<ChildRadioMessage> RequestSendMessageToManyChildren;

        // Commands
        public RelayCommand SendPrimaryToneOn { get; private set; }

        private void _SendPrimaryToneOn()
        {
            // Tone parameter 1 selects the primary tone; _SendSecondaryToneOn uses 2 and
            // _SendOutputOff uses 0.
            RequestSendMessageToChild?.Invoke(this, _CreateSetOutputMessage(1));
        }

        public RelayCommand SendSecondaryToneOn { get; private set; }

        private void _SendSecondaryToneOn()
        {
            RequestSendMessageToChild?.Invoke(this, _CreateSetOutputMessage(2));
        }

        public RelayCommand SendOutputOff { get; private set; }

        private void _SendOutputOff()
        {
            RequestSendMessageToChild?.Invoke(this, _CreateSetOutputMessage(0));
        }

        /// <summary>
        /// Builds an OUTPUT command addressed to the current device, with the tone byte as its
        /// parameter.
        /// </summary>
        private ChildRadioMessage _CreateSetOutputMessage(byte tone)
        {
            ChildRadioMessage childRadioMessage = new ChildRadioMessage
            {
                DeviceAddress = CurrentDevice.Address,
                Type = ChildRadioMessage.MessageType.CMD,
                cmdOrAddress = (byte)ChildRadioMessage.CommandType.OUTPUT,
                paramOrValue = tone
            };

            return childRadioMessage;
        }

        public RelayCommand SendPhysicalReset { get; private set; }

        private void _SendPhysicalReset()
        {
            ChildRadioMessage childRadioMessage = new ChildRadioMessage
            {
                DeviceAddress = CurrentDevice.Address,
                Type = ChildRadioMessage.MessageType.CMD,
                cmdOrAddress = (int)ChildRadioMessage.CommandType.RESET,
                paramOrValue = 0 // GENERAL RESET
            };

            RequestSendMessageToChild?.Invoke(this, childRadioMessage);
        }

        public RelayCommand SendReset { get; private set; }
        /// <summary>
        /// Builds the same RESET message with parameter 0 as _SendPhysicalReset, though the two are
        /// exposed as separate commands.
        /// </summary>
        private void _SendReset()
        {
            ChildRadioMessage childRadioMessage = new ChildRadioMessage
            {
                DeviceAddress = CurrentDevice.Address,
                Type = ChildRadioMessage.MessageType.CMD,
                cmdOrAddress = (int)ChildRadioMessage.CommandType.RESET,
                paramOrValue = 0 // GENERAL RESET
            };

            RequestSendMessageToChild?.Invoke(this, childRadioMessage);
        }

        public RelayCommand SendResetToManyChilden { get; private set; }
        private void _SendResetToManyChildren()
        {
            // Sent with this device's own address; the RESET command has no parameter that leaves
            // the sender out, so the general reset is sent.
            _SendCommandToManyChildren(CurrentDevice.Address, ChildRadioMessage.CommandType.RESET, 0 /* GENERAL RESET */);
        }

        public RelayCommand SendPhysicalResetToManyChildren { get; private set; }
        private void _SendPhysicalResetToManyChildren()
        {
            // Uses DeviceAddress.Empty rather than the device's own address as in
            // _SendResetToManyChildren; both send RESET with parameter 0.
            _SendCommandToManyChildren(DeviceAddress.Empty, ChildRadioMessage.CommandType.RESET, 0 /* GENERAL RESET */);
        }

        /// <summary>
        /// Shared builder for broadcast commands: unlike the single-child senders, it takes the
        /// address explicitly and raises RequestSendMessageToManyChildren.
        /// </summary>
        private void _SendCommandToManyChildren(DeviceAddress address, ChildRadioMessage.CommandType commandType, byte parameter)
        {
            ChildRadioMessage childRadioMessage = new ChildRadioMessage
            {
                DeviceAddress = address,
                Type = ChildRadioMessage.MessageType.CMD,
                cmdOrAddress = (byte)commandType,
                paramOrValue = parameter
            };

            RequestSendMessageToManyChildren?.Invoke(this, childRadioMessage);
        }

        private bool _SendResetToManyChildren_CanExecute()
        {
            bool result = false;
            // Only coordinators qualify for the many-children resets, and the general gate below
            // can still veto it.
            if (DeviceIdentifierHelper.IsCoordinator(CurrentDevice.Identifier))
            {
                result = true;
            }

            if (!_SendMessageCanExecute())
            {
                result = false;
            }

            return result;
        }

        public RelayCommand SendSetWULmode { get; private set; }
        /// <summary>
        /// SET_WUL is sent with a zero parameter; availability depends on the child firmware having
        /// the wake-up link command feature.
        /// </summary>
        private void _SendSetWULmode()
        {
            ChildRadioMessage childRadioMessage = new ChildRadioMessage
            {
                DeviceAddress = CurrentDevice.Address,
                Type = ChildRadioMessage.MessageType.CMD,
                cmdOrAddress = (int)ChildRadioMessage.CommandType.SET_WUL,
                paramOrValue = 0 //Future use
            };

            RequestSendMessageToChild?.Invoke(this, childRadioMessage);
        }

        public RelayCommand SendEnterTestMode { get; private set; }
        private void _SendEnterTestMode()
        {
            RequestSendMessageToChild?.Invoke(this, _CreateTestModeMessage(true));
        }

        public RelayCommand SendExitTestMode { get; private set; }
        private void _SendExitTestMode()
        {
            RequestSendMessageToChild?.Invoke(this, _CreateTestModeMessage(false));
        }

        /// <summary>
        /// Enter and exit share the TEST command and differ only in the parameter byte.
        /// </summary>
        private ChildRadioMessage _CreateTestModeMessage(bool enter)
        {
            ChildRadioMessage childRadioMessage = new ChildRadioMessage
            {
                DeviceAddress = CurrentDevice.Address,
                Type = ChildRadioMessage.MessageType.CMD,
                cmdOrAddress = (int)ChildRadioMessage.CommandType.TEST,
                paramOrValue = (byte)(enter ? 1 : 0) // SWITCH ON / SWITCH OFF TEST MODE
            };

            return childRadioMessage;
        }

        public RelayCommand SendLocationTest { get; private set; }
        private void _SendLocationTest()
        {
            // Location test lights the LED through SET_LED with parameter 2, beside 1 for green
            // and 0 for off in _CreateLedMessage.
            ChildRadioMessage childRadioMessage = new ChildRadioMessage
            {
                DeviceAddress = CurrentDevice.Address,
                Type = ChildRadioMessage.MessageType.CMD,
                cmdOrAddress = (int)ChildRadioMessage.CommandType.SET_LED,
                paramOrValue = 2 // RED
            };

            RequestSendMessageToChild?.Invoke(this, childRadioMessage);
        }

        public RelayCommand SendLuminaryTest { get; private set; }
        private void _SendLuminaryTest()
        {
            // Sends the same TEST message with parameter 1 as SendEnterTestMode, but is gated only
            // by the general rule, not the coordinator rule.
            ChildRadioMessage childRadioMessage = new ChildRadioMessage
            {
                DeviceAddress = CurrentDevice.Address,
                Type = ChildRadioMessage.MessageType.CMD,
                cmdOrAddress = (int)ChildRadioMessage.CommandType.TEST,
                paramOrValue = 1 // SWITCH ON TEST MODE
            };

            RequestSendMessageToChild?.Invoke(this, childRadioMessage);
        }

        /// <summary>
        /// General gate combined into every other can-execute rule. The device must be consistent
        /// or awaiting redundancy alignment and must have no substitution attempt. The
        /// communication layer must be AVAILABLE, so SENDING and UNAVAILABLE both block every
        /// command.
        /// </summary>
        private bool _SendMessageCanExecute()
        {
            if (!DeviceConsistencyHelper.IsConsistentOrToBeRedundancyAligned(CurrentDevice.Consistency))
                return false;

            if (DeviceStatusHelper.TryGetSubstitutionAttempt(CurrentDevice))
                return false;

            if (_commLayerStatus != ChildCommLayerStatus.AVAILABLE)
                return false;

            return true;
        }

        /// <summary>
        /// Test mode is allowed only for children whose coordinator exists and is not a
        /// VegaTranslatorMark2.
        /// </summary>
        private bool _SendTestMessageCanExecute()
        {
            bool result = false;
            if (CurrentDevice is ChildDeviceViewModel device)
            {
                CoordinatorViewModel coordinator = _statusVM.GetCoordinator(device.System);
                // The property pattern is false for a null coordinator, so a child whose system
                // has no coordinator cannot enter test mode.
                if (coordinator is {Identifier: not DeviceIdentifier.NetworkDevice_VegaTranslatorMark2})
                    result = true;
            }

            // Checked last so it can override a true result; a passing gate leaves the coordinator
            // outcome unchanged.
            if (!_SendMessageCanExecute())
            {
                result = false;
            }

            return result;
        }

        private bool _SendSetWULmode_CanExecute()
        {
            bool result = false;
            // The && short-circuits, so the firmware feature check runs only for child devices.
            if (CurrentDevice is ChildDeviceViewModel device && FirmwareFeatureHelper.HasFeature(device, FirmwareFeature.Feature_20241001_ChildDevice_EnterWakeUpLinkCommand))
            {
                result = true;
            }

            if (!_SendMessageCanExecute())
            {
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Same coordinator rule as the test mode commands: a child under a coordinator that is
        /// present and not a VegaTranslatorMark2.
        /// </summary>
        private bool _SendOutputCommand_CanExecute()
        {
            bool result = false;
            if (CurrentDevice is ChildDeviceViewModel device)
            {
                CoordinatorViewModel coordinator = _statusVM.GetCoordinator(device.System);
                // Example: a child under a VegaTranslatorMark2 coordinator gets false here, the
                // opposite of the LED rule.
                if (coordinator is {Identifier: not DeviceIdentifier.NetworkDevice_VegaTranslatorMark2})
                    result = true;
            }

            if (!_SendMessageCanExecute())
            {
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Both LED commands are SET_LED messages; activate selects green, otherwise off.
        /// </summary>
        private ChildRadioMessage _CreateLedMessage(bool activate)
        {
            // SET_LED is the same command the location test sends with parameter 2.
            ChildRadioMessage childRadioMessage = new ChildRadioMessage
            {
                DeviceAddress = CurrentDevice.Address,
                Type = ChildRadioMessage.MessageType.CMD,
                cmdOrAddress = (byte)ChildRadioMessage.CommandType.SET_LED,
                paramOrValue = activate
                    ? (byte)1 // GREEN
                    : (byte)0 // OFF
            };

            return childRadioMessage;
        }

        public RelayCommand SendGreenLedBlink { get; private set; }
        private void _SendGreenLedBlinkCommand()
        {
            RequestSendMessageToChild?.Invoke(this, _CreateLedMessage(true));
        }

        public RelayCommand SendLedOff { get; private set; }
        private void _SendLedOffCommand()
        {
            RequestSendMessageToChild?.Invoke(this, _CreateLedMessage(false));
        }

        /// <summary>
        /// This is the reverse of the output and test mode rules: the LED commands need a
        /// VegaTranslatorMark2 and a child whose firmware has the GreenLedTest feature.
        /// </summary>
        private bool _SendLedCommand_CanExecute()
        {
            bool result = false;
            if (CurrentDevice is ChildDeviceViewModel device)
            {
                // The child's own firmware is checked here, not the system-wide flag behind
                // DeviceHasGreenLedTest; a null coordinator leaves result false.
                if (FirmwareFeatureHelper.HasFeature(device, FirmwareFeature.Feature_ChildDevice_GreenLedTest))
                {
                    CoordinatorViewModel coordinator = _statusVM.GetCoordinator(device.System);
                    if (coordinator is {Identifier: DeviceIdentifier.NetworkDevice_VegaTranslatorMark2})
                    {
                        result = true;
                    }
                    else
                    {
                        result = false;
                    }
                }
            }

            if (!_SendMessageCanExecute())
            {
                result = false;
            }

            return result;
        }
    }
}
