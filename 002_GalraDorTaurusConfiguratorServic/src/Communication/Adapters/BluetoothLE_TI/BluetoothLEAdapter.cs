/*
 * Drives a Bluetooth LE device that exposes one GATT data service, and uses it as a request/answer
 * channel. Open resolves the device by ID and looks up the data service and four characteristics:
 * TaurusSettings, Command, Answer and AnswerReady. It then subscribes to AnswerReady
 * notifications, whose handler sets _dataAvailable. Write resets that event and writes a packet to
 * Command, and the device's AnswerReady notification sets it again. Read waits on the event and
 * then reads the Answer characteristic, so a Write must come before each Read. A separate static
 * path checks the UniqueID in a scanned device name, then connects briefly with retries to read
 * the HardwareData characteristic into an AdapterInfo; Close and Dispose undo what Open acquired.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.Runtime.InteropServices.WindowsRuntime;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

using Windows.Devices.Bluetooth;
using Windows.Devices.Bluetooth.Advertisement;
using Windows.Devices.Bluetooth.GenericAttributeProfile;
using Windows.Devices.Enumeration;
using Windows.Storage.Streams;

using GalraDor.TaurusConfigurator.Data.DataTypes;
using GalraDor.TaurusConfigurator.Services.Communication.Channels;



namespace GalraDor.TaurusConfigurator.Services.Communication.Adapters.BluetoothLE_TI
{
  /// <summary>
  /// Offers synchronous Open, Write and Read over asynchronous WinRT GATT calls by blocking on
  /// their tasks with Wait or Result.
  /// </summary>
  public class BluetoothLEAdapter : Adapter, IDisposable
  {
    #region CONSTANTS
    // Service
    private static Guid GUID_DATA_SERVICE              = new Guid("8ce50000-5b87-4e0b-acb1-f7bedbfa8ea9"); // Data service
    /// <summary>
    /// Characteristics of the data service: their GUIDs match the service GUID except in the first
    /// group, which runs from 0001 to 0005.
    /// </summary>
    private static Guid GUID_TAURUS_SETTINGS            = new Guid("8ce50001-5b87-4e0b-acb1-f7bedbfa8ea9"); // TaurusSettings
    private static Guid GUID_HARDWARE_DATA              = new Guid("8ce50002-5b87-4e0b-acb1-f7bedbfa8ea9"); // HardwareData
    private static Guid GUID_COMMAND                    = new Guid("8ce50003-5b87-4e0b-acb1-f7bedbfa8ea9"); // Command
    private static Guid GUID_ANSWER                     = new Guid("8ce50004-5b87-4e0b-acb1-f7bedbfa8ea9"); // Answer
    private static Guid GUID_ANSWER_READY               = new Guid("8ce50005-5b87-4e0b-acb1-f7bedbfa8ea9"); // AnswerReady
    /// <summary>
    /// Applies to each attempt of TryGetAdapterInfo separately, bounding the start of the attempt
    /// and the wait for the HardwareData read.
    /// </summary>
    public  const  int  READ_INFO_CANCEL_TIMEOUT_MS = 6000;                                                  // Timeout used for read info operations
    public  const  int  WRITE_CANCEL_TIMEOUT_MS = 60000;                                                    // Timeout used for write operations
    /// <summary>
    /// Five attempts, each followed by 500 ms (the last one too), add 2500 ms of plain delay when
    /// no attempt succeeds.
    /// </summary>
    private const  int  RETRY_DELAY_MS = 500;                                                                // Delay between two successive detection attempts
    private const  int  MAX_RETRIES = 5;                                                                     // Number of detection attempts
    #endregion


    #region MEMBER VARIABLES
    // Service parameters
    private readonly string _deviceID;
    // Device parameters
    private BluetoothLEDevice _device;
    /// <summary>
    /// Set together with the characteristics only while the adapter is open; TryCloseConnection
    /// disposes it and clears them all.
    /// </summary>
    private GattDeviceService _service;
    GattCharacteristic _characteristic_TaurusSettings;
    /// <summary>
    /// The setters are private: Open assigns these and closing sets them back to null.
    /// </summary>
    internal GattCharacteristic Characteristic_Command { get; private set; }
    internal GattCharacteristic Characteristic_Answer { get; private set; }
    GattCharacteristic _characteristic_AnswerReady;
    /// <summary>
    /// Token of the last Write; Read() waits and reads with it. Before any Write this is the
    /// default token, which never cancels.
    /// </summary>
    private CancellationToken _cancellationToken;
    // Data received synchronization 
    private readonly ManualResetEventSlim _dataAvailable;
    /// <summary>
    /// These hold the outcome of the read step until Read either returns the packet or throws; the
    /// exception is cleared before throwing, so it cannot reach the next Read.
    /// </summary>
    byte[] _receivedPacket;
    Exception _receivedException;
    #endregion


    #region INITIALIZATION
    /// <summary>
    /// Only stores the ID; no connection is made until Open, so IsOpen is false here.
    /// </summary>
    internal BluetoothLEAdapter(string deviceID)
    {
      // Debug.Assert is compiled out of release builds, so a null ID is not rejected there.
      Debug.Assert(deviceID != null);

      _deviceID = deviceID;

      _device = null;

      _dataAvailable = new ManualResetEventSlim();
    }


    /// <summary>
    /// Connects once, by device ID when the scan supplied one and otherwise by Bluetooth address,
    /// and disposes the device and service it opened. The AdapterInfo is built as soon as the
    /// device exists, so a missing data service or a caught BLE error still returns it with only
    /// type, moniker and description filled in. It returns null only when the device cannot be
    /// created.
    /// </summary>
    private static async Task<AdapterInfo> TryGetAdapterInfoAsync(BluetoothLEDeviceInformation deviceInfo,
                                                                  CancellationToken cancellationToken)
    {
      BluetoothLEDevice device = null;
      GattDeviceService service = null;
      AdapterInfo adapterInfo = null;

      try
      {
        // Create device
        if(deviceInfo.DeviceID != null)
        {
          device = await BluetoothLEDevice.FromIdAsync(deviceInfo.DeviceID);
          if(device == null)
          {
            Debug.WriteLine("Unavailable device with ID: " + deviceInfo.DeviceID);
            return null;
          }
        }
        else
        {
          device = await BluetoothLEDevice.FromBluetoothAddressAsync(deviceInfo.BluetoothAddress);
          if(device == null)
          {
            Debug.WriteLine("Unavailable device with bluetooth address: " + deviceInfo.BluetoothAddress.ToString());
            return null;
          }
        }

        // Add BLE device in adapter list
        adapterInfo = new AdapterInfo
        {
          AdapterType = AdapterType.BluetoothLE_TI,
          Moniker = device.DeviceId,
          Description = deviceInfo.DeviceName
        };

        try
        {
          // Get required service
          service = await BluetoothLEHelper.GetService(device, GUID_DATA_SERVICE);
          if(service != null)
          {
            Debug.WriteLine("Service: " + service.Uuid.ToString() + " -> DataService");

            // Look for the target device which answers to the received identifier
            GattCharacteristic characteristic = await BluetoothLEHelper.GetCharacteristic(service, GUID_HARDWARE_DATA);
            Debug.WriteLine("- Characteristic: " + characteristic.Uuid.ToString() + " -> HardwareData");

            // The read itself gets no token, but blocking on it with the caller's token lets the
            // attempt timeout end the wait; that cancellation throws OperationCanceledException,
            // which is not caught in this method.
            Task<byte[]> readTask = BluetoothLEHelper.ReadRawValueAsync(characteristic);
            readTask.Wait(cancellationToken);
            var packet = readTask.Result;

            // TargetEndpointHardwareData decodes the raw packet; its identifier, unique ID and
            // firmware version are copied into the AdapterInfo as the fields shown.
            TargetEndpointHardwareData hardwareData = new TargetEndpointHardwareData(packet);
            adapterInfo.DeviceIdentifier = hardwareData.DeviceIdentifier;
            adapterInfo.UniqueID = UniqueIDHelper.ToString(hardwareData.UniqueID);
            adapterInfo.FirmwareVersion = hardwareData.FirmwareVersion.ToString(FirmwareVersionHelper.PrintMode.WITHOUT_LETTER);

            characteristic = null;
            readTask = null;
            packet = null;
            hardwareData = null;
          }
          else
            Debug.WriteLine("Unavailable Service: DataService");
        }
        catch(BluetoothLEException e)
        {
          Debug.WriteLine("Device exception: " + e.Message);
        }
        catch(AggregateException ex) when (ex.InnerException is BluetoothLEException)
        {
          // Wait wraps faults of the read task, so the BLE error is unwrapped here; an
          // AggregateException with any other inner exception propagates.
          Debug.WriteLine("Device exception: " + ex.InnerException.Message);
        }
      }
      finally
      {
        // Runs on every exit path, returns and exceptions included, so the short connection made
        // only to read hardware data is released.
        if(service != null)
          service.Dispose();

        if(device != null)
          device.Dispose();
      }

      return adapterInfo;
    }


    /// <summary>
    /// Filters a scanned device by its name, then tries up to MAX_RETRIES times to read its
    /// hardware data. It returns the first complete AdapterInfo, or else whatever value the
    /// attempts left behind, which may be partial or null.
    /// </summary>
    internal static AdapterInfo TryGetAdapterInfo(BluetoothLEDeviceInformation deviceInfo)
    {
      Debug.Assert(deviceInfo != null);

      // Check UniqueID
      int uniqueidIndex = deviceInfo.DeviceName.IndexOf("(");
      // The search for the closing bracket starts just after the opening one. For the name "Dev
      // (AB12)" the opening index is 4 and the closing index is 9, giving a length of 9 - 5 = 4
      // and the substring "AB12". When "(" is missing the search starts at 0, but the check below
      // still rejects the name.
      int uniqueidEndIndex = deviceInfo.DeviceName.IndexOf(")", uniqueidIndex + 1);
      if(uniqueidIndex < 0 || uniqueidEndIndex < 0)
      {
        Debug.WriteLine("Device name does not contain UniqueID field");
        return null;
      }

      // The closing bracket is searched after the opening one, so the length is never
      // negative.
      var uniqueidLength = uniqueidEndIndex - (uniqueidIndex + 1);
      var uniqueid = deviceInfo.DeviceName.Substring(uniqueidIndex + 1, uniqueidLength);
      if(!UniqueIDHelper.IsValidString(uniqueid))
      {
        Debug.WriteLine("Device name does not contain a valid UniqueID");
        return null;
      }

      // Look for a BLE device - Retry loop
      AdapterInfo adapterInfo = null;
      for(int retries = 0; retries < MAX_RETRIES; retries++)
      {
        // A new source for each attempt, so each attempt gets its own 6000 ms counted from here.
        CancellationTokenSource cts = new CancellationTokenSource(READ_INFO_CANCEL_TIMEOUT_MS);

        // Look for a BLE device until the read info timeout elapses
        try
        {
          // Task.Run followed by Result blocks this thread until the attempt ends, and any failure
          // arrives as an AggregateException. An attempt that throws does not assign adapterInfo,
          // so the previous attempt's value stays.
          adapterInfo = Task.Run(async () => await TryGetAdapterInfoAsync(deviceInfo, cts.Token), cts.Token).Result;
          // A partial result does not end the loop; it stays the return value unless a later
          // attempt returns something else, null included.
          if(adapterInfo != null && adapterInfo.IsPartial==false)
            return adapterInfo;
        }
        catch(AggregateException ex)
        {
          Debug.WriteLine("AggregateException in BluetoothLEAdapter.TryGetAdapterInfo(): ");
          foreach(Exception exs in ex.InnerExceptions)
          {
            Debug.WriteLine("- " + exs.Message);
          }
        }
        catch(Exception e)
        {
          Debug.WriteLine("Exception in BluetoothLEAdapter.TryGetAdapterInfo(): " + e.Message);
        }
        finally
        {
          cts.Dispose();
        }

        // This delay also runs after the last attempt, before the method returns.
        Task.Delay(RETRY_DELAY_MS).Wait();
      }

      return adapterInfo;
    }
    #endregion


    #region PUBLIC METHODS - BluetoothLE adapter configuration
    /// <summary>
    /// True from the moment Open assigns the device, even before the service lookup finishes; a
    /// failing Open calls Close, which sets it back to false.
    /// </summary>
    public override bool IsOpen
    {
      get { return (_device != null); }
    }


    /// <summary>
    /// Blocks until the device, the data service and the four characteristics are found and
    /// AnswerReady notifications are enabled. On failure, a BLE error becomes a ChannelException,
    /// and any other inner exception, such as the ChannelException for a missing service, is
    /// rethrown as it is.
    /// </summary>
    public override void Open()
    {
      Debug.WriteLine("BluetoothLEAdapter.Open()");

      // CHECK
      if(_device != null)
      {
        string message = GettextHelper.Catalog.GetString("Device is already open");
        throw new ChannelException(message, ChannelExceptionType.Generic);
      }

      // OPEN DEVICE
      try
      {
        // The body runs inside Task.Run and is waited on, so every exception thrown in it,
        // including the ones thrown below, arrives as an AggregateException.
        Task.Run(async () =>
        {
          // Create device
          _device = await BluetoothLEDevice.FromIdAsync(_deviceID);
          // A null device means the ID no longer resolves. It is reported as unreachable, and the
          // catch below turns that into a ChannelException.
          if(_device == null)
            throw new BluetoothLEException(GattCommunicationStatus.Unreachable);

          // Register device connection status change event
          _device.ConnectionStatusChanged += Device_ConnectionStatusChanged;

          // Look for DataService instance
          GattDeviceService service = await BluetoothLEHelper.GetService(_device, GUID_DATA_SERVICE);
          // A missing DataService fails the open, and whatever was acquired is released.
          _service = service;
          if(_service != null)
          {
            Debug.WriteLine("Service: " + _service.Uuid.ToString() + " -> DataService");

            // Look for TaurusSettings instance
            GattCharacteristic characteristic = await BluetoothLEHelper.GetCharacteristic(_service, GUID_TAURUS_SETTINGS);
            _characteristic_TaurusSettings = characteristic;
            Debug.WriteLine("- Characteristic: " + _characteristic_TaurusSettings.Uuid.ToString() + " -> TaurusSettings");

            // Look for Command instance
            characteristic = await BluetoothLEHelper.GetCharacteristic(_service, GUID_COMMAND);
            Characteristic_Command = characteristic;
            Debug.WriteLine("- Characteristic: " + Characteristic_Command.Uuid.ToString() + " -> Command");

            // Look for Answer instance
            characteristic = await BluetoothLEHelper.GetCharacteristic(_service, GUID_ANSWER);
            Characteristic_Answer = characteristic;
            Debug.WriteLine("- Characteristic: " + Characteristic_Answer.Uuid.ToString() + " -> Answer");

            // Look for AnswerReady instance
            characteristic = await BluetoothLEHelper.GetCharacteristic(_service, GUID_ANSWER_READY);
            // AnswerReady is the only characteristic subscribed to; its notifications go to
            // AnswerReady_ValueChanged, which sets _dataAvailable for Read.
            _characteristic_AnswerReady = characteristic;
            Debug.Write("- Characteristic: " + _characteristic_AnswerReady.Uuid.ToString() + " -> AnswerReady");

            // Enable AnswerReady to notify (registering to ValueChanged callback),
            // and getting an handle to close Read function.
            await BluetoothLEHelper.SubscribeToNotifications(_characteristic_AnswerReady, AnswerReady_ValueChanged, _dataAvailable);
            Debug.WriteLine(", Notifications enabled");
          }
          else
          {
            Debug.WriteLine("Unavailable Service: DataService");
            throw new ChannelException(GettextHelper.Catalog.GetString("Unavailable Service: DataService"), ChannelExceptionType.Generic);
          }
        }).Wait();
      }
      catch(AggregateException ex)
      {
        // Close runs first, so a half-open adapter keeps no subscription, service or device and
        // Open can run again.
        Close();

        BluetoothLEException e = ex.InnerException as BluetoothLEException;
        if(e != null)
        {
          Debug.WriteLine("Exception: " + e.Message);
          throw new ChannelException(e.Message, ChannelExceptionType.Generic);
        }

        Debug.WriteLine("Exception: " + ex);
        // Rethrowing the inner exception removes the AggregateException wrapper, so callers see
        // the original exception type.
        throw ex.InnerException;
      }
    }


    // Call when the connection state of the BLE device changes
    private void Device_ConnectionStatusChanged(BluetoothLEDevice sender, object args)
    {
      // Only traces the new status. A disconnection changes no adapter state, so IsOpen stays
      // true.
      Debug.WriteLine("BluetoothLEAdapter connection status changed: " + sender.ConnectionStatus.ToString());
    }


    /// <summary>
    /// Can be called when not open or after a failed Open, because each release step checks for
    /// null first.
    /// </summary>
    public override void Close()
    {
      Debug.WriteLine("BluetoothLEAdapter.Close()");

      TryCloseConnection();
    }

    // Stops the AnswerReady notifications (a device already gone counts as unsubscribed) and
    // releases the service and the device, so that Open can run again. Failures are only traced.
    private void TryCloseConnection()
    {
      try
      {
        // The handler is unsubscribed before the characteristic reference is cleared, since the
        // reference is needed to detach it.
        if(_characteristic_AnswerReady != null)
          BluetoothLEHelper.UnsubscribeFromNotifications(_characteristic_AnswerReady, AnswerReady_ValueChanged, _dataAvailable).Wait();
      }
      catch(AggregateException ex)
      {
        Debug.WriteLine("Exception: " + ex.InnerException.Message);
      }
      _characteristic_AnswerReady = null;
      _characteristic_TaurusSettings = null;
      Characteristic_Command = null;
      Characteristic_Answer = null;
      _service?.Dispose();
      _service = null;
      if(_device != null)
      {
        // The status handler is detached before disposal, so no status change reaches this adapter
        // after it closes.
        _device.ConnectionStatusChanged -= Device_ConnectionStatusChanged;
        _device.Dispose();
        _device = null;
      }
    }
    #endregion


    #region PUBLIC METHODS - Low-layer data reading and writing
    // Characteristic notification reception:
    // callback when the remote device writes a new value in the AnswerReady characteristic
    private void AnswerReady_ValueChanged(GattCharacteristic sender, GattValueChangedEventArgs args)
    {
      // Get CharacteristicValue bytes
      DataReader reader = DataReader.FromBuffer(args.CharacteristicValue);
      // The notified value is only traced; the answer itself is read from the Answer
      // characteristic once Read wakes up.
      byte[] packet = new byte[reader.UnconsumedBufferLength];
      reader.ReadBytes(packet);

      Debug.WriteLine("BluetoothLEAdapter.AnswerReady_ValueChanged(): " + packet[0]);

      // Wakes a Read blocked on _dataAvailable. If no Read is waiting yet, the event stays set and
      // the next Read passes straight through.
      _dataAvailable.Set();
    }


    /// <summary>
    /// Sends one request with a 60 s limit that the following Read() also uses. BLE errors and
    /// other faults of the write task become ChannelException; an OperationCanceledException that
    /// is not wrapped propagates unchanged.
    /// </summary>
    public override void Write(byte[] packet)
    {
      Debug.Assert(packet != null);

      // CHECK
      if(_device == null)
      {
        string message = GettextHelper.Catalog.GetString("Device is not opened");
        throw new ChannelException(message, ChannelExceptionType.Generic);
      }

      Debug.WriteLine("ThreadW: " + Thread.CurrentThread.ManagedThreadId);

      // Reset before sending, so a notification left over from an earlier exchange cannot wake the
      // Read meant for this one.
      _dataAvailable.Reset();

      // Create cancellation token source
      CancellationTokenSource cts = new CancellationTokenSource(WRITE_CANCEL_TIMEOUT_MS);
      // Stored for Read(), which waits and reads with it.
      _cancellationToken = cts.Token;

      // Write command - asynchrone
      try
      {
        // Send command packet to device
        BluetoothLEHelper.WriteRawValueAsync(Characteristic_Command, packet, _cancellationToken).Wait();
      }
      catch(AggregateException ex)
      {
        BluetoothLEException e = ex.InnerException as BluetoothLEException;
        if(e != null)
        {
          Debug.WriteLine("AggregateException: " + e.Message);
          throw new ChannelException(e.Message, ChannelExceptionType.Generic);
        }

        Debug.WriteLine("AggregateException: " + ex.InnerException.Message);
        throw new ChannelException(ex.InnerException.Message, ChannelExceptionType.Generic);
      }
      catch(OperationCanceledException e)
      {
        Debug.WriteLine("OperationCanceledException: " + e.Message);
        throw;
      }
      catch(Exception e)
      {
        Debug.WriteLine("Exception: " + e.Message);
        throw new ChannelException(e.Message, ChannelExceptionType.Generic);
      }
    }


    /// <summary>
    /// Same exchange as Write(byte[]) but with the caller's token, which the following Read() also
    /// uses. Unlike the other overload, it rethrows a BLE error as BluetoothLEException instead of
    /// wrapping it.
    /// </summary>
    public void Write(byte[] packet, CancellationToken ct)
    {
      Debug.Assert(packet != null);

      // CHECK
      if(_device == null)
      {
        string message = GettextHelper.Catalog.GetString("Device is not opened");
        throw new ChannelException(message, ChannelExceptionType.Generic);
      }

      Debug.WriteLine("ThreadW: " + Thread.CurrentThread.ManagedThreadId);

      _cancellationToken = ct;
      _dataAvailable.Reset();

      // Write command - asynchrone
      try
      {
        // Send command packet to device
        BluetoothLEHelper.WriteRawValueAsync(Characteristic_Command, packet, _cancellationToken).Wait();
      }
      catch(AggregateException ex)
      {
        BluetoothLEException e = ex.InnerException as BluetoothLEException;
        if(e != null)
        {
          Debug.WriteLine("AggregateException: " + e.Message);
          throw e;
        }

        Debug.WriteLine("AggregateException: " + ex.InnerException.Message);
        throw new ChannelException(ex.InnerException.Message, ChannelExceptionType.Generic);
      }
      catch(OperationCanceledException e)
      {
        Debug.WriteLine("OperationCanceledException: " + e.Message);
        throw;
      }
      catch(Exception e)
      {
        Debug.WriteLine("Exception: " + e.Message);
        throw new ChannelException(e.Message, ChannelExceptionType.Generic);
      }
    }


    /// <summary>
    /// Waits for AnswerReady, then reads the Answer characteristic with the token of the last
    /// Write. A cancellation during the wait throws OperationCanceledException directly from Wait.
    /// During the read, cancellations and BLE errors are rethrown as they are, and any other error
    /// becomes a ChannelException.
    /// </summary>
    public override byte[] Read()
    {
      // CHECK
      if(_device == null)
      {
        string message = GettextHelper.Catalog.GetString("Device is not opened");
        throw new ChannelException(message, ChannelExceptionType.Generic);
      }

      Debug.WriteLine("ThreadR: " + Thread.CurrentThread.ManagedThreadId);

      // Waiting for answer
      _dataAvailable.Wait(_cancellationToken);
      Debug.WriteLine("BluetoothLEAdapter.Read() - Wait elapsed");

      try
      {
        // Read answer packet
        _receivedPacket = null;
        // Result blocks and wraps failures in an AggregateException; its inner exception is what
        // gets rethrown below.
        _receivedPacket = BluetoothLEHelper.ReadRawValueAsync(Characteristic_Answer, _cancellationToken).Result;
        _receivedException = null;
      }
      catch(AggregateException ex)
      {
        BluetoothLEException e = ex.InnerException as BluetoothLEException;
        if(e != null)
          Debug.WriteLine("AggregateException: " + e.Message);
        else
          Debug.WriteLine("AggregateException: " + ex.InnerException.Message);

        _receivedPacket = null;
        _receivedException = ex.InnerException; // BluetoothLEException or OperationCanceledException
      }
      catch(OperationCanceledException e)
      {
        Debug.WriteLine("OperationCanceledException: " + e.Message);
        _receivedPacket = null;
        _receivedException = e;
      }
      catch(Exception e)
      {
        Debug.WriteLine("Exception: " + e.Message);
        _receivedPacket = null;
        _receivedException = e;
      }

      // Throw exception
      if(_receivedException != null)
      {
        Exception ex = _receivedException;
        _receivedException = null;

        // A TaskCanceledException from the read task is an OperationCanceledException, so it is
        // thrown here without wrapping.
        if( ex is OperationCanceledException || ex is BluetoothLEException)
          throw ex;
        else
          throw new ChannelException(ex.Message, ChannelExceptionType.Generic);
      }

      // Return packet
      return _receivedPacket;
    }


    /// <summary>
    /// Same steps as Read(), but it waits and reads with the caller's token and leaves
    /// _cancellationToken unchanged.
    /// </summary>
    public byte[] Read(CancellationToken ct)
    {
      // CHECK
      if(_device == null)
      {
        string message = GettextHelper.Catalog.GetString("Device is not opened");
        throw new ChannelException(message, ChannelExceptionType.Generic);
      }

      Debug.WriteLine("ThreadR: " + Thread.CurrentThread.ManagedThreadId);

      // Waiting for answer
      _dataAvailable.Wait(ct);

      try
      {
        // Read answer packet
        _receivedPacket = null;
        _receivedPacket = BluetoothLEHelper.ReadRawValueAsync(Characteristic_Answer, ct).Result;
        _receivedException = null;
      }
      catch(AggregateException ex)
      {
        BluetoothLEException e = ex.InnerException as BluetoothLEException;
        if(e != null)
          Debug.WriteLine("AggregateException: " + e.Message);
        else
          Debug.WriteLine("AggregateException: " + ex.InnerException.Message);

        _receivedPacket = null;
        _receivedException = ex.InnerException; // BluetoothLEException or OperationCanceledException
      }
      catch(OperationCanceledException e)
      {
        Debug.WriteLine("OperationCanceledException: " + e.Message);
        _receivedPacket = null;
        _receivedException = e;
      }
      catch(Exception e)
      {
        Debug.WriteLine("Exception: " + e.Message);
        _receivedPacket = null;
        _receivedException = e;
      }

      // Throw exception
      if(_receivedException != null)
      {
        Exception ex = _receivedException;
        _receivedException = null;

        if(ex is OperationCanceledException || ex is BluetoothLEException)
          throw ex;
        else
          throw new ChannelException(ex.Message, ChannelExceptionType.Generic);
      }

      // Return packet
      return _receivedPacket;
    }


    /// <summary>
    /// Only checks that the adapter is open: nothing is buffered, because each Read fetches the
    /// Answer value directly.
    /// </summary>
    public override void Flush()
    {
      // CHECK
      if(_device == null)
      {
        string message = GettextHelper.Catalog.GetString("Device is not opened");
        throw new ChannelException(message, ChannelExceptionType.Generic);
      }

      Debug.WriteLine("BluetoothLEAdapter.Flush()");
    }


    /// <summary>
    /// Write(byte[]) stores its 60 s token before Read() uses it, so the two calls share one
    /// deadline counted from the write.
    /// </summary>
    public override byte[] WriteAndRead(byte[] packet)
    {
      // Send the request packet
      Write(packet);

      // Wait for the answer
      return Read();
    }
    #endregion


    #region PROTECTED METHODS - Disposing
    // Dispose(bool disposing) executes in two distinct scenarios:
    // - If disposing equals true, the method has been called directly or indirectly
    //   by a user's code. Managed and unmanaged resources can be disposed.
    // - If disposing equals false, the method has been called by the runtime from inside the finalizer
    //   and you should not reference other objects. Only unmanaged resources can be disposed.
    protected override void Dispose(bool disposing)
    {
      // disposedValue makes repeated calls do nothing.
      if(!disposedValue)
      {
        // Only the disposing path releases the connection; when called with false, this method
        // releases nothing.
        if(disposing)
        {
          TryCloseConnection();
        }

        disposedValue = true;
      }
    }

    // Ce code a été ajouté pour implémenter correctement le modèle supprimable.
    public override void Dispose()
    {
      // Ne modifiez pas ce code. Placez le code de nettoyage dans la section Dispose(bool disposing) ci-dessus.
      Dispose(true);
    }
    #endregion
  }
}
