// Stand-in for a Taurus network device (the coordinator or an expander): it answers the PC
// interface commands from its state (see DeviceFile.cs) and changes that state by the commands
// that write. No radio and no firmware beyond that: the network it reaches by radio is the other
// devices of its device file.
using System;
using System.Collections.Generic;
using System.Linq;

namespace DeviceStandIn;

/// <summary>
/// Answers the PC interface commands from the device's state held in memory. Execute answers the
/// connection test, identification reads and session opening and closing at once; any other command
/// without an open session gets NotAuthorized, and the rest then changes or reads the state, hands
/// the procedure commands to ExecuteProcedureCommand and passes everything else to
/// ExecuteTableCommand. ExecuteTableCommand checks the table, row and write length against
/// RowLength and Capacity before touching anything, and the temporary-table commands need a
/// LoadTempTable or ClearTempTable of that table first, else InvalidOperation. Rows not stored read
/// as all FF. Row hands out a copy, so a changed row takes effect only once it is written back
/// through Rows. The checksum virtual table is computed from the tables by Checksum rather than
/// stored.
/// </summary>
internal enum Command : byte
{
    TestConnection = 0x00,
    StartProcedure = 0x01,
    AbortProcedure = 0x02,
    GetProcedureState = 0x03,
    NextProcedureStep = 0x04,
    EndProcedureStep = 0x05,
    WriteProcedureData = 0x06,
    ReadProcedureData = 0x07,
    ReadTableRow = 0x0A,
    Reset = 0x0B,
    SynchronizeRTC = 0x0C,
    ReadIdentificationData = 0x0D,
    EnterConfigurationState = 0x0E,
    EnterOperatingState = 0x0F,
    FieldCommands = 0x13,
    ReadVirtualTableRow = 0x16,
    ReadEventPointers = 0x17,
    ReadEvent = 0x18,
    PushEvent = 0x19,
    OpenSession = 0x1A,
    CloseSession = 0x1B,
    FlashUpdateTerminated = 0x1C,
    SendToOneChild = 0x1D,
    LoadTempTable = 0x1E,
    StoreTempTable = 0x1F,
    ClearTempTable = 0x20,
    ReadTempTableRow = 0x21,
    WriteTempTableRow = 0x22,
    WriteStoreTableRow = 0x23,
    EnterMaintenanceMode = 0x24,
    LeaveMaintenanceMode = 0x25,
    ReadLastModificationData = 0x26,
    EnterAnalysisMode = 0x29,
    ExitAnalysisMode = 0x2A,
    ReadIdentificationData_Redundancy = 0x2D,
}

internal enum Code : byte
{
    Success = 0x00,
    InvalidFormat = 0x01,
    InvalidChecksum = 0x02,
    InvalidCommand = 0x03,
    InvalidData = 0x04,
    InvalidOperation = 0x05,
    InvalidProcedureState = 0x07,
    Connected = 0x0A,
    Disconnected = 0x0B,
    ForwardAnswer = 0x0C,
    NotAuthorized = 0x0D,
    DeviceCommandFailed = 0x0E,
}

internal class Answer
{
    public Answer(Code code, byte[] data = null)
    {
        Code = code;
        Data = data ?? new byte[0];
    }

    public Code Code { get; }

    public byte[] Data { get; }
}

internal partial class NetworkDevice
{
    private const int SYSTEM_TABLE = 2;
    private const int NETWORK_INDEX_TABLE = 3;
    private const int NETWORK_DETAILS_TABLE = 4;
    private const int CHECKSUM_VIRTUAL_TABLE = 19;

    private readonly Network _network;

    /// <summary>
    /// The temporary copies of the tables, between LoadTempTable and StoreTempTable.
    /// </summary>
    private readonly Dictionary<int, Dictionary<int, byte[]>> _tempTables = new();

    public NetworkDevice(NetworkDeviceState state, Network network)
    {
        State = state;
        _network = network;
    }

    public NetworkDeviceState State { get; }

    public byte Number => State.Identification[2];

    public Answer Execute(byte command, byte[] data)
    {
        switch ((Command)command)
        {
            case Command.TestConnection:
                return Ok(Enumerable.Reverse(data).ToArray());
            case Command.ReadIdentificationData:
                return Ok(State.Identification);
            case Command.ReadIdentificationData_Redundancy:
                return State.RedundancyIdentification == null ? new Answer(Code.InvalidCommand) : Ok(State.RedundancyIdentification);
            case Command.OpenSession:
                // The view and edit passwords must be those of the system table (bytes 14..17).
                State.Session = data.Length == 4 && data.SequenceEqual(Row(SYSTEM_TABLE, 0).Skip(14).Take(4));
                return State.Session ? Ok() : new Answer(Code.NotAuthorized);
            case Command.CloseSession:
                State.Session = false;
                return Ok();
        }

        if (!State.Session)
        {
            return new Answer(Code.NotAuthorized);
        }

        switch ((Command)command)
        {
            case Command.SynchronizeRTC:
                State.Clock = new DateTime(2000 + data[2], data[1], data[0], data[3], data[4], data[5]);
                return Ok();
            case Command.EnterConfigurationState:
            case Command.EnterOperatingState:
                State.ConfigurationState = command == (byte)Command.EnterConfigurationState;
                return Ok();
            case Command.FlashUpdateTerminated:
                _tempTables.Clear();
                return Ok();
            case Command.Reset:
                State.Session = false;
                State.ConfigurationState = false;
                State.Procedure = new ProcedureState();
                _tempTables.Clear();
                return Ok();
            case Command.ReadVirtualTableRow:
                return ReadVirtualTableRow(data);
            case Command.ReadLastModificationData:
                return Ok(new[] { Row(SYSTEM_TABLE, 0)[12] }.Concat(BitConverter.GetBytes(Checksum(ConfigurationTables))).ToArray());
            case Command.ReadEventPointers:
                var events = State.Events;
                return Ok(new[] { events.First, events.LastPowerOn, events.Last, events.Capacity }.SelectMany(p => BitConverter.GetBytes((ushort)p)).ToArray());
            case Command.ReadEvent:
                int eventIndex = BitConverter.ToUInt16(data, 0);
                if (eventIndex >= State.Events.Capacity)
                    return new Answer(Code.InvalidData);
                return Ok(State.Events.Records.TryGetValue(eventIndex, out var record) ? record : Empty(16, 0xFF));
            case Command.PushEvent:
                PushEvent(data);
                return Ok();
            case Command.SendToOneChild:
                if (data[0] < 1 || data[0] > 16 || data[1] < 1 || data[1] > 32)
                    return new Answer(Code.InvalidData);
                // A child that no table holds cannot be reached: DeviceCommandFailed, DeviceUnreachable.
                return IsEmpty(Row(ChildIndexTable(data[0]), data[1] - 1)) ? new Answer(Code.DeviceCommandFailed, new byte[] { 0 }) : Ok();
            case Command.EnterMaintenanceMode:
            case Command.LeaveMaintenanceMode:
                return MaintenanceMode(command == (byte)Command.EnterMaintenanceMode);
            case Command.EnterAnalysisMode:
                State.AnalysisMode = BitConverter.ToUInt32(data, 0);
                return Ok();
            case Command.ExitAnalysisMode:
                State.AnalysisMode = 0;
                return Ok();
            case Command.StartProcedure:
            case Command.AbortProcedure:
            case Command.GetProcedureState:
            case Command.NextProcedureStep:
            case Command.EndProcedureStep:
            case Command.WriteProcedureData:
            case Command.ReadProcedureData:
                return ExecuteProcedureCommand((Command)command, data);
            default:
                return ExecuteTableCommand((Command)command, data);
        }
    }

    /// <summary>
    /// The table commands; a remote operation runs them on an expander without a session.
    /// </summary>
    public Answer ExecuteTableCommand(Command command, byte[] data)
    {
        int table = data.Length > 0 ? data[0] : 0;
        int row = data.Length >= 3 ? BitConverter.ToUInt16(data, 1) : 0;
        bool rowCommand = command == Command.ReadTableRow || command == Command.ReadTempTableRow || command == Command.WriteTempTableRow || command == Command.WriteStoreTableRow;
        if (RowLength(table) == 0 || (rowCommand && (data.Length < 3 || row >= Capacity(table))))
            return new Answer(Code.InvalidData);

        bool writeCommand = command == Command.WriteTempTableRow || command == Command.WriteStoreTableRow;
        if (writeCommand && data.Length != 3 + RowLength(table))
            return new Answer(Code.InvalidData);
        byte[] rowData = writeCommand ? data.Skip(3).ToArray() : null;

        bool tempCommand = command == Command.StoreTempTable || command == Command.ReadTempTableRow || command == Command.WriteTempTableRow;
        if (tempCommand && !_tempTables.ContainsKey(table))
            return new Answer(Code.InvalidOperation);

        switch (command)
        {
            case Command.ReadTableRow:
                return Ok(Row(table, row));
            case Command.WriteStoreTableRow:
                Rows(State.Tables, table)[row] = rowData;
                return Ok();
            case Command.LoadTempTable:
                _tempTables[table] = new Dictionary<int, byte[]>(Rows(State.Tables, table));
                return Ok();
            case Command.ClearTempTable:
                _tempTables[table] = new Dictionary<int, byte[]>();
                return Ok();
            case Command.StoreTempTable:
                State.Tables[table] = new Dictionary<int, byte[]>(_tempTables[table]);
                return Ok();
            case Command.ReadTempTableRow:
                return Ok(_tempTables[table].TryGetValue(row, out var tempRow) ? tempRow : Empty(RowLength(table), 0xFF));
            case Command.WriteTempTableRow:
                _tempTables[table][row] = rowData;
                return Ok();
            default:
                return new Answer(Code.InvalidCommand);
        }
    }

    private Answer ReadVirtualTableRow(byte[] data)
    {
        int table = data[0];
        int row = BitConverter.ToUInt16(data, 1);
        if (VirtualRowLength(table) == 0 || row >= VirtualCapacity(table))
            return new Answer(Code.InvalidData);

        // Checksum table: row 0 is the configuration's, row N that of table N.
        if (table == CHECKSUM_VIRTUAL_TABLE)
            return Ok(BitConverter.GetBytes(Checksum(row == 0 ? ConfigurationTables : new[] { row })));

        return Ok(Rows(State.VirtualTables, table).TryGetValue(row, out var rowData) ? rowData : Empty(VirtualRowLength(table), 0x00));
    }

    /// <summary>
    /// Appends the event to the circular log; a full log drops its oldest record.
    /// </summary>
    private void PushEvent(byte[] record)
    {
        var events = State.Events;
        if (events.Records.Count > 0)
        {
            events.Last = (events.Last + 1) % events.Capacity;
            if (events.Last == events.First)
                events.First = (events.First + 1) % events.Capacity;
        }

        events.Records[events.Last] = record;
    }

    /// <summary>
    /// The maintenance flag is bit 0 of byte 53 of the device's own details row. Leaving it answers
    /// the validation of the tables: network devices to program (bit 0 of index byte 10), child
    /// devices without unique ID, no child device; otherwise the state's validation result.
    /// </summary>
    private Answer MaintenanceMode(bool enter)
    {
        var details = Row(NETWORK_DETAILS_TABLE, 0);
        byte result = 0;
        if (!enter)
        {
            var networkRows = Rows(State.Tables, NETWORK_INDEX_TABLE).Values.Where(r => !IsEmpty(r));
            var childRows = Enumerable.Range(5, 16).SelectMany(t => Rows(State.Tables, t).Select(r => (r.Value, Row(t + 16, r.Key)))).Where(r => !IsEmpty(r.Value)).ToList();
            if (networkRows.Any(r => (r[10] & 0x01) != 0))
                result |= 0x02;
            if (childRows.Any(r => r.Item2.Skip(1).Take(5).All(b => b == 0)))
                result |= 0x04;
            if (childRows.Count == 0)
                result |= 0x10;
            if (result == 0)
                result = State.ValidationResult;
        }

        if (enter || result == 0)
        {
            details[53] = (byte)(enter ? details[53] | 0x01 : details[53] & 0xFE);
            Rows(State.Tables, NETWORK_DETAILS_TABLE)[0] = details;
        }

        return enter ? Ok() : Ok(new[] { result });
    }

    // ---------------------------------------------------------------------------------------------
    // Tables
    // ---------------------------------------------------------------------------------------------

    private static int[] ConfigurationTables => Enumerable.Range(SYSTEM_TABLE, 36).ToArray();

    private static int RowLength(int table) => table switch
    {
        1 or 4 => 64,
        2 => 32,
        3 => 16,
        >= 5 and <= 20 => 16,
        >= 21 and <= 36 => 64,
        37 => 8,
        _ => 0
    };

    private static int Capacity(int table) => table switch
    {
        1 or 2 => 1,
        3 or 4 => 16,
        >= 5 and <= 36 => 32,
        37 => 132,
        _ => 0
    };

    private static int VirtualRowLength(int table) => table switch
    {
        >= 1 and <= 18 => 32,
        19 => 4,
        20 => 16,
        _ => 0
    };

    private static int VirtualCapacity(int table) => table switch
    {
        1 or 20 => 16,
        >= 2 and <= 17 => 32,
        18 => 2,
        19 => 38,
        _ => 0
    };

    /// <summary>
    /// The child index table of an expander's children: the coordinator holds one per expander,
    /// an expander only its own (table 5). Its details table is 16 further.
    /// </summary>
    private int ChildIndexTable(int expanderNumber) => Number == 1 ? 4 + expanderNumber : 5;

    private static Dictionary<int, byte[]> Rows(Dictionary<int, Dictionary<int, byte[]>> tables, int table)
    {
        if (!tables.TryGetValue(table, out var rows))
            tables[table] = rows = new Dictionary<int, byte[]>();
        return rows;
    }

    private byte[] Row(int table, int row)
    {
        return Rows(State.Tables, table).TryGetValue(row, out var rowData) ? (byte[])rowData.Clone() : Empty(RowLength(table), 0xFF);
    }

    private static bool IsEmpty(byte[] indexRow) => indexRow[0] == 0x00 || indexRow[0] == 0xFF;

    private static byte[] Empty(int length, byte value) => Enumerable.Repeat(value, length).ToArray();

    private uint Checksum(IEnumerable<int> tables)
    {
        uint checksum = 0;
        foreach (int table in tables)
            for (int row = 0; row < Capacity(table); row++)
                foreach (byte b in Row(table, row))
                    checksum = checksum * 31 + b;
        return checksum;
    }

    private static Answer Ok(byte[] data = null) => new Answer(Code.Success, data);
}
