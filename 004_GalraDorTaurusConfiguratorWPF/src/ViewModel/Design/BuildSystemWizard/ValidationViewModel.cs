/*
 * Holds the validation rows for a wizard page along with two summary flags. Both flags are
 * recomputed over the whole list on every collection change and notify bindings through
 * SetProperty.
 */
using System.Collections.ObjectModel;
using System.Linq;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes;
using CommunityToolkit.Mvvm.ComponentModel;

namespace GalraDor.TaurusConfigurator.WPF.ViewModel.Design.BuildSystemWizard {
    public class ValidationViewModel : ObservableObject {
        private bool _hasErrors;
        public ObservableCollection<ValidationItem> Items { get; private set; }
        public bool HasErrors {
            get { return _hasErrors; }
            set {
                // SetProperty raises PropertyChanged only when the new value differs from the
                // stored one.
                SetProperty(ref  _hasErrors, value);
            }
        }
        private bool _hasWarnings;
        public bool HasWarnings {
            get { return _hasWarnings; }
            set {
                SetProperty(ref _hasWarnings, value);
            }
        }

        public ValidationViewModel() {
            this.Items = new ObservableCollection<ValidationItem>();
            // Both counts are taken over the full list on each add, remove or reset. Changing the
            // Severity of a row that is already in the list does not refresh the flags, because
            // only collection changes run this handler.
            Items.CollectionChanged += (s, e) => {
                var errorsCount = Items.Count(i => i.Severity == Severity.Error);
                HasErrors = errorsCount > 0;
                var warningsCount = Items.Count(i => i.Severity == Severity.Warning);
                HasWarnings = warningsCount > 0;
            };
        }

    } // class ValidationViewModel
} // GalraDor.TaurusConfigurator.WPF.ViewModel.Design.BuildSystemWizard
