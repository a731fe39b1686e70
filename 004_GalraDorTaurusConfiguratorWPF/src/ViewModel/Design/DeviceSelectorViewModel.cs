/*
 * Lets the user pick one of the identifiers available for the Taurus variant and the design's
 * internal release, together with a quantity bounded by what the design can still hold. It then
 * adds that many devices to the design and closes the window. The constructor builds the list and
 * selects its first entry. It then listens to its own PropertyChanged, so each change of
 * CurrentIdentifier recomputes MinQuantity and MaxQuantity and clamps Quantity. AddDevices is
 * enabled while MaxQuantity is above zero and sends the request to the design view model according
 * to the device kind.
 */
using GalraDor.TaurusConfigurator.Data.DataTypes;
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Data.ViewModels.DataTypes;
using GalraDor.TaurusConfigurator.WPF.View;
using GalaSoft.MvvmLight.CommandWpf;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace GalraDor.TaurusConfigurator.WPF.ViewModel.Design
{
    public class DeviceSelectorViewModel : WindowAwareViewModel
    {
        #region Private fields

        /// <summary>
        /// Supplies the release, the current device counts, the coordinator and the add operations.
        /// </summary>
        private readonly DesignViewModel _designVM;

        private DeviceIdentifierViewModel _currentIdentifier;

        private int _maxQuantity;

        private int _minQuantity;

        private int _quantity;

        #endregion

        #region Public properties

        public NotifiableCollection<DeviceIdentifierViewModel> AvailableIdentifiers { get; private set; }

        public DeviceIdentifierViewModel CurrentIdentifier
        {
            get => _currentIdentifier;
            set => SetProperty(ref _currentIdentifier, value);
        }

        public int MaxQuantity
        {
            get => _maxQuantity;
            set => SetProperty(ref _maxQuantity, value);
        }

        public int MinQuantity
        {
            get => _minQuantity;
            set => SetProperty(ref _minQuantity, value);
        }

        public int Quantity
        {
            get => _quantity;
            set => SetProperty(ref _quantity, value);
        }

        #endregion

        #region RelayCommands

        public RelayCommand AddDevices { get; private set; }

        private void _AddDevices()
        {
            System.Diagnostics.Debug.WriteLine("DeviceSelectorViewModel: _AddDevices()");

            var quantity = Quantity;

            // Network devices and child devices go to separate add methods. An identifier that is
            // neither adds nothing, but the window still closes.
            if (DeviceIdentifierHelper.GetDeviceType(CurrentIdentifier.Identifier) == DeviceType.Network)
            {
                _designVM.AddNetworkDevices(CurrentIdentifier.Identifier, quantity);
            }
            else if (DeviceIdentifierHelper.IsChildDevice(CurrentIdentifier.Identifier))
            {
                _designVM.AddChildDevices(CurrentIdentifier.Identifier, quantity);
            }

            // Resets the quantity so that a reused instance starts again from the minimum.
            Quantity = MinQuantity;

            CloseWindow();
        }

        #endregion

        public DeviceSelectorViewModel(DesignViewModel designVM)
        {
            Debug.Assert(designVM != null);

            _designVM = designVM;

            AvailableIdentifiers = new NotifiableCollection<DeviceIdentifierViewModel>();

            // Each raw identifier is wrapped before the whole batch is added to the collection at
            // once.
            var availableIdentifiers = DeviceIdentifierHelper.GetAvailableIdentifiers(OEMVariant.Taurus, _designVM.InternalRelease);
            var availableIdentifiersVM = new List<DeviceIdentifierViewModel>();

            foreach (var di in availableIdentifiers)
            {
                var item = new DeviceIdentifierViewModel(di);
                availableIdentifiersVM.Add(item);
            }

            AvailableIdentifiers.AddRange(availableIdentifiersVM);

            // First() throws if no identifiers are available. The selection must exist before the
            // quantities are computed, because they read CurrentIdentifier.Identifier.
            CurrentIdentifier = AvailableIdentifiers.First();

            // Subscribed after the initial selection, so setting CurrentIdentifier above does not
            // fire it. The explicit call below fills in the limits for the first entry.
            PropertyChanged += (s, e) => {
                if (e.PropertyName == nameof(DeviceSelectorViewModel.CurrentIdentifier))
                    _UpdateQuantities();
            };
            
            _UpdateQuantities();

            // The enabled state depends on MaxQuantity, which is recalculated for each selected
            // identifier.
            AddDevices = new RelayCommand(_AddDevices, () => MaxQuantity > 0);
        }

        /// <summary>
        /// Derives the allowed range for the selected identifier from the design's current
        /// contents, then keeps Quantity inside that range.
        /// </summary>
        private void _UpdateQuantities()
        {
            // The coordinator's properties supply the child-device limit used in the child branch.
            var coord = _designVM.GetCoordinator();

            // Only the yes/no result of CanAddDevice gates the limits. The out value is discarded.
            var canAdd = _designVM.CanAddDevice(CurrentIdentifier.Identifier, out _);

            // A coordinator allows exactly one, or none when the design refuses it.
            if (DeviceIdentifierHelper.IsCoordinator(CurrentIdentifier.Identifier))
            {
                if (canAdd)
                {
                    MaxQuantity = 1;
                    MinQuantity = 1;
                }
                else
                {
                    MaxQuantity = 0;
                    MinQuantity = 0;
                }
            }
            else if (DeviceIdentifierHelper.GetDeviceType(CurrentIdentifier.Identifier) == DeviceType.Network)
            {
                // Example: with the cap of 15 and 12 expanders already present, MaxQuantity
                // becomes 3 and MinQuantity 1. At 15 or more, or when the design refuses the
                // device, both become 0.
                var maxExpanders = 15;

                var expandersCount = _designVM.GetExpandersCount();

                if (canAdd && expandersCount < maxExpanders) {
                    MaxQuantity = maxExpanders - expandersCount;
                    MinQuantity = 1;
                } else {
                    MaxQuantity = 0;
                    MinQuantity = 0;
                }
            }
            else if (DeviceIdentifierHelper.IsChildDevice(CurrentIdentifier.Identifier))
            {
                var childDevicesCount = _designVM.GetChildDevicesCount();

                // The same rule applies with the coordinator's MaxChildDevices as the cap. For
                // instance, a cap of 8 with 5 children present allows up to 3.
                if (canAdd && childDevicesCount < coord.Properties.MaxChildDevices)
                {
                    MaxQuantity = coord.Properties.MaxChildDevices - childDevicesCount;
                    MinQuantity = 1;
                }
                else
                {
                    MaxQuantity = 0;
                    MinQuantity = 0;
                }
            }

            // When nothing can be added, Quantity keeps its previous value. Otherwise 0 becomes 1,
            // and a larger value is clamped, so Quantity 5 with MaxQuantity 3 becomes 3.
            if (MaxQuantity > 0)
            {
                if (Quantity == 0)
                    Quantity = 1;
                else
                    Quantity = Math.Min(Quantity, MaxQuantity);
            }
        }

        /// <summary>
        /// Pairs an identifier with its device type, which is computed once in the constructor.
        /// </summary>
        public class DeviceIdentifierViewModel
        {
            public DeviceIdentifier Identifier { get; private set; }

            public DeviceType Type { get; private set; }

            public DeviceIdentifierViewModel(DeviceIdentifier identifier)
            {
                Identifier = identifier;
                Type = DeviceIdentifierHelper.GetDeviceType(identifier);
            }
        }
    }
}
