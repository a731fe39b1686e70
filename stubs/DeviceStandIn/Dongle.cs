// Stand-in for the Taurus interface dongle: it answers for itself until the PC connects it by
// radio to a network device of its device file, then relays the PC's commands to that device
// (the Taurus field commands, 0x13: connect, disconnect, forward).
using System.Linq;

namespace DeviceStandIn;

internal class Dongle
{
    private const byte CONNECT = 0x01;
    private const byte DISCONNECT = 0x02;
    private const byte FORWARD = 0x03;

    private readonly Network _network;
    private NetworkDevice _connected;

    public Dongle(DongleState state, Network network)
    {
        State = state;
        _network = network;
    }

    public DongleState State { get; }

    public Answer Execute(byte command, byte[] data)
    {
        switch ((Command)command)
        {
            case Command.TestConnection:
                return new Answer(Code.Success, Enumerable.Reverse(data).ToArray());
            case Command.ReadIdentificationData:
                return new Answer(Code.Success, State.Identification);
            case Command.FieldCommands when data.Length > 0:
                return ExecuteFieldCommand(data);
            default:
                return new Answer(Code.InvalidCommand);
        }
    }

    private Answer ExecuteFieldCommand(byte[] data)
    {
        switch (data[0])
        {
            case CONNECT when data.Length == 21:
                // The endpoint settings: system code, address, unique ID (0: any), radio channels.
                var settings = data.Skip(1).ToArray();
                _connected = _network.Devices.FirstOrDefault(d => d.Answers(settings));
                return new Answer(_connected == null ? Code.Disconnected : Code.Connected);
            case DISCONNECT:
                if (_connected != null)
                    _connected.State.Session = false;
                _connected = null;
                return new Answer(Code.Disconnected);
            case FORWARD when data.Length >= 3 && data.Length == 2 + data[1]:
                if (_connected == null)
                    return new Answer(Code.Disconnected);
                var answer = _connected.Execute(data[2], data.Skip(3).ToArray());
                return new Answer(Code.ForwardAnswer, new[] { (byte)answer.Code }.Concat(answer.Data).ToArray());
            default:
                return new Answer(Code.InvalidData);
        }
    }
}

internal partial class NetworkDevice
{
    /// <summary>
    /// A device answers the dongle's radio call when the system code, its number and the network
    /// channels A and B are those of its system table, and the unique ID (if given) is its own.
    /// </summary>
    public bool Answers(byte[] settings)
    {
        var system = Row(SYSTEM_TABLE, 0);
        bool anyUniqueID = settings.Skip(2).Take(5).All(b => b == 0);
        return settings[0] == system[0] && settings[1] == Number && settings[7] == system[1] && settings[8] == system[2]
            && (anyUniqueID || settings.Skip(2).Take(5).SequenceEqual(State.Identification.Skip(3).Take(5)));
    }
}
