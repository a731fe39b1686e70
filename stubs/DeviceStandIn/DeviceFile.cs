// Stand-in for Taurus hardware (network devices and the interface dongle): the state of the
// simulated devices, as a device file holds it. A device file describes one network: its network
// devices (the coordinator, number 1, and the expanders) and an interface dongle. Each one says
// where it is attached: "Usb" gives the serial number of its USB chip, "Bluetooth" the name it
// advertises; one without either is reached only by radio. Byte strings are written in hex
// ("25 0B 0C", spaces optional). The file is read once; the commands change the state in memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace DeviceStandIn;

public class DeviceFile
{
    public DongleState Dongle { get; set; }

    public List<NetworkDeviceState> NetworkDevices { get; set; } = new();

    public static DeviceFile Load(string path)
    {
        var options = new JsonSerializerOptions { ReadCommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true };
        options.Converters.Add(new HexConverter());
        return JsonSerializer.Deserialize<DeviceFile>(File.ReadAllText(path), options);
    }
}

public class DongleState
{
    public string Usb { get; set; }

    public string Bluetooth { get; set; }

    /// <summary>
    /// The 26 bytes that ReadIdentificationData answers: type 02, subtype 01, number, unique ID
    /// (12), firmware (3), Taurus protocol (3), PC interface protocol (3), band, customer code.
    /// </summary>
    public byte[] Identification { get; set; }
}

public class NetworkDeviceState
{
    public string Usb { get; set; }

    public string Bluetooth { get; set; }

    /// <summary>
    /// The 28 bytes that ReadIdentificationData answers; byte 2 is the device's number.
    /// </summary>
    public byte[] Identification { get; set; }

    /// <summary>
    /// The 38 bytes of ReadIdentificationData_Redundancy, for a redundant device only.
    /// </summary>
    public byte[] RedundancyIdentification { get; set; }

    public bool ConfigurationState { get; set; }

    public bool Session { get; set; }

    public DateTime? Clock { get; set; }

    public uint AnalysisMode { get; set; }

    /// <summary>
    /// Table rows by table ID and row index; a row not given is empty (all FF).
    /// </summary>
    public Dictionary<int, Dictionary<int, byte[]>> Tables { get; set; } = new();

    /// <summary>
    /// Virtual table rows (status, link quality); a row not given is all 00. The checksum table
    /// is not stored: it is computed from the tables.
    /// </summary>
    public Dictionary<int, Dictionary<int, byte[]>> VirtualTables { get; set; } = new();

    public EventLog Events { get; set; } = new();

    public ProcedureState Procedure { get; set; } = new();

    /// <summary>
    /// The result that a procedure (by ID) ends with when its target is found; 0 if not given.
    /// </summary>
    public Dictionary<int, byte> ProcedureResults { get; set; } = new();

    /// <summary>
    /// The validation result that leaving maintenance mode answers, when the tables give none.
    /// </summary>
    public byte ValidationResult { get; set; }

    /// <summary>
    /// Network discovery audit: link quality and received ratio towards expanders 1..16 (32 bytes).
    /// </summary>
    public byte[] LinkQuality { get; set; }

    /// <summary>
    /// Child devices in link position near this device, in the order they answer a link.
    /// </summary>
    public List<ChildDeviceState> WaitingLink { get; set; } = new();

    /// <summary>
    /// The other half of a redundant coordinator, reached by the slave translator procedures.
    /// </summary>
    public SlaveState RedundantSlave { get; set; }
}

public class EventLog
{
    public int Capacity { get; set; } = 256;

    public int First { get; set; }

    public int LastPowerOn { get; set; }

    public int Last { get; set; }

    /// <summary>
    /// The 16-byte records by index in the log; an empty log has none.
    /// </summary>
    public Dictionary<int, byte[]> Records { get; set; } = new();
}

public class ProcedureState
{
    public byte ID { get; set; }

    /// <summary>
    /// 0 inactive, 1 running, 2 waiting for the next step.
    /// </summary>
    public byte State { get; set; }

    public byte Result { get; set; }

    public byte InternalState { get; set; }

    public byte[] Data { get; set; } = new byte[8];
}

public class ChildDeviceState
{
    /// <summary>
    /// The device's index row (16 bytes) and details row (64 bytes) as a link writes them.
    /// </summary>
    public byte[] Index { get; set; }

    public byte[] Details { get; set; }
}

public class SlaveState
{
    public ushort VirtualAddress { get; set; }

    public Dictionary<int, Dictionary<int, byte[]>> Tables { get; set; } = new();
}

/// <summary>
/// Byte strings as hex in the file.
/// </summary>
internal class HexConverter : JsonConverter<byte[]>
{
    public override byte[] Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
    {
        var hex = new string(reader.GetString().Where(c => !char.IsWhiteSpace(c)).ToArray());
        return Enumerable.Range(0, hex.Length / 2).Select(i => Convert.ToByte(hex.Substring(2 * i, 2), 16)).ToArray();
    }

    public override void Write(Utf8JsonWriter writer, byte[] value, JsonSerializerOptions options)
    {
        writer.WriteStringValue(BitConverter.ToString(value).Replace('-', ' '));
    }
}
