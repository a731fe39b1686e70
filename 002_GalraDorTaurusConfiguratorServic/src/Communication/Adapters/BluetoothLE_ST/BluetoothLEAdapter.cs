/*
 * Talks to one Bluetooth LE instrument through a GATT service that has a write characteristic for
 * requests and a notify characteristic for replies. Open connects by platform device ID, falls
 * back to a scan filtered on the unique ID, and then subscribes to notifications. Write and
 * WriteAndRead send a packet and block for up to one second until the next notification arrives;
 * the notification handler stores the payload in a shared field and signals through a semaphore.
 * Read and WriteAndRead take that payload and clear it. Each public call blocks on a Task and
 * unwraps the AggregateException, turning adapter-specific errors into ChannelException, and Close
 * tears down in the reverse order of Open.
 */
using GalraDor.TaurusConfigurator.Services.Communication.Channels;
using GalraDor.TaurusConfigurator.Services.Communication.PCInterface;
using System;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using InTheHand.Bluetooth;
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using static GalraDor.TaurusConfigurator.Services.Communication.Adapters.BluetoothLE_ST.BluetoothLEException;

namespace GalraDor.TaurusConfigurator.Services.Communication.Adapters.BluetoothLE_ST
{
    public class BluetoothLEAdapter : Adapter, IDisposable
    {
        #region Public & internal methods

        /// <summary>
        /// The device identifier that the discovery gives every terminal found.
        /// </summary>
        internal static DeviceIdentifier BluetoothLEDeviceIdentifier => DeviceIdentifier.bLE_TERMINAL;

        /// <summary>
        /// Only stores the ID and makes no connection until Open. Open passes the ID to
        /// BluetoothDevice.FromIdAsync; if that finds nothing, it reads the ID's first ten
        /// characters as a hex unique ID to build a scan filter.
        /// </summary>
        internal BluetoothLEAdapter(String deviceID)
        {
            Debug.Assert(deviceID != null);
            _deviceID = deviceID;
            _device = null;
            writeChar = null;
            notifyChar = null;
            _receivedData = null;
            // Starts at zero with a maximum of one. Each notification releases one slot, so a
            // write waits for a reply that arrives after the previous reply was consumed. A second
            // notification before a wait leaves the single slot as it is.
            semaphore = new SemaphoreSlim(0, 1);
            _dataAvailable = new ManualResetEventSlim();
        }

        #endregion


        #region Public properties

        /// <summary>
        /// True only after Open has set the device and while its GATT link reports connected. If
        /// the link drops from the device side, this becomes false while _device stays set, and the
        /// other methods test only _device.
        /// </summary>
        public override Boolean IsOpen
        {
            get
            {
                return _device != null && _device.Gatt.IsConnected;
            }
        }

        #endregion


        #region Public methods

        /// <summary>
        /// Blocks until the connection, the service lookup and the notification subscription have
        /// finished. A second call without Close throws, because _device is already set.
        /// </summary>
        public override void Open()
        {
            Debug.WriteLine("BluetoothLEAdapter.Open()");
            if (_device != null)
            {
                String text = GettextHelper.Catalog.GetString("Device is already open");
                throw new ChannelException(text, ChannelExceptionType.Generic);
            }
            try
            {
                // The async steps run on the thread pool and Wait blocks here, so any exception
                // thrown inside reaches the catch below wrapped in an AggregateException.
                Task.Run(async () =>
                {
                    Debug.WriteLine("Connecting to BLE Device...");
                    // The platform device ID is tried first; a null result means no device is
                    // known by that ID, so a scan is tried instead.
                    _device = await BluetoothDevice.FromIdAsync(_deviceID);
                    if (_device == null)
                    {
                        Debug.WriteLine("Starting scan to find BLE Device...");
                        var options = BluetoothLEHelper.GetRequestDeviceOptions(_deviceID);
                        var discoveredDevices = await Bluetooth.ScanForDevicesAsync(options);
                        // The filter requires a name that starts with the prefix followed by this
                        // unique ID and that offers the service, and the first device that matches
                        // is taken.
                        _device = discoveredDevices.FirstOrDefault();
                        if (_device == null)
                        {
                            throw new BluetoothLEException(BluetoothLEErrorCode.DeviceUnreachable);
                        }
                    }
                    // The handler only logs, so nothing here changes state when the link drops.
                    _device.GattServerDisconnected += _device_GattServerDisconnected;
                    Debug.WriteLine("Connected to BLE Device...");

                    Debug.WriteLine("Connecting to GATT Server...");
                    await _device.Gatt.ConnectAsync();

                    Debug.WriteLine("Getting Service...");
                    var service = await _device.Gatt.GetPrimaryServiceAsync(BluetoothLEConstants.SERVICE_UUID);
                    if (service == null)
                    {
                        throw new BluetoothLEException(BluetoothLEErrorCode.ServiceUnavailable);
                    }
                    Debug.WriteLine("Obtained Service...");

                    Debug.WriteLine("Getting write Characteristic...");
                    writeChar = await service.GetCharacteristicAsync(BluetoothLEConstants.WRITE_CHAR_UUID);
                    if (writeChar == null)
                    {
                        throw new BluetoothLEException(BluetoothLEErrorCode.WriteCharacteristicNotFound);
                    }
                    Debug.WriteLine("Obtained write Characteristic...");

                    Debug.WriteLine("Getting notify Characteristic...");
                    notifyChar = await service.GetCharacteristicAsync(BluetoothLEConstants.NOTIFY_CHAR_UUID);
                    if (notifyChar == null)
                    {
                        throw new BluetoothLEException(BluetoothLEErrorCode.NotifyCharacteristicNotFound);
                    }
                    Debug.WriteLine("Obtained notify Characteristic...");

                    // The handler is attached before notifications start, so a reply that arrives
                    // right away still reaches it.
                    notifyChar.CharacteristicValueChanged += NotifyChar_CharacteristicValueChanged;
                    await notifyChar.StartNotificationsAsync();
                    Console.WriteLine("Subscribed to notify characteristic changes");
                }).Wait();
            }
            catch (AggregateException exAggregate)
            {
                // _device may already be set by an open that only partly finished; closing clears
                // it, so a later Open does not fail with the already-open error.
                Close();

                // Known BLE failures become a ChannelException with the localized message; any
                // other failure is rethrown as the inner exception, without the aggregate wrapper.
                if (exAggregate.InnerException is BluetoothLEException && exAggregate.InnerException is BluetoothLEException ble)
                {
                    Debug.WriteLine($"Exception: {ble.Message}");
                    throw new ChannelException(ble.Message, ChannelExceptionType.Generic);                    
                }
                else
                {
                    Debug.WriteLine($"Exception: {exAggregate}");
                    throw exAggregate.InnerException;
                }
            }
        }

        private void _device_GattServerDisconnected(object sender, EventArgs e)
        {
            Debug.WriteLine("BluetoothLEAdapter disconnected");
        }

        /// <summary>
        /// Runs on a Bluetooth callback thread. It stores the payload for Read or WriteAndRead and
        /// wakes a write that is waiting on the semaphore.
        /// </summary>
        private void NotifyChar_CharacteristicValueChanged(object sender, GattCharacteristicValueChangedEventArgs e)
        {
            // Received new packet sent by the instrument
            _receivedData = e.Value;
            try
            {
                semaphore.Release();
            }
            catch (SemaphoreFullException)
            {
                // The slot is already released; the newer packet replaced the unread one.
            }
        }

        public override void Close()
        {
            Debug.WriteLine("BluetoothLEAdapter.Close()");
            TryCloseConnection();

        }

        /// <summary>
        /// Each step checks its field for null, so this also works on an adapter that is only
        /// partly opened or already closed.
        /// </summary>
        private void TryCloseConnection()
        {
            try
            {
                Task.Run(async () =>
                {
                    if (notifyChar != null)
                    {
                        // A failure to stop notifications is only logged, so the handler is still
                        // removed and the device is still disconnected.
                        try
                        {
                            await notifyChar.StopNotificationsAsync();
                        }
                        catch (Exception ex)
                        {
                            Debug.WriteLine($"Exception: {ex}");
                        }
                        notifyChar.CharacteristicValueChanged -= NotifyChar_CharacteristicValueChanged;
                        notifyChar = null;
                        Debug.WriteLine("Unsubscribed from notify characteristic changes");
                    }

                    if (writeChar != null)
                    {
                        writeChar = null;
                    }

                    if (_device != null)
                    {
                        // After this _device is null, which every other method reads as not open.
                        _device.Gatt.Disconnect();
                        _device = null;
                        Debug.WriteLine("Disconnected from BLE Device");
                    }

                }).Wait();
            }
            catch (AggregateException exAggregate)
            {
                Debug.WriteLine($"Exception: {exAggregate}");
                throw exAggregate.InnerException;
            }
        }


        /// <summary>
        /// Sends a packet and waits up to TIMEOUT_MS for a notification, but leaves the reply in
        /// _receivedData for a following Read. A missing reply raises ChannelException here,
        /// whereas WriteAndRead raises TimeoutException for the same case.
        /// </summary>
        public override void Write(byte[] packet)
        {
            Debug.Assert(packet != null);
            if (_device == null)
            {
                String text = GettextHelper.Catalog.GetString("Device is not opened");
                throw new ChannelException(text, ChannelExceptionType.Generic);
            }
            
            try
            {
                Task.Run(async () =>
                {
                    // Drop a slot left by a notification that no write waited for.
                    semaphore.Wait(0);
                    // A write with response completes when the device acknowledges the write; the
                    // reply itself arrives separately as a notification.
                    await writeChar.WriteValueWithResponseAsync(packet);
                    // Example: with TIMEOUT_MS at 1000, a device that notifies after 1.2 seconds
                    // makes this return false and the call fails; the slot released by that late
                    // notification is then dropped by the next write's Wait(0).
                    bool incomingMessage = await semaphore.WaitAsync(TIMEOUT_MS);
                    if (!incomingMessage)
                    {
                        throw new BluetoothLEException(BluetoothLEErrorCode.MissingNotificationAfterWrite);
                    }
                }).Wait();
            }
            catch (AggregateException exAggregate)
            {
                if (exAggregate.InnerException is BluetoothLEException && exAggregate.InnerException is BluetoothLEException ble)
                {
                    Debug.WriteLine($"Exception: {ble.Message}");
                    throw new ChannelException(ble.Message, ChannelExceptionType.Generic);
                }
                else
                {
                    Debug.WriteLine($"Exception: {exAggregate}");
                    throw exAggregate.InnerException;
                }
            }
        }


        /// <summary>
        /// Returns the last notification payload and clears it, so a second Read with no new
        /// notification returns null. It does not wait, so a reply must already have arrived, as it
        /// has after a successful Write.
        /// </summary>
        public override Byte[] Read()
        {
            if (_device == null)
            {
                String text = GettextHelper.Catalog.GetString("Device is not opened");
                throw new ChannelException(text, ChannelExceptionType.Generic);
            }
            
            var res = _receivedData;
            _receivedData = null;
            return res;
        }


        /// <summary>
        /// Only checks that the device is open and logs; _receivedData is left unchanged.
        /// </summary>
        public override void Flush()
        {
            if (_device == null)
            {
                String text = GettextHelper.Catalog.GetString("Device is not opened");
                throw new ChannelException(text, ChannelExceptionType.Generic);
            }
            Debug.WriteLine("BluetoothLEAdapter.Flush()");
        }


        /// <summary>
        /// Performs one request-reply exchange: it sends the packet, waits up to TIMEOUT_MS for the
        /// notification, then takes and clears its payload.
        /// </summary>
        public override Byte[] WriteAndRead(Byte[] packet)
        {
            Debug.Assert(packet != null);
            if (_device == null)
            {
                String text = GettextHelper.Catalog.GetString("Device is not opened");
                throw new ChannelException(text, ChannelExceptionType.Generic);
            }
            byte[] answerData = null;            
            try
            {
                Task.Run(async () =>
                {
                    // Drop a slot left by a notification that no write waited for.
                    semaphore.Wait(0);
                    await writeChar.WriteValueWithResponseAsync(packet);
                    bool incomingMessage = await semaphore.WaitAsync(TIMEOUT_MS);
                    if (!incomingMessage)
                    {
                        throw new BluetoothLEException(BluetoothLEErrorCode.MissingNotificationAfterWrite);
                    }
                    // The payload is taken inside the task, right after the semaphore has
                    // signalled that it arrived.
                    answerData = _receivedData;
                    _receivedData = null;

                }).Wait();
            }
            catch (AggregateException exAggregate)
            {
                if (exAggregate.InnerException is BluetoothLEException && exAggregate.InnerException is BluetoothLEException ble)
                {
                    Debug.WriteLine($"Exception: {ble.Message}");
                    // A missing reply is reported as TimeoutException, which lets callers tell it
                    // apart from other BLE failures; those stay ChannelException.
                    if (ble.ErrorCode == BluetoothLEErrorCode.MissingNotificationAfterWrite)
                    {
                        throw new TimeoutException(ble.Message);
                    }
                    else
                    {
                        throw new ChannelException(ble.Message, ChannelExceptionType.Generic);
                    }
                }
                else
                {
                    Debug.WriteLine($"Exception: {exAggregate}");
                    throw exAggregate.InnerException;
                }
            }
            return answerData;
        }

        #endregion


        #region Protected & private methods

        /// <summary>
        /// The disposed flag makes repeated calls do nothing, and the connection is closed only
        /// when disposing is true.
        /// </summary>
        protected override void Dispose(Boolean disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    TryCloseConnection();
                }
                disposedValue = true;
            }
        }

        /// <summary>
        /// Passes true, so disposing the adapter also closes its connection.
        /// </summary>
        public override void Dispose()
        {
            Dispose(true);
        }

        #endregion


        #region Private fields

        private const Int32 TIMEOUT_MS = 1000;      // Max amount of time to wait for a response to a write operation
        /// <summary>
        /// The platform device ID given to the constructor; Open also derives from it the unique ID
        /// used in the fallback scan.
        /// </summary>
        private readonly string _deviceID;
        /// <summary>
        /// Null when closed; Write, Read, Flush and WriteAndRead treat any non-null value as open.
        /// </summary>
        private BluetoothDevice _device;
        private GattCharacteristic writeChar;
        private GattCharacteristic notifyChar;
        private volatile byte[] _receivedData;      // Used to store interrupt-level reported incoming bytes
        private SemaphoreSlim semaphore;            // Used to wait for response to a write operation, released in NotifyCharValueChanged event handler

        #pragma warning disable CS0414
        private ManualResetEventSlim _dataAvailable;
        #pragma warning restore CS0414

        #endregion
    }
}
