// Stand-in for a Taurus network device: its procedures. A procedure runs when it starts and ends
// with the result that the state gives: an error when the device, expander or child that it
// addresses is not in the tables or the network, else the state's ProcedureResults entry (0 if
// none). Network discovery and remote operation then wait for the PC's steps.
using System;
using System.Collections.Generic;
using System.Linq;

namespace DeviceStandIn;

internal partial class NetworkDevice
{
    private const byte UPDATE_CHILD_DEVICE = 0x01;
    private const byte NETWORK_DISCOVERY = 0x04;
    private const byte REMOTE_OPERATION = 0x05;
    private const byte LINK = 0x06;
    private const byte REMOTE_LINK = 0x07;
    private const byte UPDATE_SLAVE_TRANSLATOR = 0x09;
    private const byte READ_SLAVE_TRANSLATOR = 0x0A;

    private const byte INACTIVE = 0;
    private const byte WAITING_STEP = 2;

    private byte[] _procedureData;
    private byte[] _procedureAnswer;

    private Answer ExecuteProcedureCommand(Command command, byte[] data)
    {
        var procedure = State.Procedure;
        switch (command)
        {
            case Command.GetProcedureState:
                return Ok(new[] { procedure.ID, procedure.State, procedure.Result, procedure.InternalState }.Concat(procedure.Data).ToArray());
            case Command.AbortProcedure:
                procedure.State = INACTIVE;
                return Ok();
            case Command.StartProcedure:
                return procedure.State == INACTIVE ? StartProcedure(data) : new Answer(Code.InvalidProcedureState);
        }

        if (procedure.State != WAITING_STEP)
            return new Answer(Code.InvalidProcedureState);

        switch (command)
        {
            case Command.WriteProcedureData:
                _procedureData = data;
                return Ok();
            case Command.NextProcedureStep:
                _procedureAnswer = procedure.ID == REMOTE_OPERATION ? RemoteOperation(_procedureData) : NetworkDiscoveryStep(_procedureData);
                return Ok();
            case Command.ReadProcedureData:
                return Ok(_procedureAnswer);
            default:
                End(0, 1);
                return Ok();
        }
    }

    private Answer StartProcedure(byte[] data)
    {
        State.Procedure = new ProcedureState { ID = data[0] };
        switch (data[0])
        {
            case UPDATE_CHILD_DEVICE:
                byte updateResult = UpdateChildDevice(data[1], data[2], data.Skip(3).Take(17).ToArray());
                End(updateResult, (byte)(updateResult < 0x80 ? 1 : 6));
                break;
            case NETWORK_DISCOVERY:
                // A discovery that fails ends at once (internal state Failed); else it collects the
                // network's data and waits for the PC (internal state WaitingPC).
                byte discoveryResult = Configured(NETWORK_DISCOVERY);
                if (discoveryResult != 0)
                    End(discoveryResult, 13);
                else
                    State.Procedure = new ProcedureState { ID = data[0], State = WAITING_STEP, InternalState = 14 };
                break;
            case REMOTE_OPERATION:
                State.Procedure = new ProcedureState { ID = data[0], State = WAITING_STEP, Data = new[] { data[1], (byte)0, (byte)0, (byte)0, (byte)0, (byte)0, (byte)0, (byte)0 } };
                break;
            case LINK:
            case REMOTE_LINK:
                End(Link(data[0], data[1], data[2]), (byte)(data[0] == LINK ? 6 : 2));
                break;
            case UPDATE_SLAVE_TRANSLATOR:
            case READ_SLAVE_TRANSLATOR:
                End(SlaveTranslator(data[0]), 1);
                break;
            default:
                State.Procedure = new ProcedureState();
                return new Answer(Code.InvalidData);
        }

        return Ok();
    }

    private void End(byte result, byte internalState)
    {
        State.Procedure.State = INACTIVE;
        State.Procedure.Result = result;
        State.Procedure.InternalState = internalState;
    }

    private byte Configured(byte procedureID) => State.ProcedureResults.TryGetValue(procedureID, out byte result) ? result : (byte)0;

    private NetworkDevice Expander(int number) => number == Number ? this : _network.Find(number);

    /// <summary>
    /// Writes a child's rows here and in the table of the expander that holds it.
    /// </summary>
    private void SetChildRows(int expanderNumber, int deviceNumber, byte[] index, byte[] details)
    {
        foreach (var device in new[] { this, Expander(expanderNumber) }.Where(d => d != null).Distinct())
        {
            int table = device.ChildIndexTable(expanderNumber);
            Rows(device.State.Tables, table)[deviceNumber - 1] = index;
            Rows(device.State.Tables, table + 16)[deviceNumber - 1] = details;
        }
    }

    /// <summary>
    /// Link fault timeout, LED configuration, 15 specific parameters: details bytes 14, 15, 19..33.
    /// Results: 0x80 device not linked, 0x82 expander not answering.
    /// </summary>
    private byte UpdateChildDevice(byte expanderNumber, byte deviceNumber, byte[] parameters)
    {
        if (Expander(expanderNumber) == null)
            return 0x82;
        int table = ChildIndexTable(expanderNumber);
        if (deviceNumber < 1 || deviceNumber > 32 || IsEmpty(Row(table, deviceNumber - 1)))
            return 0x80;
        byte result = Configured(UPDATE_CHILD_DEVICE);
        if (result == 0)
        {
            var details = Row(table + 16, deviceNumber - 1);
            details[14] = parameters[0];
            details[15] = parameters[1];
            Array.Copy(parameters, 2, details, 19, 15);
            SetChildRows(expanderNumber, deviceNumber, Row(table, deviceNumber - 1), details);
        }

        return result;
    }

    /// <summary>
    /// The first child waiting in link position takes the address: its type, subtype, firmware and
    /// lot (index bytes 0..9) and unique ID (details bytes 1..12) go into the rows the PC wrote,
    /// and the child reads as linked (bit 2 of details byte 0 set).
    /// Results: 0x80 invalid expander, 0x81 invalid device, 0x83 another type is configured
    /// there, 0x84 no child answers.
    /// </summary>
    private byte Link(byte procedureID, byte expanderNumber, byte deviceNumber)
    {
        if (expanderNumber < 1 || expanderNumber > 16 || Expander(expanderNumber) == null)
            return 0x80;
        if (deviceNumber < 1 || deviceNumber > 32)
            return 0x81;
        var child = State.WaitingLink.FirstOrDefault();
        if (child == null)
            return 0x84;
        int table = ChildIndexTable(expanderNumber);
        var index = Row(table, deviceNumber - 1);
        var details = Row(table + 16, deviceNumber - 1);
        if (!IsEmpty(index) && (index[0] != child.Index[0] || index[1] != child.Index[1]))
            return 0x83;
        byte result = Configured(procedureID);
        if (result != 0)
            return result;

        if (IsEmpty(index))
        {
            index = (byte[])child.Index.Clone();
            details = (byte[])child.Details.Clone();
        }
        Array.Copy(child.Index, 0, index, 0, 10);
        Array.Copy(child.Details, 1, details, 1, 12);
        details[0] |= 0x04;
        SetChildRows(expanderNumber, deviceNumber, index, details);
        State.WaitingLink.RemoveAt(0);
        return 0;
    }

    /// <summary>
    /// Reading answers the slave's virtual address; updating copies the configuration tables to it.
    /// Result 1 (redundancy disabled) when there is no slave.
    /// </summary>
    private byte SlaveTranslator(byte procedureID)
    {
        var slave = State.RedundantSlave;
        if (slave == null)
            return 1;
        byte result = Configured(procedureID);
        if (result == 0 && procedureID == READ_SLAVE_TRANSLATOR)
            State.Procedure.Data = BitConverter.GetBytes(slave.VirtualAddress).Concat(new byte[6]).ToArray();
        if (result == 0 && procedureID == UPDATE_SLAVE_TRANSLATOR)
            slave.Tables = ConfigurationTables.ToDictionary(t => t, t => new Dictionary<int, byte[]>(Rows(State.Tables, t)));
        return result;
    }

    /// <summary>
    /// Sub-procedure 0 answers the audit of an expander (its link quality towards the others);
    /// sub-procedure 1 stores its routing table (details bytes 16..47, here and on the expander).
    /// </summary>
    private byte[] NetworkDiscoveryStep(byte[] data)
    {
        var expander = Expander(data[1]);
        if (data[0] == 0)
            return data.Take(2).Concat(expander?.State.LinkQuality ?? Empty(32, 0xFF)).ToArray();

        StoreRoutingTable(this, data[1] - 1, data);
        if (expander != null && expander != this)
            StoreRoutingTable(expander, 0, data);
        return data.Take(2).ToArray();
    }

    private static void StoreRoutingTable(NetworkDevice device, int row, byte[] data)
    {
        var details = device.Row(NETWORK_DETAILS_TABLE, row);
        Array.Copy(data, 2, details, 16, 32);
        Rows(device.State.Tables, NETWORK_DETAILS_TABLE)[row] = details;
    }

    /// <summary>
    /// One operation on the remote expander's tables; answer byte 0 is its code (9, remote timeout,
    /// when the expander does not answer), then for reads the request's arguments, the row length
    /// and the row.
    /// </summary>
    private byte[] RemoteOperation(byte[] frame)
    {
        var expander = _network.Find(State.Procedure.Data[0]);
        if (expander == null)
            return new byte[] { 9 };

        Answer answer;
        switch (frame[0])
        {
            case 1:
            case 2:
                expander.State.ConfigurationState = frame[0] == 1;
                return new byte[] { 0 };
            case 3:
                expander._remoteTable = frame[1];
                answer = expander.ExecuteTableCommand(Command.LoadTempTable, new[] { frame[1] });
                break;
            case 4:
                answer = expander.ExecuteTableCommand(Command.StoreTempTable, new[] { expander._remoteTable });
                break;
            case 5:
                answer = expander.ExecuteTableCommand(Command.LoadTempTable, new[] { expander._remoteTable });
                break;
            case 6:
                answer = expander.ExecuteTableCommand(Command.ClearTempTable, new[] { expander._remoteTable });
                break;
            case 7:
            case 8:
                var tempRow = new[] { expander._remoteTable }.Concat(frame.Skip(1).Take(2));
                answer = frame[0] == 7
                    ? expander.ExecuteTableCommand(Command.ReadTempTableRow, tempRow.ToArray())
                    : expander.ExecuteTableCommand(Command.WriteTempTableRow, tempRow.Concat(frame.Skip(3).Take(RowLength(expander._remoteTable))).ToArray());
                break;
            case 9:
                answer = expander.ExecuteTableCommand(Command.ReadTableRow, frame.Skip(1).Take(3).ToArray());
                break;
            case 10:
                answer = expander.ExecuteTableCommand(Command.WriteStoreTableRow, frame.Skip(1).Take(3 + RowLength(frame[1])).ToArray());
                break;
            default:
                return new byte[] { (byte)Code.InvalidCommand };
        }

        if (answer.Data.Length == 0)
            return new[] { (byte)answer.Code };
        int arguments = frame[0] == 7 ? 2 : 3;
        return new[] { (byte)answer.Code }.Concat(frame.Skip(1).Take(arguments)).Concat(new[] { (byte)answer.Data.Length }).Concat(answer.Data).ToArray();
    }

    /// <summary>
    /// The table that the remote operations on this expander work on (set by LoadTable).
    /// </summary>
    private byte _remoteTable;
}
