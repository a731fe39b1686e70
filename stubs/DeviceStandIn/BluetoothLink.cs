// Stand-in for the Bluetooth LE side of a Taurus device: its GATT characteristics, in the binary
// framing without packet id. A network device (ST module) takes a request written to its write
// characteristic and notifies the answer on its notify characteristic. The dongle (TI module) has
// its hardware data to read, takes a request written to Command, notifies AnswerReady and keeps
// the answer on Answer. The Bluetooth stand-ins relay their GATT reads, writes and notifications
// here.
using System;
using System.Linq;

namespace DeviceStandIn;

public class BluetoothLink
{
    private static readonly Guid NOTIFY = new Guid("d973f2e1-b19e-11e2-9e96-0800200c9a66");
    private static readonly Guid WRITE = new Guid("d973f2e2-b19e-11e2-9e96-0800200c9a66");
    private static readonly Guid HARDWARE_DATA = new Guid("8ce50002-5b87-4e0b-acb1-f7bedbfa8ea9");
    private static readonly Guid COMMAND = new Guid("8ce50003-5b87-4e0b-acb1-f7bedbfa8ea9");
    private static readonly Guid ANSWER = new Guid("8ce50004-5b87-4e0b-acb1-f7bedbfa8ea9");
    private static readonly Guid ANSWER_READY = new Guid("8ce50005-5b87-4e0b-acb1-f7bedbfa8ea9");

    private readonly Func<byte, byte[], Answer> _device;
    private readonly byte[] _hardwareData;
    private readonly object _lock;
    private byte[] _answer = new byte[0];

    internal BluetoothLink(string name, Func<byte, byte[], Answer> device, object networkLock, byte[] dongleIdentification = null)
    {
        Name = name;
        _device = device;
        _lock = networkLock;
        if (dongleIdentification != null)
        {
            // Type, subtype, unique ID (5 bytes), band, firmware (3), address, customer code.
            var id = dongleIdentification;
            _hardwareData = new[] { id[0], id[1] }.Concat(id.Skip(3).Take(5)).Concat(new[] { id[24], id[15], id[16], id[17], id[2], id[25] }).Concat(new byte[7]).ToArray();
        }
    }

    /// <summary>
    /// The name the device advertises.
    /// </summary>
    public string Name { get; }

    public bool IsDongle => _hardwareData != null;

    /// <summary>
    /// A characteristic's new value, to the subscribers of its notifications.
    /// </summary>
    public event Action<Guid, byte[]> Notified;

    public byte[] Read(Guid characteristic)
    {
        lock (_lock)
            return characteristic == HARDWARE_DATA ? _hardwareData : characteristic == ANSWER ? _answer : new byte[0];
    }

    public void Write(Guid characteristic, byte[] value)
    {
        if (characteristic != WRITE && characteristic != COMMAND)
            return;
        byte[] answer;
        lock (_lock)
            answer = _answer = UsbLine.AnswerBinary(value, _device);
        if (IsDongle)
            Notified?.Invoke(ANSWER_READY, new byte[] { 1 });
        else
            Notified?.Invoke(NOTIFY, answer);
    }
}
