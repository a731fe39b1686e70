/*
 * Holds a UniqueID typed as text in a dialog, validates it on each change and keeps the numeric
 * UniqueID in step only while the text is valid. Validate repeats the check with empty text
 * rejected, so it can be run when the dialog is confirmed.
 */
using System;
using System.Collections.Generic;
using GetText;
using GalraDor.TaurusConfigurator.Data.DataTypes;
using GalraDor.TaurusConfigurator.Data.ViewModels.DataTypes;

namespace GalraDor.TaurusConfigurator.WPF.ViewModel.Dialogs
{
    public class NetworkDeviceUniqueIDViewModel : ValidableObject
    {
        #region Private fields
        private string _UniqueIDString;
        /// <summary>
        /// Last value that parsed successfully; it stays 0 until valid text arrives and keeps its
        /// value when later text fails.
        /// </summary>
        private UInt64 _UniqueID;
        #endregion

        #region Public properties
        public string UniqueIDString
        {
            get { return _UniqueIDString; }
            set
            {
                // Special case: this value has a special value in remote system configurations without remote credentials
                if (value == "00000000")
                    value = String.Empty;

                if (_UniqueIDString != value)
                {
                    _UniqueIDString = value;

                    OnPropertyChanged(nameof(UniqueIDString));

                    // Only text that passes validation reaches UniqueIDHelper.FromString, so the
                    // numeric property never follows invalid input.
                    if (_ValidateUniqueIDString(true))
                    {
                        UniqueID = UniqueIDHelper.FromString(_UniqueIDString);
                    }
                }
            }
        }

        public UInt64 UniqueID
        {
            get { return _UniqueID; }
            // The setter is private, so the value can only be derived from UniqueIDString.
            private set { SetProperty(ref _UniqueID, value, nameof(UniqueID)); }
        }
        #endregion

        #region Validation methods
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
                _validationErrors[propertyPath] = new List<string> { GettextHelper.Catalog.GetString("Invalid UniqueID") };
                RaiseErrorsChanged(propertyPath);
            }

            return valid;
        }

        /// <summary>
        /// Clears all errors and then rejects an empty UniqueID; returns HasErrors, so true means
        /// the text was rejected.
        /// </summary>
        public override bool Validate()
        {
            _validationErrors.Clear();

            _ValidateUniqueIDString(false);

            return HasErrors;
        }
        #endregion

        /// <summary>
        /// Nothing is initialised, so UniqueIDString stays null until the view first sets it.
        /// </summary>
        public NetworkDeviceUniqueIDViewModel()
        {
        }
    }
}
