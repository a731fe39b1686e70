/*
 * Wraps the Windows GATT API for one Bluetooth LE link: it looks up services and characteristics,
 * turns notifications on and off, and reads and writes raw byte values. A GATT status other than
 * Success becomes a BluetoothLEException. The E_UNEXPECTED HRESULT is turned into a parameterless
 * BluetoothLEException, and any other exception is rethrown as it is. Callers find a service with
 * GetService, pass it to GetCharacteristic, and then use that characteristic for reads, writes and
 * notification changes. The adapter overloads use the adapter's Answer and Command characteristics
 * and refuse any other ID.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Windows.Devices.Bluetooth;
using Windows.Devices.Bluetooth.GenericAttributeProfile;
using Windows.Foundation;


namespace GalraDor.TaurusConfigurator.Services.Communication.Adapters.BluetoothLE_TI
{
    internal static class BluetoothLEHelper
    {
        /// <summary>
        /// The standard E_UNEXPECTED HRESULT, which the catch blocks compare against. It needs
        /// unchecked because 0x8000FFFF is larger than int.MaxValue and only fits as a negative
        /// int.
        /// </summary>
        public const int UNEXPECTED_HRESULT = unchecked((int)0x8000FFFF);
        public const int MAX_RETRIES = 5;
        public const int RETRY_DELAY_MS = 1000;
        /// <summary>
        /// GetService and GetCharacteristic build their CancellationTokenSource with this many
        /// milliseconds, so the token cancels 5 seconds after it is created.
        /// </summary>
        public const int TIMEOUT_MS = 5000;


        // Method for adding timeout to AsTask()
        public static async Task<GattDeviceService> GetService(BluetoothLEDevice device, Guid serviceUUID)
        {
            Debug.Assert(device != null);
            Debug.Assert(true);

            // Thread with timeout (see https://blogs.windows.com/windowsdeveloper/2016/10/24/async-timeout-patterns-in-net/)
            var timeoutTokenSource = new CancellationTokenSource(TIMEOUT_MS);
            // Task.Run takes the lambda as a Func returning the WinRT operation, so the first
            // await gives back the IAsyncOperation and the second await waits for its
            // GattDeviceServicesResult. The timeout token goes to Task.Run.
            GattDeviceServicesResult result = await await Task.Run(() =>
                device.GetGattServicesForUuidAsync(serviceUUID, BluetoothCacheMode.Uncached), timeoutTokenSource.Token);

            // A failed status, such as Unreachable, becomes an exception carrying that status
            // instead of a result with an empty Services list.
            if (result.Status != GattCommunicationStatus.Success)
            {
                throw new BluetoothLEException(result.Status);
            }

            // Returns null when the device reports success but has no service with this UUID.
            // Callers must check for null before passing the result to GetCharacteristic.
            return result.Services.FirstOrDefault();
        }


        // Method for adding timeout to AsTask()
        public static async Task<GattCharacteristic> GetCharacteristic(GattDeviceService service, Guid characteristicUUID)
        {
            Debug.Assert(service != null);
            Debug.Assert(true);

            // Thread with timeout (see https://blogs.windows.com/windowsdeveloper/2016/10/24/async-timeout-patterns-in-net/)
            var timeoutTokenSource = new CancellationTokenSource(TIMEOUT_MS);
            // Uses the same double await as GetService. Here the inner operation's result is a
            // GattCharacteristicsResult for the given UUID, read without the cache.
            GattCharacteristicsResult result = await await Task.Run(() =>
                service.GetCharacteristicsForUuidAsync(characteristicUUID, BluetoothCacheMode.Uncached), timeoutTokenSource.Token);

            if (result.Status != GattCommunicationStatus.Success)
            {
                throw new BluetoothLEException(result.Status);
            }

            // Returns null when no characteristic matches, and the first one when several share
            // the UUID.
            return result.Characteristics.FirstOrDefault();
        }


        /// <summary>
        /// The descriptor write happens before the handler is attached. If the device refuses
        /// notifications, the method throws and neither the event subscription nor dataAvailable is
        /// changed.
        /// </summary>
        public static async Task SubscribeToNotifications(GattCharacteristic characteristic, TypedEventHandler<GattCharacteristic, GattValueChangedEventArgs> valueChangedHandler, ManualResetEventSlim dataAvailable)
        {
            GattCommunicationStatus result = await characteristic.WriteClientCharacteristicConfigurationDescriptorAsync(GattClientCharacteristicConfigurationDescriptorValue.Notify);
            if (result != GattCommunicationStatus.Success)
            {
                throw new BluetoothLEException(result);
            }

            characteristic.ValueChanged += valueChangedHandler;
            // Clears the signal once notifications are on, so anyone waiting on dataAvailable
            // blocks until something sets it again.
            dataAvailable.Reset();
        }


        // Method for not failing if not subscribed
        public static async Task UnsubscribeFromNotifications(GattCharacteristic characteristic, TypedEventHandler<GattCharacteristic, GattValueChangedEventArgs> valueChangedHandler, ManualResetEventSlim dataAvailable)
        {
            try
            {
                // Writing None to the client configuration descriptor switches notifications off
                // on the device. The handler is only detached after that write succeeds, or in the
                // disconnect cases below.
                GattCommunicationStatus result = await characteristic.WriteClientCharacteristicConfigurationDescriptorAsync(GattClientCharacteristicConfigurationDescriptorValue.None);
                if (result != GattCommunicationStatus.Success)
                {
                    throw new BluetoothLEException(result);
                }

                characteristic.ValueChanged -= valueChangedHandler;
                // Setting the event releases any thread still waiting for data, so it doesn't hang
                // after the subscription ends.
                dataAvailable.Set();
            }
            catch (Exception e)
            {
                // Consider disconnected as unsubscribed
                if (e.HResult == unchecked((int)0x80650007L) || // The remote device has disconnected from the RF
                    e.HResult == unchecked((int)0x80070490L))   // Element not found
                {
                    characteristic.ValueChanged -= valueChangedHandler;
                    dataAvailable.Set();
                }
                else
                {
                    throw;
                }
            }
        }


        // Read characteristics asynchronously
        public static async Task<byte[]> ReadRawValueAsync(GattCharacteristic characteristic)
        {
            Debug.Assert(characteristic != null);

            try
            {
                // Uncached mode makes the read go to the device instead of returning a value
                // Windows stored earlier.
                GattReadResult result = await characteristic.ReadValueAsync(BluetoothCacheMode.Uncached);

                if (result.Status != GattCommunicationStatus.Success)
                {
                    throw new BluetoothLEException(result.Status);
                }

                var reader = Windows.Storage.Streams.DataReader.FromBuffer(result.Value);
                // The array is sized to the whole unread buffer, so ReadBytes copies every byte. A
                // zero-length value gives an empty array, not null.
                byte[] valueBytes = new byte[reader.UnconsumedBufferLength];
                reader.ReadBytes(valueBytes);

                return valueBytes;
            }
            catch (Exception e)
            {
                // An exception with E_UNEXPECTED is replaced by a parameterless
                // BluetoothLEException. Every other exception, including the status exception
                // thrown above, is rethrown with plain throw.
                if (e.HResult == UNEXPECTED_HRESULT)
                {
                    throw new BluetoothLEException();
                }
                else
                {
                    throw;
                }
            }
        }


        // Reads raw data from specified characteristic
        public static async Task<byte[]> ReadRawValueAsync(BluetoothLEAdapter adapter, BluetoothLECharacteristicID characteristicID)
        {
            Debug.Assert(adapter != null);
            // Only the Answer characteristic is readable through the adapter. Any other ID throws
            // ArgumentException before the device is touched.
            if (characteristicID != BluetoothLECharacteristicID.Answer)
                throw new ArgumentException("Only Answer characteristic can be read");

            GattReadResult result = null;
            Debug.WriteLine($"BluetoothLEHelper.ReadRawValueAsync()");
            try
            {
                // Reads through the adapter's stored Answer characteristic, so the adapter must
                // already hold it. There is no timeout and no cancellation on this path.
                GattCharacteristic characteristic = adapter.Characteristic_Answer;
                result = await characteristic.ReadValueAsync(BluetoothCacheMode.Uncached);

                if (result.Status != GattCommunicationStatus.Success)
                    throw new BluetoothLEException(result.Status);

                var reader = Windows.Storage.Streams.DataReader.FromBuffer(result.Value);
                byte[] valueBytes = new byte[reader.UnconsumedBufferLength];
                reader.ReadBytes(valueBytes);

                return valueBytes;
            }
            catch (Exception e)
            {

                if (e.HResult == UNEXPECTED_HRESULT)
                    throw new BluetoothLEException();
                else
                    throw;
            }
        }


        // Read characteristic asynchronously with cancellation
        public static async Task<byte[]> ReadRawValueAsync(GattCharacteristic characteristic, CancellationToken ct)
        {
            Debug.Assert(characteristic != null);

            Debug.WriteLine($"BluetoothLEHelper.ReadRawValueAsync()");
            try
            {
                // AsTask(ct) ties the WinRT read to the token, so cancelling ct cancels the
                // pending read. The resulting exception goes through the same HResult check below.
                GattReadResult result = await characteristic.ReadValueAsync(BluetoothCacheMode.Uncached).AsTask(ct);

                if (result.Status != GattCommunicationStatus.Success)
                {
                    throw new BluetoothLEException(result.Status);
                }

                var reader = Windows.Storage.Streams.DataReader.FromBuffer(result.Value);
                byte[] valueBytes = new byte[reader.UnconsumedBufferLength];
                reader.ReadBytes(valueBytes);

                return valueBytes;
            }
            catch (Exception e)
            {
                if (e.HResult == UNEXPECTED_HRESULT)
                {
                    throw new BluetoothLEException();
                }
                else
                {
                    throw;
                }
            }
        }



        // Write characteristic asynchronously
        public static async Task WriteRawValueAsync(GattCharacteristic characteristic, byte[] valueBytes, CancellationToken ct)
        {
            Debug.Assert(characteristic != null);
            Debug.Assert(valueBytes != null);

            // DataWriter collects the bytes, and DetachBuffer hands them over as the IBuffer that
            // WriteValueAsync needs.
            var writer = new Windows.Storage.Streams.DataWriter();
            writer.WriteBytes(valueBytes);
            var valueBuffer = writer.DetachBuffer();

            Debug.WriteLine($"BluetoothLEHelper.WriteRawValueAsync()");
            try
            {
                // WriteWithResponse waits for the device to acknowledge the write, so the returned
                // status shows whether the device accepted the bytes.
                GattCommunicationStatus result = await characteristic.WriteValueAsync(valueBuffer, GattWriteOption.WriteWithResponse).AsTask(ct);

                if (result != GattCommunicationStatus.Success)
                {
                    throw new BluetoothLEException(result);
                }
            }
            catch (Exception e)
            {
                // The error mapping matches the read methods: E_UNEXPECTED becomes a parameterless
                // BluetoothLEException, and everything else, including cancellation and status
                // exceptions, is rethrown.
                if (e.HResult == UNEXPECTED_HRESULT)
                {
                    throw new BluetoothLEException();
                }
                else
                {
                    throw;
                }
            }
        }


        // Write characteristic asynchronously - overload where you dont care about cancellation
        public static async Task WriteRawValueAsync(BluetoothLEAdapter adapter, BluetoothLECharacteristicID characteristicID, byte[] valueBytes)
        {
            Debug.Assert(adapter != null);
            Debug.Assert(valueBytes != null);
            // Only the Command ID is accepted. Any other ID throws ArgumentException before the
            // buffer is built or anything is sent.
            if (characteristicID != BluetoothLECharacteristicID.Command)
                throw new ArgumentException("Only Command characteristic can be read");


            var writer = new Windows.Storage.Streams.DataWriter();
            writer.WriteBytes(valueBytes);
            var valueBuffer = writer.DetachBuffer();

            Debug.WriteLine($"BluetoothLEHelper.WriteRawValueAsync()");
            try
            {
                // Starts as Unreachable, and the awaited write below always replaces it before it
                // is checked.
                GattCommunicationStatus result = GattCommunicationStatus.Unreachable;
                GattCharacteristic characteristic = adapter.Characteristic_Command;

                // Writes with response to the adapter's Command characteristic, with no token and
                // no timeout, so the call waits until the WinRT write finishes.
                result = await characteristic.WriteValueAsync(valueBuffer, GattWriteOption.WriteWithResponse);

                if (result != GattCommunicationStatus.Success)
                    throw new BluetoothLEException(result);


            }
            catch (Exception e)
            {

                // Uses the same mapping as the other methods: E_UNEXPECTED becomes a parameterless
                // BluetoothLEException, and any other exception is rethrown unchanged.
                if (e.HResult == UNEXPECTED_HRESULT)
                    throw new BluetoothLEException();
                else
                    throw;
            }

        }

    }
}
