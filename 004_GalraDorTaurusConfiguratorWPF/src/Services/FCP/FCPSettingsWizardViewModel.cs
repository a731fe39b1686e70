/*
 * Holds the wizard's state: the chosen file path, the validation results and an error-only filter.
 * FilteredItems is recomputed on every read from ValidationItems and ShowOnlyErrors, so the
 * setters of both also raise a change notification for it.
 */
using GalraDor.TaurusConfigurator.Data.Models;
using GalraDor.TaurusConfigurator.WPF.ViewModel;
using CommunityToolkit.Mvvm.ComponentModel;
using System.Collections.Generic;
using System.Linq;

namespace GalraDor.TaurusConfigurator.WPF.Services.FCP
{
    public class FCPSettingsWizardViewModel : ObservableObject
    {
        private string _filePath;
        private List<FCPValdationItem> _validationItems;
        private FCPValdationItem _selectedItem;
        private bool _showOnlyErrors;


        public string FilePath
        {
            get => _filePath;
            set => SetProperty(ref _filePath, value);
        }

        /// <summary>
        /// Equality is by reference. Assigning the same list instance again raises nothing, and
        /// changes made inside the list are not announced.
        /// </summary>
        public List<FCPValdationItem> ValidationItems
        {
            get => _validationItems;
            set
            {
                if(_validationItems != value)
                {
                    _validationItems = value;
                    OnPropertyChanged(nameof(ValidationItems));
                    OnPropertyChanged(nameof(FilteredItems));
                }
            }
        }

        /// <summary>
        /// With ShowOnlyErrors set, returns a new list holding only the items whose Result is
        /// non-empty. Otherwise it returns the ValidationItems list itself.
        /// </summary>
        public List<FCPValdationItem> FilteredItems
        {
            get
            {
                if (ShowOnlyErrors)
                    return ValidationItems.Where(vi => !string.IsNullOrEmpty(vi.Result)).ToList();
                else
                    return ValidationItems;
            }
        }

        public FCPValdationItem SelectedItem
        {
            get => _selectedItem;
            set => SetProperty(ref _selectedItem, value);
        }

        public bool ShowOnlyErrors
        {
            get => _showOnlyErrors;
            set
            {
                if(_showOnlyErrors != value)
                {
                    _showOnlyErrors = value;
                    OnPropertyChanged(nameof(ShowOnlyErrors));
                    OnPropertyChanged(nameof(FilteredItems));
                }
            }
        }

        /// <summary>
        /// Starts with an empty list, so FilteredItems returns a list rather than null before any
        /// validation runs.
        /// </summary>
        public FCPSettingsWizardViewModel()
        {
            FilePath = null;
            ValidationItems = new List<FCPValdationItem>();
            ShowOnlyErrors = false;
        }
    }
}
