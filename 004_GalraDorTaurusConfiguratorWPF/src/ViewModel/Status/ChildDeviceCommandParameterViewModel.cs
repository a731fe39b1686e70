/*
 * Lets the user pick a one-byte command and a parameter for a child device, and raises
 * RequestSendMessageToChild with a ChildRadioMessage built from them for a subscriber to send.
 * Choosing a command rebuilds Parameters so that each entry packs the command into the high byte
 * and 0 to 255 into the low byte. CommLayerStatus is set from outside and drives both the Message
 * text and whether SendCommand can run. SendCommand is enabled only in the AVAILABLE state.
 */
using GalraDor.TaurusConfigurator.Data.ViewModels;
using GalraDor.TaurusConfigurator.Data.ViewModels.DataTypes;
using GalraDor.TaurusConfigurator.Services.Communication.PCInterface;
using CommunityToolkit.Mvvm.Input;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GalraDor.TaurusConfigurator.WPF.ViewModel.Status
{
    public class ChildDeviceCommandParameterViewModel : WindowAwareViewModel
    {
        public DeviceViewModel CurrentDevice { get; protected set; }
        private string _message;
        public string Message
        {
            get { return _message; }
            private set { SetProperty(ref _message, value, "Message"); }
        }
        public enum ChildCommLayerStatus
        {
            UNAVAILABLE,
            AVAILABLE,
            SENDING
        }
        public List<byte> Commands { get; protected set; }
        private byte _selectedCommand;
        public byte SelectedCommand
        {
            get { return _selectedCommand; }
            set
            {
                if (_selectedCommand != value)
                {
                    _selectedCommand = value;
                    OnPropertyChanged("SelectedCommand");
                    // Rebuilds all 256 parameters for the new command, for example command 0x12
                    // gives 0x1200 through 0x12FF, and ReplaceRange swaps in the whole list.
                    List<ushort> parameters = new List<ushort>();
                    for (int i = 0; i < 256; i++)
                    {
                        // The byte is promoted to int before the shift, and i is always below 256,
                        // so the result fits in 16 bits.
                        ushort paramerter = (ushort)((value << 8) | i);
                        parameters.Add(paramerter);
                    }
                    Parameters.ReplaceRange(parameters);
                }
            }
        }
        public NotifiableCollection<ushort> Parameters { get; private set; }

        private ushort _selectedParameter;
        public ushort SelectedParameter
        {
            get { return _selectedParameter; }
            set
            {
                if (_selectedParameter != value)
                {
                    _selectedParameter = value;
                    OnPropertyChanged("SelectedParameter");
                    SendCommand.NotifyCanExecuteChanged();
                }
            }
        }
        /// <summary>
        /// Defaults to UNAVAILABLE, the first enum member, but Message stays null until this
        /// property is first assigned, because only the setter writes the text.
        /// </summary>
        ChildCommLayerStatus _commLayerStatus;
        public ChildCommLayerStatus CommLayerStatus
        {
            get
            {
                return _commLayerStatus;
            }
            set
            {
                // Sets the user message for each state and refreshes SendCommand's enabled state.
                switch (value)
                {
                    case ChildCommLayerStatus.UNAVAILABLE:
                        Message = GettextHelper.Catalog.GetString("Messages can be sent only with status monitoring running");
                        break;
                    case ChildCommLayerStatus.AVAILABLE:
                        Message = GettextHelper.Catalog.GetString("Press a button to send a command to the child");
                        break;
                    case ChildCommLayerStatus.SENDING:
                        Message = GettextHelper.Catalog.GetString("...sending message...");
                        break;
                }
                _commLayerStatus = value;
                // The null-conditional call skips the refresh when SendCommand has not been
                // created yet.
                SendCommand?.NotifyCanExecuteChanged();
            }
        }
        public event EventHandler<ChildRadioMessage> RequestSendMessageToChild;
        public RelayCommand SendCommand { get; private set; }
        private void _SendCommand()
        {
            // Only the low byte of SelectedParameter is sent, so 0x12AB becomes paramOrValue 0xAB,
            // and the command byte comes from SelectedCommand.
            var command = new ChildRadioMessage
            {
                DeviceAddress = CurrentDevice.Address,
                Type = ChildRadioMessage.MessageType.CMD,
                cmdOrAddress = (byte)SelectedCommand,
                paramOrValue = (byte)SelectedParameter
            };
            RequestSendMessageToChild?.Invoke(this, command);
        }
        /// <summary>
        /// Used as the canExecute callback for SendCommand. The setters call
        /// NotifyCanExecuteChanged so the UI re-queries it.
        /// </summary>
        public bool _SendMessageCanExecute()
        {
            return _commLayerStatus == ChildCommLayerStatus.AVAILABLE;
        }

        public ChildDeviceCommandParameterViewModel(DeviceViewModel deviceVM)
        {
            System.Diagnostics.Debug.Assert(deviceVM != null);

            CurrentDevice = deviceVM;
            Commands = new List<byte>();
            Parameters = new NotifiableCollection<ushort>();

            for (int i = 0; i < 256; i++)
            {
                Commands.Add((byte)i);
                Parameters.Add((ushort)i);
            }

            // Both assignments equal the field defaults of 0, so neither setter body runs. The
            // plain 0 to 255 parameters already match command 0, because 0 << 8 | i equals i.
            SelectedCommand = Commands.First();
            SelectedParameter = Parameters.First();

            // Created last, after the selections are set up.
            SendCommand = new RelayCommand(_SendCommand, _SendMessageCanExecute);
        }
    }
}
