using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Windows.Devices.Bluetooth;
using Windows.Devices.Bluetooth.GenericAttributeProfile;
using Windows.Foundation;

namespace Microsoft.Toolkit.Uwp.Connectivity
{
    /// <summary>
    /// Description of a GATT service and its associated characteristics, read from bluetooth.
    /// </summary>
    public class ObservableGattDeviceService : INotifyPropertyChanged
    {
        private string _name;
        private GattDeviceService _service;
        private string _uuid;

        /// <summary>
        /// Created once and filled in place, so anything bound to it sees additions without a
        /// Characteristics property change.
        /// </summary>
        private ObservableCollection<ObservableGattCharacteristics> _characteristics = new ObservableCollection<ObservableGattCharacteristics>();

        /// <summary>
        /// Initializes a new instance of the <see cref="ObservableGattDeviceService"/> class.
        /// </summary>
        /// <param name="service">Bluetooth service to work with </param>
        public ObservableGattDeviceService(GattDeviceService service)
        {
            Service = service;

            // Name and UUID both come from the service's UUID and have private setters, so after
            // construction they change only through code inside this class.
            Name = GattUuidsService.ConvertUuidToName(service.Uuid);
            UUID = Service.Uuid.ToString();

            // The constructor does not wait for this task, so Characteristics starts empty and
            // fills in later; bindings see each addition through the collection's change
            // notifications.
            PopulateAllCharacteristicsAsync();
        }

        /// <summary>
        /// Gets the bluetooth service
        /// </summary>
        public GattDeviceService Service
        {
            get
            {
                return _service;
            }

            private set
            {
                // Raises PropertyChanged only when the reference actually changes; assigning the
                // same service again raises nothing.
                if (_service != value)
                {
                    _service = value;
                    OnPropertyChanged(nameof(Service));
                }
            }
        }

        /// <summary>
        /// Gets the collection of <see cref="GattCharacteristics"/> for this <see cref="GattDeviceService"/>
        /// </summary>
        public ObservableCollection<ObservableGattCharacteristics> Characteristics
        {
            get
            {
                return _characteristics;
            }

            private set
            {
                if (_characteristics != value)
                {
                    _characteristics = value;
                    OnPropertyChanged(nameof(Characteristics));
                }
            }
        }

        /// <summary>
        /// Gets the name of the service, which is either the name for the SIG standard defined GATT Service, or "Device Name/Self Defined Service" for self defined services without a formal SIG name.
        /// </summary>
        public string Name
        {
            get
            {
                return _name;
            }

            private set
            {
                if (_name != value)
                {
                    _name = value;
                    OnPropertyChanged(nameof(Name));
                }
            }
        }

        /// <summary>
        /// Gets Universally Unique Identifier (UUID) of the Gatt Service
        /// </summary>
        public string UUID
        {
            get
            {
                return _uuid;
            }

            private set
            {
                if (_uuid != value)
                {
                    _uuid = value;
                    OnPropertyChanged(nameof(UUID));
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private async Task<GattCommunicationStatus> PopulateAllCharacteristicsAsync()
        {
            var source = new CancellationTokenSource(5000); // Limiting the exposure time for issues
            // Uncached makes the system read the characteristics from the device instead of from
            // its cached attribute table.
            IAsyncOperation<GattCharacteristicsResult> getCharacteristics = await Task.Run(() => Service.GetCharacteristicsAsync(BluetoothCacheMode.Uncached), source.Token);

            GattCharacteristicsResult read = await getCharacteristics.AsTask(source.Token);
            // On any status other than Success the collection is left unchanged, and that status
            // is still returned.
            if (read.Status == GattCommunicationStatus.Success)
            {
                foreach (GattCharacteristic cha in read.Characteristics)
                {
                    // Each wrapper is given this service as its owner.
                    Characteristics.Add(new ObservableGattCharacteristics(cha, this));
                }
            }

            return read.Status;
        }
    }
}
