/*
 * Backs a settings screen where the user picks a communication channel type, a USB and a BLE
 * dongle, a language, a log directory and a color option, and copies these to and from
 * Settings.Default. The constructor resolves the communication service from the Autofac scope and
 * reads the availability and enabled flags of the two BLE channels. It subscribes to their events,
 * fills the USB list, and calls _RestoreSettings last. USB enumeration runs synchronously, while
 * BLE enumeration only starts in _ReloadAvailableBLEDongles and finishes in
 * DongleBLE_EnumerationCompleted, with ProgressChanged feeding BusyMessage in between. Saving is
 * offered only while an edited value differs from the stored one.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using GalraDor.TaurusConfigurator.WPF.Properties;
using GalraDor.TaurusConfigurator.Data.ViewModels.DataTypes;

using GalraDor.TaurusConfigurator.Services.Communication;
using GalraDor.TaurusConfigurator.Services.Communication.Channels;

using Autofac;

using GalaSoft.MvvmLight.CommandWpf;

namespace GalraDor.TaurusConfigurator.WPF.ViewModel
{
    public class SettingsViewModel :
        BaseContextViewModel
    {
        #region Fields

        /// <summary>
        /// Resolved once in the constructor; its DongleUSB, DongleBLE and NetworkDeviceBLE channels
        /// are the only parts used here.
        /// </summary>
        readonly ICommunicationService _communicationService;

        bool _isBusy;
        string _busyMessage;

        ChannelType _selectedChannelType;

        ChannelInfo _selectedUSBDongle;
        /// <summary>
        /// The Available flags are read once at construction, while the Enabled flags are kept
        /// current by the PropertyChanged handlers the constructor attaches.
        /// </summary>
        bool _isDongleBLEAvailable;
        bool _isDongleBLEEnabled;
        bool _isNetworkDeviceBLEAvailable;
        bool _isNetworkDeviceBLEEnabled;
        ChannelInfo _selectedBLEDongle;

        CultureInfo _selectedLanguage;

        string _logDirectoryPath;

        bool _useAlternativeColors;

        #endregion


        #region Properties

        /// <summary>
        /// The value lives on _dataContext rather than in a field of this class, so other code
        /// using the same context sees it. A change is announced only when the value differs and
        /// NotificationsEnabled is true.
        /// </summary>
        public bool IsSelectionEnabled
        {
            get { return _dataContext.IsSelectionEnabled; }
            set
            {
                if (this.IsSelectionEnabled != value)
                {
                    _dataContext.IsSelectionEnabled = value;
                    if (this.NotificationsEnabled)
                    {
                        this.OnPropertyChanged(nameof(IsSelectionEnabled));
                    }
                }
            }
        }


        public bool IsBusy
        {
            get { return _isBusy; }
            set
            {
                base.SetProperty<bool>(ref _isBusy, value, nameof(IsBusy));
            }
        }

        public string BusyMessage
        {
            get { return _busyMessage; }
            private set
            {
                base.SetProperty<string>(ref _busyMessage, value, nameof(BusyMessage));
            }
        }


        public ChannelType SelectedChannelType
        {
            get { return _selectedChannelType; }
            set
            {
                base.SetProperty<ChannelType>(ref _selectedChannelType, value, nameof(SelectedChannelType));
            }
        }


        /// <summary>
        /// May hold a stored dongle that was not found by enumeration, because _RestoreSettings
        /// appends the saved entry when it is missing.
        /// </summary>
        public NotifiableCollection<ChannelInfo> AvailableUSBDongles { get; private set; }

        public ChannelInfo SelectedUSBDongle
        {
            get { return _selectedUSBDongle; }
            set
            {
                base.SetProperty<ChannelInfo>(ref _selectedUSBDongle, value, nameof(SelectedUSBDongle));
            }
        }


        public bool IsDongleBLEAvailable
        {
            get { return _isDongleBLEAvailable; }
            private set
            {
                base.SetProperty<bool>(ref _isDongleBLEAvailable, value, nameof(IsDongleBLEAvailable));
            }
        }

        public bool IsDongleBLEEnabled
        {
            get { return _isDongleBLEEnabled; }
            private set
            {
                base.SetProperty<bool>(ref _isDongleBLEEnabled, value, nameof(IsDongleBLEEnabled));
            }
        }

        public bool IsNetworkDeviceBLEAvailable
        {
            get { return _isNetworkDeviceBLEAvailable; }
            private set
            {
                base.SetProperty<bool>(ref _isNetworkDeviceBLEAvailable, value, nameof(IsNetworkDeviceBLEAvailable));
            }
        }

        public bool IsNetworkDeviceBLEEnabled
        {
            get { return _isNetworkDeviceBLEEnabled; }
            private set
            {
                base.SetProperty<bool>(ref _isNetworkDeviceBLEEnabled, value, nameof(IsNetworkDeviceBLEEnabled));
            }
        }

        public NotifiableCollection<ChannelInfo> AvailableBLEDongles { get; private set; }

        public ChannelInfo SelectedBLEDongle
        {
            get { return _selectedBLEDongle; }
            set
            {
                base.SetProperty<ChannelInfo>(ref _selectedBLEDongle, value, nameof(SelectedBLEDongle));
            }
        }


        public CultureInfo SelectedLanguage
        {
            get { return _selectedLanguage; }
            set
            {
                base.SetProperty<CultureInfo>(ref _selectedLanguage, value, nameof(SelectedLanguage));
            }
        }

        public string LogDirectoryPath
        {
            get { return _logDirectoryPath; }
            set
            {
                base.SetProperty<string>(ref _logDirectoryPath, value, nameof(LogDirectoryPath));
            }
        }

        public bool UseAlternativeColors
        {
            get { return _useAlternativeColors; }
            set
            {
                base.SetProperty<bool>(ref _useAlternativeColors, value, nameof(UseAlternativeColors));
            }
        }

        #endregion


        #region Commands

        public RelayCommand ReloadAvailableUSBDongles { get; private set; }
        public RelayCommand ReloadAvailableBLEDongles { get; private set; }
        public RelayCommand SaveSettings { get; private set; }
        public RelayCommand RestoreSettings { get; private set; }

        #endregion


        #region Constructor

        public SettingsViewModel(ILifetimeScope iocScope) :
            base(iocScope)
        {
            _communicationService = iocScope.Resolve<ICommunicationService>();

            this.IsBusy = false;
            this.BusyMessage = String.Empty;

            // The Available values are set before _RestoreSettings runs, because the restore needs
            // IsDongleBLEAvailable to decide whether a stored BLE channel type can be used.
            this.IsDongleBLEAvailable = _communicationService.DongleBLE.IsAvailable;
            this.IsDongleBLEEnabled = _communicationService.DongleBLE.IsEnabled;

            this.IsNetworkDeviceBLEAvailable = _communicationService.NetworkDeviceBLE.IsAvailable;
            this.IsNetworkDeviceBLEEnabled = _communicationService.NetworkDeviceBLE.IsEnabled;

            // Both collections must exist before _RestoreSettings, which adds to them. The BLE
            // list is not enumerated here and starts empty.
            this.AvailableUSBDongles = new NotifiableCollection<ChannelInfo>();
            _ReloadAvailableUSBDongles();

            this.AvailableBLEDongles = new NotifiableCollection<ChannelInfo>();

            // Only IsEnabled changes are copied; nameof yields just "IsEnabled", which is matched
            // against the event's PropertyName.
            _communicationService.DongleBLE.PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == nameof(_communicationService.DongleBLE.IsEnabled))
                {
                    this.IsDongleBLEEnabled = _communicationService.DongleBLE.IsEnabled;
                }
            };

            _communicationService.DongleBLE.ProgressChanged += DongleBLE_ProgressChanged;
            _communicationService.DongleBLE.EnumerationCompleted += DongleBLE_EnumerationCompleted;

            _communicationService.NetworkDeviceBLE.PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == nameof(_communicationService.NetworkDeviceBLE.IsEnabled))
                {
                    this.IsNetworkDeviceBLEEnabled = _communicationService.NetworkDeviceBLE.IsEnabled;
                }
            };


            this.ReloadAvailableUSBDongles = new RelayCommand(_ReloadAvailableUSBDongles);
            this.ReloadAvailableBLEDongles = new RelayCommand(_ReloadAvailableBLEDongles);
            // Saving is allowed only while _SaveSettings_CanExecute reports a difference from the
            // stored settings.
            this.SaveSettings = new RelayCommand(_SaveSettings, _SaveSettings_CanExecute);
            this.RestoreSettings = new RelayCommand(_RestoreSettings);


            // Runs after the USB list is filled, so a stored dongle replaces the first-entry
            // choice that _ReloadAvailableUSBDongles made.
            _RestoreSettings();
        }

        #endregion


        #region Methods

        /// <summary>
        /// Keeps the current selection if it is still in the new list, picks the first entry
        /// otherwise, and clears it when nothing is found. For example, selection A with result [B,
        /// A] keeps A, while result [B, C] selects B. Busy and selection flags are restored before
        /// returning, since the call is synchronous.
        /// </summary>
        void _ReloadAvailableUSBDongles()
        {
            Debug.WriteLine("SettingsViewModel: _ReloadAvailableUSBDongles()");

            this.AvailableUSBDongles.Clear();

            this.IsSelectionEnabled = false;
            this.BusyMessage = String.Empty;
            this.IsBusy = true;

            var enumCbs = _communicationService.DongleUSB.GetAvailableChannels();

            this.AvailableUSBDongles.AddRange(enumCbs);

            if (this.AvailableUSBDongles.Count > 0)
            {
                if (this.SelectedUSBDongle == null || !this.AvailableUSBDongles.Contains(this.SelectedUSBDongle))
                {
                    this.SelectedUSBDongle = this.AvailableUSBDongles.First();
                }
            }
            else
            {
                this.SelectedUSBDongle = null;
            }

            this.IsBusy = false;
            this.IsSelectionEnabled = true;
        }

        /// <summary>
        /// Only clears the list and enters the busy state; the results, the selection and the end
        /// of the busy state arrive later in DongleBLE_EnumerationCompleted.
        /// </summary>
        void _ReloadAvailableBLEDongles()
        {
            Debug.WriteLine("SettingsViewModel: _ReloadAvailableBLEDongles()");

            this.AvailableBLEDongles.Clear();

            this.IsSelectionEnabled = false;
            this.BusyMessage = String.Empty;
            this.IsBusy = true;

            _communicationService.DongleBLE.StartGetAvailableDevices();
        }

        void DongleBLE_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            Debug.WriteLine("SettingsViewModel.DongleBLE_ProgressChanged()");

            // The progress text comes from UserState; Convert.ToString turns a null state into an
            // empty string.
            this.BusyMessage = Convert.ToString(e.UserState);
        }

        /// <summary>
        /// Appends to the list that _ReloadAvailableBLEDongles cleared, then applies the same
        /// selection rule as the USB reload. Whether the old selection is kept depends on
        /// ChannelInfo's equality.
        /// </summary>
        void DongleBLE_EnumerationCompleted(object sender, ChannelsResultEventArgs e)
        {
            Debug.WriteLine("SettingsViewModel.DongleBLE_EnumerationCompleted()");

            this.AvailableBLEDongles.AddRange(e.AvailableChannels);

            if (this.AvailableBLEDongles.Count > 0)
            {
                if (this.SelectedBLEDongle == null || !this.AvailableBLEDongles.Contains(this.SelectedBLEDongle))
                {
                    this.SelectedBLEDongle = this.AvailableBLEDongles.First();
                }
            }
            else
            {
                this.SelectedBLEDongle = null;
            }

            this.IsBusy = false;
            this.IsSelectionEnabled = true;
        }


        void _SaveSettings()
        {
            // The channel type is stored as a byte and cast back to ChannelType when read.
            Settings.Default.SelectedCommunicationChannel = (byte)this.SelectedChannelType;
            Settings.Default.SelectedUSBDongle = this.SelectedUSBDongle;
            Settings.Default.SelectedBLEDongle = this.SelectedBLEDongle;

            // The culture is stored by name, for example "de-DE", and rebuilt from that name with
            // new CultureInfo in _RestoreSettings.
            Settings.Default.SelectedCulture = this.SelectedLanguage.ToString();

            Settings.Default.LogDirectoryPath = this.LogDirectoryPath;

            Settings.Default.UseAlternativeColors = this.UseAlternativeColors;

            // Until Save runs, the assignments above exist only in memory and are discarded by the
            // Reload in _RestoreSettings.
            Settings.Default.Save();
        }

        /// <summary>
        /// Compares each edited value with the stored one and returns true on the first difference,
        /// so saving is offered only when something changed.
        /// </summary>
        bool _SaveSettings_CanExecute()
        {
            ChannelType channelType = (ChannelType)Settings.Default.SelectedCommunicationChannel;
            if (this.SelectedChannelType != channelType)
                return true;

            // A dongle counts as changed when exactly one side is null or both are set but not
            // equal; two nulls count as unchanged.
            ChannelInfo usbDongle = Settings.Default.SelectedUSBDongle;
            if (this.SelectedUSBDongle != null)
            {
                if (usbDongle == null || !this.SelectedUSBDongle.Equals(usbDongle))
                    return true;
            }
            else
            {
                if (usbDongle != null)
                    return true;
            }

            ChannelInfo bleDongle = Settings.Default.SelectedBLEDongle;
            if (this.SelectedBLEDongle != null)
            {
                if (bleDongle == null || !this.SelectedBLEDongle.Equals(bleDongle))
                    return true;
            }
            else
            {
                if (bleDongle != null)
                    return true;
            }

            string selectedCulture = Settings.Default.SelectedCulture;
            // When no language is selected, the language never counts as a change, whatever is
            // stored.
            if (this.SelectedLanguage != null)
            {
                if (!this.SelectedLanguage.ToString().Equals(selectedCulture))
                    return true;
            }

            string logDirectoryPath = Settings.Default.LogDirectoryPath;
            // A null stored path and an empty stored path are treated alike. A non-null edited
            // path counts as changed whenever the stored path is null or empty, even if the edited
            // path is empty too. A null edited path counts as changed only when a non-empty path
            // is stored.
            if (this.LogDirectoryPath != null)
            {
                if (String.IsNullOrEmpty(logDirectoryPath) || !this.LogDirectoryPath.Equals(logDirectoryPath))
                    return true;
            }
            else
            {
                if (!String.IsNullOrEmpty(logDirectoryPath))
                    return true;
            }

            bool useAlternateColors = Settings.Default.UseAlternativeColors;
            if (this.UseAlternativeColors != useAlternateColors)
                return true;


            return false;
        }

        void _RestoreSettings()
        {
            // Rereads the persisted values, so edits made on this screen but not saved are dropped
            // before being copied back into the properties.
            Settings.Default.Reload();


            ChannelType channelType = (ChannelType)Settings.Default.SelectedCommunicationChannel;
            if (this.SelectedChannelType != channelType)
            {
                // A stored BLE dongle channel falls back to USB when no BLE dongle is available.
                // The property is assigned only when the stored type differs from the current one.
                if (this.IsDongleBLEAvailable == false  &&  channelType == ChannelType.DongleBLE)
                {
                    this.SelectedChannelType = ChannelType.DongleUSB;
                }
                else
                {
                    this.SelectedChannelType = channelType;
                }
            }


            // Adds a stored dongle that is not in the list, so the selection always matches a list
            // entry even when the device was not enumerated. For example, list [A, B] with stored
            // C becomes [A, B, C] with C selected. A null stored value leaves the list alone and
            // clears the selection.
            ChannelInfo usbDongle = Settings.Default.SelectedUSBDongle;
            if (this.AvailableUSBDongles.Count > 0)
            {
                if (usbDongle != null)
                {
                    if (!this.AvailableUSBDongles.Contains(usbDongle))
                    {
                        this.AvailableUSBDongles.Add(usbDongle);
                    }
                }
            }
            else
            {
                if (usbDongle != null)
                {
                    this.AvailableUSBDongles.Add(usbDongle);
                }
            }
            this.SelectedUSBDongle = usbDongle;

            // Because the BLE list is empty at construction, a stored BLE dongle becomes its only
            // entry until an enumeration clears and refills the list.
            ChannelInfo bleDongle = Settings.Default.SelectedBLEDongle;
            if (this.AvailableBLEDongles.Count > 0)
            {
                if (bleDongle != null)
                {
                    if (!this.AvailableBLEDongles.Contains(bleDongle))
                    {
                        this.AvailableBLEDongles.Add(bleDongle);
                    }
                }
            }
            else
            {
                if (bleDongle != null)
                {
                    this.AvailableBLEDongles.Add(bleDongle);
                }
            }
            this.SelectedBLEDongle = bleDongle;


            // The culture is rebuilt from the name written by _SaveSettings.
            this.SelectedLanguage = new CultureInfo(Settings.Default.SelectedCulture);

            this.LogDirectoryPath = Settings.Default.LogDirectoryPath;

            this.UseAlternativeColors = Settings.Default.UseAlternativeColors;
        }

        #endregion
    }
}
