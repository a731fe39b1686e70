/*
 * Holds a set of device identifiers for a window to choose from and preselects the first one if
 * there is any. It exposes a command that closes the window, with the choice left in
 * SelectedIdentifier.
 */
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using CommunityToolkit.Mvvm.Input;

namespace GalraDor.TaurusConfigurator.WPF.ViewModel.Design
{
    public class DeviceBehaviorSelectorViewModel : WindowAwareViewModel
    {
        private DeviceIdentifier _selectedIdentifier;

        public IEnumerable<DeviceIdentifier> Identifiers { get; private set; }

        public DeviceIdentifier SelectedIdentifier
        {
            get => _selectedIdentifier;
            set => SetProperty(ref _selectedIdentifier, value);
        }

        public RelayCommand SelectBehavior { get; private set; }

        public DeviceBehaviorSelectorViewModel(IEnumerable<DeviceIdentifier> identifiers)
        {
            Debug.Assert(identifiers != null);

            Identifiers = identifiers;

            // Count() and First() each enumerate the sequence as passed in. An empty sequence
            // leaves SelectedIdentifier at its default.
            if (Identifiers.Count() > 0)
            {
                SelectedIdentifier = Identifiers.First();
            }

            // The command can execute only when at least one identifier exists.
            SelectBehavior = new RelayCommand(() => CloseWindow(), () => Identifiers.Count() > 0);
        }
    }
}
