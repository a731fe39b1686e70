// Stand-in for the Taurus hardware attached to this PC. The setting TAURUS_STANDIN_DEVICES (an
// environment variable) names the device files, separated by the path separator (';' on
// Windows); nothing else attaches a device. The USB and Bluetooth stand-ins ask here which
// devices they reach: by USB those with a "Usb" serial number, by Bluetooth those with a
// "Bluetooth" name.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace DeviceStandIn;

public static class AttachedDevices
{
    public const string SETTING = "TAURUS_STANDIN_DEVICES";

    private static readonly Dictionary<string, Network> _loaded = new();

    /// <summary>
    /// A file is read the first time the setting names it; its devices keep their state while the
    /// program runs.
    /// </summary>
    private static List<Network> Networks()
    {
        var setting = Environment.GetEnvironmentVariable(SETTING) ?? string.Empty;
        var paths = setting.Split(new[] { Path.PathSeparator }, StringSplitOptions.RemoveEmptyEntries).Select(Path.GetFullPath).ToList();
        lock (_loaded)
        {
            foreach (var path in paths.Where(p => !_loaded.ContainsKey(p)))
                _loaded[path] = new Network(DeviceFile.Load(path));
            return paths.Select(p => _loaded[p]).ToList();
        }
    }

    /// <summary>
    /// The serial numbers of the devices attached by USB.
    /// </summary>
    public static string[] UsbSerialNumbers() => Networks().SelectMany(n => n.UsbSerialNumbers()).ToArray();

    /// <summary>
    /// The line to the device with this USB serial number, or null.
    /// </summary>
    public static UsbLine OpenUsb(string serialNumber) => Networks().Select(n => n.OpenUsb(serialNumber)).FirstOrDefault(l => l != null);

    /// <summary>
    /// The devices in Bluetooth range.
    /// </summary>
    public static BluetoothLink[] BluetoothDevices() => Networks().SelectMany(n => n.BluetoothDevices).ToArray();
}

/// <summary>
/// The devices of one device file.
/// </summary>
internal class Network
{
    public Network(DeviceFile file)
    {
        Devices = file.NetworkDevices.Select(s => new NetworkDevice(s, this)).ToArray();
        Dongle = file.Dongle == null ? null : new Dongle(file.Dongle, this);
        BluetoothDevices = Devices.Where(d => d.State.Bluetooth != null).Select(d => new BluetoothLink(d.State.Bluetooth, d.Execute, this))
            .Concat(new[] { Dongle }.Where(d => d?.State.Bluetooth != null).Select(d => new BluetoothLink(d.State.Bluetooth, d.Execute, this, d.State.Identification)))
            .ToArray();
    }

    public NetworkDevice[] Devices { get; }

    public Dongle Dongle { get; }

    public BluetoothLink[] BluetoothDevices { get; }

    public NetworkDevice Find(int number) => Devices.FirstOrDefault(d => d.Number == number);

    public IEnumerable<string> UsbSerialNumbers() => Devices.Select(d => d.State.Usb).Append(Dongle?.State.Usb).Where(s => s != null);

    public UsbLine OpenUsb(string serialNumber)
    {
        if (Dongle != null && Dongle.State.Usb == serialNumber)
            return new UsbLine(Dongle.Execute, true, this);
        var device = Devices.FirstOrDefault(d => d.State.Usb == serialNumber);
        return device == null ? null : new UsbLine(device.Execute, false, this);
    }
}
