/*
 * Keeps a settings panel's channel-type radio buttons and Bluetooth LE status rows in step with a
 * SettingsViewModel, in both directions. When the DataContext changes, the control detaches from
 * the old model and pushes the new model's BLE availability, BLE enabled flags and selected
 * channel type into the controls. It then subscribes to PropertyChanged, so later model changes
 * re-run the same setter methods. Checking a radio button writes the matching ChannelType back to
 * the data context. The constructor collapses the two dongle BLE rows to zero height and applies
 * the localized texts once.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using GalraDor.TaurusConfigurator.Shared.View;
using GalraDor.TaurusConfigurator.WPF.ViewModel;
using GalraDor.TaurusConfigurator.Services.Communication.Channels;
using System.ComponentModel;

#nullable enable

namespace GalraDor.TaurusConfigurator.WPF.View.Settings
{
    /// <summary>
    /// Interaction logic for CommunicationInterfaceControl.xaml
    /// </summary>
    public partial class CommunicationInterfaceControl : AdaptableUserControl
    {
        #region Constructor

        public CommunicationInterfaceControl() : base(false)
        {
            InitializeComponent();
            // setup hiding
            GridLength   rowNoHeight        = new GridLength(0.0d);

            // A fixed height of 0 hides both dongle BLE rows while keeping their elements in the
            // tree, so _SetDongleBLEStatus can still enable, disable and update them.
            dongleBLERow1.Height            = rowNoHeight;
            dongleBLERow2.Height            = rowNoHeight;

            ApplyLocalization();
        }

        #endregion

        /// <summary>
        /// Left empty, so a change of interaction mode has no effect on this control.
        /// </summary>
        protected override void AdaptUIToInteractionMode(InteractionMode interactionMode)
        {
        }

        /// <summary>
        /// Outcomes: available and enabled leaves the rows and radio button enabled and both
        /// messages hidden; available but disabled keeps the controls enabled and shows only the
        /// "disabled" message; not available disables everything and shows only "not available",
        /// whatever isBLEEnabled is. Hidden keeps the message's layout space, so the rows don't
        /// shift when it toggles.
        /// </summary>
        private void _SetDongleBLEStatus(Boolean isBLEAvailable, Boolean isBLEEnabled)
        {
            if(isBLEAvailable)
            {
                dongleBLERow1.IsEnabled             = true;
                dongleBLERow2.IsEnabled             = true;

                dongleBLERadioButton.IsEnabled      = true;
                dongleBLENotAvailableMessage.Visibility = Visibility.Hidden;

                if (isBLEEnabled)
                    dongleBLEDisabledMessage.Visibility = Visibility.Hidden;
                else
                    dongleBLEDisabledMessage.Visibility = Visibility.Visible;
            }
            else
            {
                dongleBLERow1.IsEnabled             = false;
                dongleBLERow2.IsEnabled             = false;

                dongleBLERadioButton.IsEnabled      = false;
                dongleBLENotAvailableMessage.Visibility = Visibility.Visible;
                dongleBLEDisabledMessage.Visibility = Visibility.Hidden;
            }
        }
        /// <summary>
        /// Same three outcomes as the dongle variant, except that no radio button is touched
        /// directly; only the network device BLE row's IsEnabled changes.
        /// </summary>
        private void _SetNetworkDeviceBLEStatus(Boolean isBLEAvailable, Boolean isBLEEnabled)
        {
            if (isBLEAvailable)
            {
                networkDeviceBLERow.IsEnabled      = true;
                networkDeviceBLENotAvailableMessage.Visibility = Visibility.Hidden;

                if (isBLEEnabled)
                    networkDeviceBLEDisabledMessage.Visibility = Visibility.Hidden;
                else
                    networkDeviceBLEDisabledMessage.Visibility = Visibility.Visible;
            }
            else
            {
                networkDeviceBLERow.IsEnabled       = false;
                networkDeviceBLENotAvailableMessage.Visibility = Visibility.Visible;
                networkDeviceBLEDisabledMessage.Visibility     = Visibility.Hidden;
            }
        }
        /// <summary>
        /// A ChannelType not listed here leaves every radio button as it was.
        /// </summary>
        private void _SetChannelType(ChannelType channelType)
        {
            switch(channelType)
            {
                case ChannelType.NetworkDeviceUSB:
                    networkDeviceUSBRadioButton.IsChecked = true;
                    break;
                case ChannelType.DongleUSB:
                    dongleUSBRadioButton.IsChecked = true;
                    break;
                case ChannelType.DongleBLE:
                    dongleBLERadioButton.IsChecked = true;
                    break;
                case ChannelType.NetworkDeviceBLE:
                    networkDeviceBLERadioButton.IsChecked = true;
                    break;
            }
        }

        /// <summary>
        /// Runs whenever DataContext is replaced, including the first assignment and a change to
        /// null.
        /// </summary>
        private void AdaptableUserControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // unregister from prev view model changes
            var prevViewModel = e.OldValue as SettingsViewModel;
            if(prevViewModel is not null)
            {
                // Before detaching, both BLE areas are reset to "available and enabled". If the
                // new context is not a SettingsViewModel, the controls are then left enabled with
                // no status messages rather than still showing the old model's state.
                _SetDongleBLEStatus(true, true);
                _SetNetworkDeviceBLEStatus(true, true);

                // Detaching stops the old model from driving this control, and its delegate no
                // longer references this control.
                prevViewModel.PropertyChanged -= Settings_PropertyChanged;
            }

            //  register to new view model changes
            var newViewModel = e.NewValue as SettingsViewModel;
            if (newViewModel is not null)
            {
                // The current state is pushed before subscribing, so the controls are correct even
                // if the model never raises PropertyChanged for these properties.
                _SetDongleBLEStatus(newViewModel.IsDongleBLEAvailable, newViewModel.IsDongleBLEEnabled);
                _SetNetworkDeviceBLEStatus(newViewModel.IsNetworkDeviceBLEAvailable, newViewModel.IsNetworkDeviceBLEEnabled);
                _SetChannelType(newViewModel.SelectedChannelType);

                newViewModel.PropertyChanged += Settings_PropertyChanged;
            }
        }

        private void Settings_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            // Notifications from a sender that is not a SettingsViewModel are ignored.
            var viewModel = sender as SettingsViewModel;
            if(viewModel is not null)
            {
                switch (e.PropertyName)
                {
                    // A change to either flag re-applies both current values, because the visible
                    // result depends on the pair. For example, Available=true with Enabled
                    // changing to false shows the "disabled" message.
                    case nameof(SettingsViewModel.IsDongleBLEAvailable):
                    case nameof(SettingsViewModel.IsDongleBLEEnabled):
                        _SetDongleBLEStatus(viewModel.IsDongleBLEAvailable, viewModel.IsDongleBLEEnabled);
                        break;
                    case nameof(SettingsViewModel.IsNetworkDeviceBLEAvailable):
                    case nameof(SettingsViewModel.IsNetworkDeviceBLEEnabled):
                        _SetNetworkDeviceBLEStatus(viewModel.IsNetworkDeviceBLEAvailable, viewModel.IsNetworkDeviceBLEEnabled);
                        break;
                    case nameof(SettingsViewModel.SelectedChannelType):
                        _SetChannelType(viewModel.SelectedChannelType);
                        break;

                }
            }
        }

        /// <summary>
        /// User clicked on one of channel type radio buttons
        /// </summary>
        private void ChannelTypeRadioButton_Checked(object sender, RoutedEventArgs e)
        {
            var viewModel = DataContext as SettingsViewModel;
            if (viewModel is not null)
            {
                // The sender is matched by reference against the four named buttons. Any other
                // sender changes nothing.
                if (sender == networkDeviceUSBRadioButton)
                {
                    viewModel.SelectedChannelType = ChannelType.NetworkDeviceUSB;
                }
                else if (sender == dongleUSBRadioButton)
                {
                    viewModel.SelectedChannelType = ChannelType.DongleUSB;
                }
                else if (sender == dongleBLERadioButton)
                {
                    viewModel.SelectedChannelType = ChannelType.DongleBLE;
                }
                else if (sender == networkDeviceBLERadioButton)
                {
                    viewModel.SelectedChannelType = ChannelType.NetworkDeviceBLE;
                }
            }
        }

        protected override void ApplyLocalization()
        {
            // These three strings are fetched once and reused for both the network device and the
            // dongle rows.
            string uniqueIDLbl                  = GettextHelper.Catalog.GetString($"Unique ID:");
            string msgBLENotAvailable           = GettextHelper.Catalog.GetString($"(Not available)");
            string msgBLEDisabled               = GettextHelper.Catalog.GetString($"(Disabled)");

            networkDeviceUSBRadioButton.Content = GettextHelper.Catalog.GetString($"Direct USB connection with Network Device");
            networkDeviceBLERadioButton.Content = GettextHelper.Catalog.GetString($"Bluetooth LE connection with Network Device");

            networkDeviceBLENotAvailableMessage.Text = msgBLENotAvailable;
            networkDeviceBLEDisabledMessage.Text     = msgBLEDisabled;


            dongleUSBRadioButton.Content        = GettextHelper.Catalog.GetString($"Direct USB connection with Dongle");

            dongleUSBTextBlock.Text             = uniqueIDLbl;
            reloadUSBDonglesButton.Content      = GettextHelper.Catalog.GetString($"Refresh");
            dongleUSBReminderTextBlock.Text     = GettextHelper.Catalog.GetString($"Please remember to connect USB dongle with onboard switch already in ON position.");

            dongleBLERadioButton.Content        = GettextHelper.Catalog.GetString($"Bluetooth LE connection with Dongle");

            dongleBLENotAvailableMessage.Text   = msgBLENotAvailable;
            dongleBLEDisabledMessage.Text       = msgBLEDisabled;
            dongleBLETextBlock.Text             = uniqueIDLbl;
        }
    }
}
