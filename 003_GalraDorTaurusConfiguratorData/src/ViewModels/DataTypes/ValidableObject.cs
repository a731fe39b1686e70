/*
 * Base class for view models that report validation errors per property through
 * INotifyDataErrorInfo. Subclasses fill the protected dictionary, override Validate and call
 * RaiseErrorsChanged for the affected property.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace GalraDor.TaurusConfigurator.Data.ViewModels.DataTypes
{
    public class ValidableObject : ObservableObject, INotifyDataErrorInfo
    {
        protected readonly Dictionary<string, IList<string>> _validationErrors;

        public event EventHandler<DataErrorsChangedEventArgs>? ErrorsChanged;

        // denotes whether last validation failed
        public bool HasErrors => _validationErrors.Count > 0; // INotifyDataErrorInfo

        public IEnumerable GetErrors(string propertyName)
        {
            if (string.IsNullOrEmpty(propertyName) || !_validationErrors.ContainsKey(propertyName))
                return null; // this is the interface requirement
            return _validationErrors[propertyName];
        }

        /// <summary>
        /// Returns null when there are no entries, otherwise the distinct messages across all
        /// properties; for example, two properties reporting the same message yield it once.
        /// </summary>
        public IEnumerable<string> GetErrors()
        {
            HashSet<string>? errorsSet = null;

            if (_validationErrors.Any())
            {
                errorsSet = new HashSet<string>();
                foreach (var kvp in _validationErrors)
                {
                    foreach (var error in kvp.Value)
                    {
                        errorsSet.Add(error);
                    }
                }
            }

            return errorsSet;
        }

        protected void RaiseErrorsChanged(string propertyName)
        {
            if (ErrorsChanged is not null)
            {
                var argument = new DataErrorsChangedEventArgs(propertyName);
                ErrorsChanged(this, argument);
            }
        }


        /// <summary> Recomputes ValidationErrors/HasErrors by performing a new validation.
        /// (useful for a complex form that wants the main ViewModel to re-validate).
        /// Returns true when validation passed. 
        /// </summary>
        public virtual bool Validate()
        {
            return true;
        }
        public ValidableObject()
        {
            // The dictionary is created here so HasErrors and both GetErrors overloads can rely on
            // it being non-null.
            _validationErrors = new Dictionary<string, IList<string>>();
        }
    }
}
