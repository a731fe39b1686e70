/*
 * Shows the systems as given and preselects the first one, or none if the list is empty.
 * SelectSystem only closes the window, and it is enabled only while a system is selected.
 */
using GalraDor.TaurusConfigurator.Data.ViewModels;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using CommunityToolkit.Mvvm.Input;

namespace GalraDor.TaurusConfigurator.WPF.ViewModel.Design
{
    /// <summary>
    /// Dialog view model for picking one system from a list, with an optional message above it.
    /// </summary>
    public class SystemSelectorViewModel : WindowAwareViewModel
    {
        private SystemViewModel _selectedSystem;
        private string _message;

        public IEnumerable<SystemViewModel> Systems { get; private set; }

        public SystemViewModel SelectedSystem
        {
            get => _selectedSystem;
            set => SetProperty(ref _selectedSystem, value);
        }

        public string Message
        {
            get => _message;
            set => SetProperty(ref _message, value);
        }

        public RelayCommand SelectSystem { get; private set; }

        public SystemSelectorViewModel(IEnumerable<SystemViewModel> systems)
        {
            Debug.Assert(systems != null);

            Systems = systems;
            SelectedSystem = Systems.FirstOrDefault();

            // Selecting a system does nothing beyond closing; the chosen system stays in
            // SelectedSystem.
            SelectSystem = new RelayCommand(() => CloseWindow(), () => SelectedSystem != null);
            // CommunityToolkit's RelayCommand does not re-query CanExecute by itself, so a change
            // of selection must notify it to enable or disable the button.
            PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == nameof(SelectedSystem))
                    SelectSystem.NotifyCanExecuteChanged();
            };
        }
    }
}
