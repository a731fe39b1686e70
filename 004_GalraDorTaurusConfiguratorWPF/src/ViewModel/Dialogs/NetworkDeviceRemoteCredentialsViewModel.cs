/*
 * Exposes a TargetEndpointSettings instance to a dialog as bindable properties: edits to the
 * system code, address, five radio channels and two level passwords write straight through to it,
 * and raise change notifications only when a value differs. The UniqueID works differently. The
 * typed text is kept in its own field and validated on every change, and only text that passes is
 * parsed into the settings. Validate checks the same text again with empty input rejected, and
 * GetTargetEndpointSettings gives the caller a new settings object built from the edited one.
 */
using System;
using System.Collections.Generic;
using GalraDor.TaurusConfigurator.Data.DataTypes;
using GalraDor.TaurusConfigurator.Data.ViewModels.DataTypes;
using GalraDor.TaurusConfigurator.Services;
using GalraDor.TaurusConfigurator.Services.Communication;
using GetText;

namespace GalraDor.TaurusConfigurator.WPF.ViewModel.Dialogs
{
    public class NetworkDeviceRemoteCredentialsViewModel : ValidableObject
    {
        #region Private fields
        /// <summary>
        /// Backing store for every bound property except the UniqueID text; created once in the
        /// constructor and never replaced.
        /// </summary>
        private readonly TargetEndpointSettings _endpointSettings;
        /// <summary>
        /// Raw UniqueID text as typed; it may hold invalid text while the settings still carry the
        /// last UniqueID that passed validation.
        /// </summary>
        private string _UniqueIDString;
        #endregion

        #region Public properties
        public byte SystemCode
        {
            get => _endpointSettings.SystemCode;
            set
            {
                if (_endpointSettings.SystemCode != value)
                {
                    _endpointSettings.SystemCode = value;
                    OnPropertyChanged(nameof(SystemCode));
                }
            }
        }
        public byte Address
        {
            get => _endpointSettings.Address;
            set
            {
                if (_endpointSettings.Address != value)
                {
                    _endpointSettings.Address = value;
                    OnPropertyChanged(nameof(Address));
                }
            }
        }
        public string UniqueIDString
        {
            get => _UniqueIDString;
            set
            {
                // Special case: this value has a special value in remote system configurations without remote credentials
                if (value == "00000000")
                    value = String.Empty;

                if (_UniqueIDString != value)
                {
                    _UniqueIDString = value;

                    OnPropertyChanged(nameof(UniqueIDString));

                    // Passing true skips only the empty-string check, so IsValidString alone
                    // decides here; text that fails leaves _endpointSettings.UniqueID untouched
                    // and records an error for the binding instead.
                    if (_ValidateUniqueIDString(true))
                    {
                        _endpointSettings.UniqueID = UniqueIDHelper.FromString(_UniqueIDString);
                    }
                }
            }
        }
        public RadioChannel ChannelA
        {
            get => _endpointSettings.ChannelA;
            set
            {
                if (_endpointSettings.ChannelA != value)
                {
                    _endpointSettings.ChannelA = value;
                    OnPropertyChanged(nameof(ChannelA));
                }
            }
        }
        public RadioChannel ChannelB
        {
            get => _endpointSettings.ChannelB;
            set
            {
                if (_endpointSettings.ChannelB != value)
                {
                    _endpointSettings.ChannelB = value;
                    OnPropertyChanged(nameof(ChannelB));
                }
            }
        }
        public RadioChannel ChannelC
        {
            get => _endpointSettings.ChannelC;
            set
            {
                if (_endpointSettings.ChannelC != value)
                {
                    _endpointSettings.ChannelC = value;
                    OnPropertyChanged(nameof(ChannelC));
                }
            }
        }
        public RadioChannel ChannelD
        {
            get => _endpointSettings.ChannelD;
            set
            {
                if (_endpointSettings.ChannelD != value)
                {
                    _endpointSettings.ChannelD = value;
                    OnPropertyChanged(nameof(ChannelD));
                }
            }
        }
        public RadioChannel ChannelE
        {
            get => _endpointSettings.ChannelE;
            set
            {
                if (_endpointSettings.ChannelE != value)
                {
                    _endpointSettings.ChannelE = value;
                    OnPropertyChanged(nameof(ChannelE));
                }
            }
        }
        public UInt16 PasswordLevel1
        {
            get => _endpointSettings.PasswordLevel1;
            set
            {
                if (_endpointSettings.PasswordLevel1 != value)
                {
                    _endpointSettings.PasswordLevel1 = value;
                    OnPropertyChanged(nameof(PasswordLevel1));
                }
            }
        }
        public UInt16 PasswordLevel2
        {
            get => _endpointSettings.PasswordLevel2;
            set
            {
                if (_endpointSettings.PasswordLevel2 != value)
                {
                    _endpointSettings.PasswordLevel2 = value;
                    OnPropertyChanged(nameof(PasswordLevel2));
                }
            }
        }
        #endregion

        #region Validation methods
        /// <summary>
        /// Returns whether the current text is acceptable and keeps the single error entry for
        /// UniqueIDString in step. With allowEmptyString false, null or empty text fails before
        /// IsValidString is asked; otherwise IsValidString decides. ErrorsChanged is raised when an
        /// error is set, and when an existing entry is removed, so bindings refresh.
        /// </summary>
        private bool _ValidateUniqueIDString(bool allowEmptyString)
        {
            bool valid = true;
            string propertyPath = nameof(UniqueIDString);

            if (!allowEmptyString && string.IsNullOrEmpty(UniqueIDString))
            {
                valid = false;
            }
            else
            {
                valid = UniqueIDHelper.IsValidString(UniqueIDString);
            }

            if (valid)
            {
                if (_validationErrors.ContainsKey(propertyPath))
                {
                    _validationErrors.Remove(propertyPath);
                    RaiseErrorsChanged(propertyPath);
                }
            }
            else
            {
                // Overwrites any earlier message, so the property never carries more than one
                // error.
                _validationErrors[propertyPath] = new List<string> { GettextHelper.Catalog.GetString("Invalid UniqueID") };
                RaiseErrorsChanged(propertyPath);
            }

            return valid;
        }

        /// <summary>
        /// Starts from an empty error set and then requires a non-empty UniqueID, so an empty field
        /// is reported here. The result is HasErrors, so true means the check found a problem.
        /// </summary>
        public override bool Validate()
        {
            _validationErrors.Clear();

            _ValidateUniqueIDString(false);

            return HasErrors;
        }
        #endregion

        public NetworkDeviceRemoteCredentialsViewModel()
        {
            var app = (App)App.Current;
            // The band given to the constructor is immediately replaced by the application's
            // current FrequencyBand through the object initializer.
            _endpointSettings = new TargetEndpointSettings(FrequencyBand.Band868MHz)
            {
                FrequencyBand = app.FrequencyBand
            };
            // _UniqueIDString starts as null, so assigning the empty string counts as a change: it
            // raises PropertyChanged and runs the lenient validation once at construction.
            UniqueIDString = string.Empty;
        }

        /// <summary>
        /// Returns a new TargetEndpointSettings built from the edited instance rather than the
        /// instance the properties write to.
        /// </summary>
        public TargetEndpointSettings GetTargetEndpointSettings() => new(_endpointSettings);

        /// <summary>
        /// Goes through the property setters, so each password becomes 65535 (UInt16.MaxValue) and
        /// PropertyChanged fires only for a password that held another value.
        /// </summary>
        public void ClearPasswords()
        {
            PasswordLevel1 = 65535;
            PasswordLevel2 = 65535;
        }
    }
}
