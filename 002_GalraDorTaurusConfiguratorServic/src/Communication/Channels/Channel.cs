/*
 * Wraps a device link adapter in a request/answer command set. Each command method builds its
 * payload with CommandDataHelper, sends it through the abstract TrySendAndReceive that a concrete
 * channel implements, and, where a reply carries data, decodes it with AnswerDataHelper. Most
 * methods go through SendAndReceive, which turns a NotAuthorized reply into AuthorizationException
 * and any other non-Success reply into InvalidAnswerException, so callers only ever see accepted
 * commands. Connection probes, procedure polling and TryReadLastModificationData call
 * TrySendAndReceive directly so that some failures become a false or null result instead. The
 * channel opens and closes the adapter and keeps the credentials of the last successful
 * OpenSession so ReopenLastSession can resend them.
 */
using GalraDor.TaurusConfigurator.Data.DataTypes;
using GalraDor.TaurusConfigurator.Data.DataTypes.Events;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes.NetworkDevices;
using GalraDor.TaurusConfigurator.Services.Communication.Adapters;
using GalraDor.TaurusConfigurator.Services.Communication.PCInterface;
using GalraDor.TaurusConfigurator.Services.Communication.PCInterface.Procedures;
using System;
using GetText;
using System.Text;
using System.Threading.Tasks;
using System.Diagnostics;
using GalraDor.TaurusConfigurator.Data.DataTypes.ChildDeviceDictionary;
using System.Threading;

namespace GalraDor.TaurusConfigurator.Services.Communication.Channels
{
    // ------------------------------------------------------------------------
    #region Channel

    public abstract class Channel : IDisposable
    {
        // --------------------------------------------------------------------
        #region Attributes

        protected readonly Adapter _adapter;

        /// <summary>
        /// Logger tagged "Channel" that every command method uses to trace the call and its
        /// arguments before sending. It is protected so subclasses can write to the same trace.
        /// </summary>
        protected DebugUtilities _dbgUtils;

        // Saved for 'ReopenLastSession' method
        private ushort _lastPasswordView;
        /// <summary>
        /// Both fields change only after an OpenSession command succeeds, so a failed attempt
        /// leaves the earlier pair in place.
        /// </summary>
        private ushort _lastPasswordEdit;

        #endregion
        // --------------------------------------------------------------------
        #region Properties

        public abstract ChannelType ChannelType { get; }

        /// <summary>
        /// The text comes from the GetText catalog on each read, so it follows the current
        /// translation. Subclasses may override it with their own wait message.
        /// </summary>
        public virtual String StartingMessage { get => GettextHelper.Catalog.GetString("Waiting..."); }

        // --------------------------------------------------------------------
        public bool IsOpen { get => _adapter.IsOpen; }

        /// <summary>
        /// Open, Close and IsOpen all delegate to the adapter, and the channel keeps no open flag
        /// of its own. Dispose therefore relies on the adapter's IsOpen to decide whether to close.
        /// </summary>
        public void Open() => _adapter.Open();

        public void Close() => _adapter.Close();
        #endregion
        // --------------------------------------------------------------------
        #region Methods

        public Channel(Adapter adapter)
        {
            // Debug.Assert only runs in builds with DEBUG defined. In other builds a null adapter
            // is stored, and the first use of IsOpen, Open or Close fails instead.
            Debug.Assert(adapter != null);

            _adapter = adapter;

            _dbgUtils = new DebugUtilities("Channel", null);
        }

        /// <summary>
        /// Subclasses supply the wire format: turning a command code and payload into one packet
        /// buffer, and splitting a received buffer back into an answer code and payload.
        /// </summary>
        protected abstract void SerializeRequest(CommandCode commandCode, byte[] data, out byte[] packetBuffer);
        protected abstract void UnserializeAnswer(byte[] packetBuffer, out AnswerCode answerCode, out byte[] data);
        /// <summary>
        /// This is the transport hook that every command ends in. Callers in this class inspect the
        /// returned code themselves, so a refused command reaches them as an AnswerCode value
        /// rather than an exception.
        /// </summary>
        public abstract AnswerCode TrySendAndReceive(CommandCode commandCode, byte[] commandData, out byte[] answerData, int timeout = int.MaxValue);

        /// <summary>
        /// Strict wrapper used by most commands. On Success, answerData holds the reply payload.
        /// NotAuthorized becomes AuthorizationException, and any other code becomes
        /// InvalidAnswerException carrying that code and the reply bytes, so a method that returns
        /// normally had its command accepted.
        /// </summary>
        public void SendAndReceive(CommandCode commandCode, byte[] commandData, out byte[] answerData, int timeout = int.MaxValue)
        {
            AnswerCode answerCode = TrySendAndReceive(commandCode, commandData, out answerData, timeout);

            if (answerCode == AnswerCode.NotAuthorized)
                throw new AuthorizationException();
            else if (answerCode != AnswerCode.Success)
                throw new InvalidAnswerException(answerCode, answerData);
        }

        #endregion
        // --------------------------------------------------------------------
        #region Command Methods

        public bool CheckConnection()
        {
            _dbgUtils.PrintInfo("CheckConnection..");

            // A fresh 16-byte random pattern on each call means a reply to an earlier probe is
            // unlikely to match. Random.Next(255) yields 0 to 254, so the byte value 255 never
            // appears in the pattern.
            Random _rdmForTest = new Random();

            byte[] _dataTest = new byte[16];
            for (int i = 0; i < _dataTest.Length; i++)
                _dataTest[i] = (byte)_rdmForTest.Next(255);

            // Unlike SendAndReceive, only NotAuthorized throws here. Every other failure,
            // including a null or wrong-length answer, makes the probe return false, so
            // WaitUntilConnection can retry.
            AnswerCode answerCode = TrySendAndReceive(CommandCode.TestConnection, _dataTest, out byte[] answerData, timeout: int.MaxValue);

            if (answerCode == AnswerCode.NotAuthorized)
            {
                _dbgUtils.PrintError("...AnswerCode.NotAuthorized");
                throw new AuthorizationException();
            }
            else if (answerCode != AnswerCode.Success)
            {
                _dbgUtils.PrintError("...answerCode != AnswerCode.Success");
                return false;
            }
            else if (answerData == null || answerData.Length != _dataTest.Length)
            {
                _dbgUtils.PrintError("...invalid answerdata (null or length)");
                return false;
            }

            // For some adapter in some cases the inverted string is given...
            for (int i = 0; i < _dataTest.Length; i++)
            {
                // Byte i of the request is compared with byte i counted from the end of the
                // answer, so only a byte-reversed echo passes. Sending {0x01, 0x02, 0x03} needs
                // the answer {0x03, 0x02, 0x01}; a plain echo of the same bytes fails unless the
                // pattern reads the same both ways.
                if (_dataTest[i] != answerData[answerData.Length - i - 1])
                {
                    _dbgUtils.PrintError("...invalid answerdata (value)");
                    return false;
                }
            }

            _dbgUtils.PrintInfo("...checkConnection OK");
            return true;
        }

        // --------------------------------------------------------------------
        public bool TestConnection(byte[] requestData)
        {
            // The caller supplies a pattern of 1 to 64 bytes. As with the other Debug.Assert
            // checks, these bounds are enforced only in DEBUG builds; otherwise the bytes go to
            // the device as given.
            Debug.Assert(requestData != null);
            Debug.Assert(requestData.Length > 0 && requestData.Length <= 64);

            // Same echo test as CheckConnection, but with the caller's bytes and without logging.
            // The answer must again be the request reversed, with the same length.
            AnswerCode answerCode = TrySendAndReceive(CommandCode.TestConnection, requestData, out byte[] answerData, timeout: int.MaxValue);

            if (answerCode == AnswerCode.NotAuthorized)
            {
                throw new AuthorizationException();
            }
            else if (answerCode != AnswerCode.Success)
            {
                return false;
            }
            else if (answerData == null || answerData.Length != requestData.Length)
            {
                return false;
            }

            // For some adapter in some cases the inverted string is given...
            for (int i = 0; i < requestData.Length; i++)
            {
                if (requestData[i] != answerData[answerData.Length - i - 1])
                {
                    return false;
                }
            }

            return true;
        }

        // --------------------------------------------------------------------
        public void SynchronizeRTC(bool localtime = true)
        {
            _dbgUtils.PrintInfo("SynchronizeRTC()");

            // The localtime flag is handed to CommandDataHelper, which builds the time payload.
            // The reply payload is discarded; only success matters.
            byte[] commandData = CommandDataHelper.CreateSynchronizeRTC(localtime);
            SendAndReceive(CommandCode.SynchronizeRTC, commandData, out _);
        }
        // --------------------------------------------------------------------
        public bool WaitUntilConnection(CancellationToken cancellationToken, int timeout = int.MaxValue)
        {
            _dbgUtils.PrintInfo("WaitUntilConnection()...");

            // The timeout argument goes through TimeoutHelper.GetTimeoutSecond, whose Elapsed flag
            // ends the loop. Cancellation and timeout are both checked only between probes, so one
            // slow probe can run past either.
            TimeoutHelper timeoutTimer = TimeoutHelper.GetTimeoutSecond(timeout);

            while (!cancellationToken.IsCancellationRequested && !timeoutTimer.Elapsed)
            {
                // CheckConnection returns false on a failed or mismatched reply, which leads to
                // another try after a 10 ms pause. A NotAuthorized reply, however, throws out of
                // this loop instead of being retried.
                if (CheckConnection())
                {
                    _dbgUtils.PrintInfo("...OK");
                    return true;
                }

                Task.Delay(10).Wait();
            }

            _dbgUtils.PrintError("...KO");
            return false;
        }

        // --------------------------------------------------------------------
        #endregion
        // --------------------------------------------------------------------
        #region Table Methods

        public byte[] ReadTableRow(TableID tableID, ushort rowIndex = 0)
        {
            _dbgUtils.PrintInfo("ReadTableRow() tableId="
                + tableID.ToString() + " rowIndex=" + rowIndex.ToString());

            // ReadTableRow and ReadTempTableRow build the same payload from table ID and row
            // index; only the command code tells the device which table copy to read. The row
            // bytes come back undecoded.
            byte[] commandData = CommandDataHelper.CreateReadTableRow(tableID, rowIndex);
            SendAndReceive(CommandCode.ReadTableRow, commandData, out byte[] answerData);

            DEBUG_TryTraceAnswerData(answerData);

            return answerData;
        }

        // --------------------------------------------------------------------
        public void LoadTempTable(TableID tableID)
        {
            _dbgUtils.PrintInfo("LoadTempTable() tableId="
                + tableID.ToString());

            // LoadTempTable, StoreTempTable and ClearTempTable all encode only the table ID with
            // the same builder and differ solely in the command code sent.
            byte[] commandData = CommandDataHelper.CreateClearTable(tableID);
            SendAndReceive(CommandCode.LoadTempTable, commandData, out _);
        }

        // --------------------------------------------------------------------
        public void StoreTempTable(TableID tableID)
        {
            _dbgUtils.PrintInfo("StoreTempTable() tableId="
                + tableID.ToString());

            byte[] commandData = CommandDataHelper.CreateClearTable(tableID);
            SendAndReceive(CommandCode.StoreTempTable, commandData, out _);
        }

        // --------------------------------------------------------------------
        public void ClearTempTable(TableID tableID)
        {
            _dbgUtils.PrintInfo("ClearTempTable() tableId="
                + tableID.ToString());

            byte[] commandData = CommandDataHelper.CreateClearTable(tableID);
            SendAndReceive(CommandCode.ClearTempTable, commandData, out _);
        }

        // --------------------------------------------------------------------
        public byte[] ReadTempTableRow(TableID tableID, ushort rowIndex)
        {
            _dbgUtils.PrintInfo("ReadTempTableRow() tableId="
                + tableID.ToString() + " rowIndex=" + rowIndex.ToString());

            byte[] commandData = CommandDataHelper.CreateReadTableRow(tableID, rowIndex);
            SendAndReceive(CommandCode.ReadTempTableRow, commandData, out byte[] answerData);

            DEBUG_TryTraceAnswerData(answerData);

            return answerData;
        }

        // --------------------------------------------------------------------
        public void WriteTempTableRow(TableID tableID, ushort rowIndex, byte[] rowData)
        {
            _dbgUtils.PrintInfo("WriteTempTableRow() tableId="
                + tableID.ToString() + " rowIndex=" + rowIndex.ToString());

            // WriteTempTableRow and WriteStoreTableRow share one payload builder for table ID, row
            // index and row bytes. The command code alone distinguishes the two operations.
            byte[] commandData = CommandDataHelper.CreateWriteTableRow(tableID, rowIndex, rowData);
            SendAndReceive(CommandCode.WriteTempTableRow, commandData, out _);
        }

        // --------------------------------------------------------------------
        public void WriteStoreTableRow(TableID tableID, ushort rowIndex, byte[] rowData)
        {
            _dbgUtils.PrintInfo("WriteStoreTableRow() tableId="
                + tableID.ToString() + " rowIndex=" + rowIndex.ToString());

            byte[] commandData = CommandDataHelper.CreateWriteTableRow(tableID, rowIndex, rowData);
            SendAndReceive(CommandCode.WriteStoreTableRow, commandData, out _);
        }

        // --------------------------------------------------------------------
        private void DEBUG_TryTraceAnswerData(byte[] answerData)
        {
        }

        // --------------------------------------------------------------------
        #endregion
        // --------------------------------------------------------------------
        #region VirtualTable Methods

        public byte[] ReadVirtualTableRow(
            VirtualTableID tableID, ushort rowIndex)
        {
            _dbgUtils.PrintInfo("ReadVirtualTableRow() tableId="
                + tableID.ToString() + " rowIndex=" + rowIndex.ToString());

            // Virtual tables use their own ID type and payload builder. The answer is still
            // returned raw, like a normal table row.
            byte[] commandData = CommandDataHelper.CreateReadVirtualTableRow(tableID, rowIndex);
            SendAndReceive(CommandCode.ReadVirtualTableRow, commandData, out byte[] answerData);

            DEBUG_TryTraceAnswerData(answerData);

            return answerData;
        }

        // --------------------------------------------------------------------
        #endregion
        // --------------------------------------------------------------------
        #region Events Methods

        public EventPointers ReadEventPointers()
        {
            _dbgUtils.PrintInfo("ReadEventPointers()");

            // The request carries an empty payload. The reply is decoded into an EventPointers
            // value by AnswerDataHelper.
            SendAndReceive(CommandCode.ReadEventPointers, new byte[0], out byte[] answerData);
            return AnswerDataHelper.GetEventPointersData(answerData);
        }

        // --------------------------------------------------------------------
        public Event ReadEvent(ushort eventIndex)
        {
            _dbgUtils.PrintInfo("ReadEvent()");

            // The event index is the only payload content. Decoding the returned bytes into an
            // Event is left to AnswerDataHelper.
            byte[] commandData = CommandDataHelper.CreateReadEvent(eventIndex);
            SendAndReceive(CommandCode.ReadEvent, commandData, out byte[] answerData);
            return AnswerDataHelper.GetEventData(answerData);
        }

        // --------------------------------------------------------------------
        public void PushEvent(Event newEvent)
        {
            _dbgUtils.PrintInfo("PushEvent()");

            // The event object is serialised by CommandDataHelper, and the device reply payload is
            // discarded.
            byte[] commandData = CommandDataHelper.CreatePushEvent(newEvent);
            SendAndReceive(CommandCode.PushEvent, commandData, out _);
        }

        // --------------------------------------------------------------------
        #endregion
        // --------------------------------------------------------------------
        #region Procedure Methods

        public void StartProcedure_Link(byte expanderAddress, byte deviceAddress, bool wakeUp)
        {
            _dbgUtils.PrintInfo("StartProcedure_Link() exp=" + expanderAddress.ToString()
                + " dev=" + deviceAddress.ToString() + " wakeup=" + wakeUp.ToString());

            // Every StartProcedure_ method sends the same StartProcedure command. The procedure
            // kind and its parameters are encoded by the matching CommandDataHelper builder, and
            // progress can then be read with GetProcedureState or WaitUntilProcedureStep.
            byte[] commandData = CommandDataHelper.CreateStartProcedure_Link(expanderAddress, deviceAddress, wakeUp);
            SendAndReceive(CommandCode.StartProcedure, commandData, out _);
        }

        /// <summary>
        /// Here wakeUp defaults to true, whereas StartProcedure_Link requires the caller to pass
        /// it.
        /// </summary>
        public void StartProcedure_RemoteLink(byte expanderAddress, byte deviceAddress, bool wakeUp = true)
        {
            _dbgUtils.PrintInfo("StartProcedure_RemoteLink() exp=" + expanderAddress.ToString()
                + " dev=" + deviceAddress.ToString() + " wakeup=" + wakeUp.ToString());

            byte[] commandData = CommandDataHelper.CreateStartProcedure_RemoteLink(expanderAddress, deviceAddress, wakeUp);
            SendAndReceive(CommandCode.StartProcedure, commandData, out _);
        }

        public void StartProcedure_NetworkDiscovery(byte channelIndex)
        {
            _dbgUtils.PrintInfo("StartProcedure_NetworkDiscovery() chIdx="
                + channelIndex.ToString());

            byte[] commandData = CommandDataHelper.CreateStartProcedure_NetworkDiscovery(channelIndex);
            SendAndReceive(CommandCode.StartProcedure, commandData, out _);
        }

        public void StartProcedure_RemoteOperation(byte expanderAddress)
        {
            _dbgUtils.PrintInfo("StartProcedure_RemoteOperation() exp="
                + expanderAddress.ToString());

            byte[] commandData = CommandDataHelper.CreateStartProcedure_RemoteOperation(expanderAddress);
            SendAndReceive(CommandCode.StartProcedure, commandData, out _);
        }

        /// <summary>
        /// All six arguments are passed unchanged to the payload builder. specificParameters is not
        /// checked in this method.
        /// </summary>
        public void StartProcedure_UpdateChildDevice(byte expanderAddress, byte deviceAddress,
            byte linkFaultTimeout, byte ledConfiguration, byte[] specificParameters, ushort virtualAddress)
        {
            _dbgUtils.PrintInfo("StartProcedure_UpdateChildDevice() exp=" + expanderAddress.ToString()
                + " dev=" + deviceAddress.ToString());

            byte[] commandData = CommandDataHelper.CreateStartProcedure_UpdateChildDevice(expanderAddress, deviceAddress, linkFaultTimeout, ledConfiguration, specificParameters, virtualAddress);
            SendAndReceive(CommandCode.StartProcedure, commandData, out _);
        }

        public void StartProcedure_UpdateSlaveTranslator(bool forceProgramming)
        {
            _dbgUtils.PrintInfo("StartProcedure_UpdateSlaveTranslator()");

            byte[] commandData = CommandDataHelper.CreateStartProcedure_UpdateSlaveTranslator(forceProgramming);
            SendAndReceive(CommandCode.StartProcedure, commandData, out _);
        }

        public void StartProcedure_ReadSlaveTranslator()
        {
            _dbgUtils.PrintInfo("StartProcedure_ReadSlaveTranslator()");

            byte[] commandData = CommandDataHelper.CreateStartProcedure_ReadSlaveTranslator();
            SendAndReceive(CommandCode.StartProcedure, commandData, out _);
        }

        /// <summary>
        /// A single poll: one GetProcedureState request, with failures thrown as in SendAndReceive.
        /// WaitUntilProcedureStep repeats this kind of request until the procedure leaves the
        /// Running state.
        /// </summary>
        public ProcedureStateData GetProcedureState()
        {
            _dbgUtils.PrintInfo("GetProcedureState()");

            SendAndReceive(CommandCode.GetProcedureState, new byte[0], out byte[] answerData);
            ProcedureStateData procedureStateData = AnswerDataHelper.GetProcedureStateData(answerData);
            return procedureStateData;
        }

        /// <summary>
        /// Polls the procedure state about every 25 ms and returns the first state that is not
        /// Running. Each poll checks that the device reports procedureID as the last procedure,
        /// also accepting ProcedureID.Reset when isResetAllowed is set, and throws
        /// ArgumentException otherwise. The callback sees every polled state, including the final
        /// one.
        /// </summary>
        public ProcedureStateData WaitUntilProcedureStep(ProcedureID procedureID,
            CancellationToken cancellationToken, bool isResetAllowed = false, Action<ProcedureStateData> internalStateChangedCallback = null)
        {
            _dbgUtils.PrintInfo("WaitUntilProcedureStep() procId=" + procedureID.ToString()
                + "...");

            AnswerCode answerCode;
            byte[] answerData;
            ProcedureStateData procedureStateData;
            do
            {
                // Cancellation does not leave the loop. While the token stays cancelled, each pass
                // sends AbortProcedure and then keeps polling until the device reports a state
                // other than Running, so a cancelled wait still returns the device's final state.
                if (cancellationToken.IsCancellationRequested)
                {
                    // Errors are mapped by hand with the same rules as SendAndReceive, adding a
                    // log line before each throw.
                    answerCode = TrySendAndReceive(CommandCode.AbortProcedure, new byte[0], out answerData);

                    if (answerCode == AnswerCode.NotAuthorized)
                    {
                        _dbgUtils.PrintError("..AnswerCode.NotAuthorized");
                        throw new AuthorizationException();
                    }
                    else if (answerCode != AnswerCode.Success)
                    {
                        _dbgUtils.PrintError("..answerCode != AnswerCode.Success");
                        throw new InvalidAnswerException(answerCode, answerData);
                    }

                    // The state read in the same pass follows 25 ms after the abort.
                    Task.Delay(25).Wait();
                }

                answerCode = TrySendAndReceive(CommandCode.GetProcedureState, new byte[0], out answerData);

                if (answerCode == AnswerCode.NotAuthorized)
                {
                    _dbgUtils.PrintError("..AnswerCode.NotAuthorized (2)");
                    throw new AuthorizationException();
                }
                else if (answerCode != AnswerCode.Success)
                {
                    _dbgUtils.PrintError("..answerCode != AnswerCode.Success (2)");
                    throw new InvalidAnswerException(answerCode, answerData);
                }
                else
                {
                    procedureStateData = AnswerDataHelper.GetProcedureStateData(answerData);

                    if (isResetAllowed)
                    {
                        // Example: when waiting for a link procedure while the device reports
                        // Reset, the check passes only if isResetAllowed is true. Any other
                        // procedure ID throws in both modes.
                        if ((procedureStateData.LastID != procedureID) && (procedureStateData.LastID != ProcedureID.Reset))
                        {
                            _dbgUtils.PrintError($"...Other procedure is running: {procedureStateData.LastID}");
                            throw new ArgumentException(GettextHelper.Catalog.GetString("Other procedure is running: {0}", procedureStateData.LastID));
                        }
                    }
                    else
                    {
                        if (procedureStateData.LastID != procedureID)
                        {
                            _dbgUtils.PrintError($"...Other procedure is running: {procedureStateData.LastID} (2)");
                            throw new ArgumentException(GettextHelper.Catalog.GetString("Other procedure is running: {0}", procedureStateData.LastID));
                        }
                    }

                    // The callback runs on the polling thread before the delay, once per
                    // successful poll, even when the state is unchanged since the previous poll.
                    internalStateChangedCallback?.Invoke(procedureStateData);
                }

                Task.Delay(25).Wait();
            }
            // The only exits are a non-Running state or an exception; neither elapsed time nor
            // cancellation ends the loop by itself.
            while
            (
                procedureStateData.State == ProcedureState.Running
            );

            _dbgUtils.PrintInfo("...stateData=" + procedureStateData.State.ToString()
                + " result=" + procedureStateData.RawResult.ToString()
                + " internalState=(" + procedureStateData.RawInternalState.ToString()
                + ") " + procedureStateData.InternalMessage);

            return procedureStateData;
        }

        /// <summary>
        /// Sends AbortProcedure once with an empty payload. Unlike the abort inside
        /// WaitUntilProcedureStep, it neither waits nor polls afterwards.
        /// </summary>
        public void AbortProcedure()
        {
            _dbgUtils.PrintInfo("AbortProcedure()");

            SendAndReceive(CommandCode.AbortProcedure, new byte[0], out _);
        }

        /// <summary>
        /// NextProcedureStep and EndProcedureStep carry no payload. They only signal the running
        /// procedure and return nothing from its reply.
        /// </summary>
        public void NextProcedureStep()
        {
            _dbgUtils.PrintInfo("NextProcedureStep()");

            SendAndReceive(CommandCode.NextProcedureStep, new byte[0], out _);
        }

        public void EndProcedureStep()
        {
            _dbgUtils.PrintInfo("EndProcedureStep()");

            SendAndReceive(CommandCode.EndProcedureStep, new byte[0], out _);
        }

        /// <summary>
        /// The reply bytes are returned undecoded, leaving their interpretation to the caller.
        /// </summary>
        public byte[] ReadProcedureData()
        {
            _dbgUtils.PrintInfo("ReadProcedureData()");

            SendAndReceive(CommandCode.ReadProcedureData, new byte[0], out byte[] answerData);
            return answerData;
        }

        // --------------------------------------------------------------------
        public void WriteProcedureData_Link_WriteDeviceRegister(
            byte address, ChildDeviceDictionaryRegister register, byte value)
        {
            _dbgUtils.PrintInfo("WriteProcedureData_Link_WriteDeviceRegister()");

            // Every WriteProcedureData_ method sends the same WriteProcedureData command; the
            // builder named after the procedure and operation decides the payload. Any reply
            // payload is discarded, so ReadProcedureData is the method that hands back procedure
            // reply bytes.
            byte[] commandData = CommandDataHelper.CreateWriteProcedureData_Link_WriteDeviceRegister(address, register, value);
            SendAndReceive(CommandCode.WriteProcedureData, commandData, out _);
        }

        public void WriteProcedureData_Link_ReadDeviceRegister(
            byte address, ChildDeviceDictionaryRegister register)
        {
            _dbgUtils.PrintInfo("WriteProcedureData_Link_ReadDeviceRegister()");

            byte[] commandData = CommandDataHelper.CreateWriteProcedureData_Link_ReadDeviceRegister(address, register);
            SendAndReceive(CommandCode.WriteProcedureData, commandData, out _);
        }

        // --------------------------------------------------------------------
        public void WriteProcedureData_NetworkDiscovery_ReadAuditData(
            byte address)
        {
            _dbgUtils.PrintInfo("WriteProcedureData_NetworkDiscovery_ReadAuditData()");

            byte[] commandData = CommandDataHelper.CreateWriteProcedureData_NetworkDiscovery_ReadAuditData(address);
            SendAndReceive(CommandCode.WriteProcedureData, commandData, out _);
        }

        // --------------------------------------------------------------------
        public void WriteProcedureData_NetworkDiscovery_WriteRoutingTable(
            byte address, byte[] routingTable)
        {
            _dbgUtils.PrintInfo("WriteProcedureData_NetworkDiscovery_WriteRoutingTable()");

            // The routing table bytes are passed to the builder as given, with no length check in
            // this method.
            byte[] commandData = CommandDataHelper.CreateWriteProcedureData_NetworkDiscovery_WriteRoutingTable(address, routingTable);
            SendAndReceive(CommandCode.WriteProcedureData, commandData, out _);
        }

        // --------------------------------------------------------------------
        public void WriteProcedureData_RemoteOperation_BeginProgramming()
        {
            // The RemoteOperation group logs with an abbreviated "..._" prefix, so traces show
            // only the operation suffix.
            _dbgUtils.PrintInfo("..._BeginProgramming()");

            byte[] commandData = CommandDataHelper.CreateWriteProcedureData_RemoteOperation_BeginProgramming();
            SendAndReceive(CommandCode.WriteProcedureData, commandData, out _);
        }

        public void WriteProcedureData_RemoteOperation_EndProgramming()
        {
            _dbgUtils.PrintInfo("..._EndProgramming()");

            byte[] commandData = CommandDataHelper.CreateWriteProcedureData_RemoteOperation_EndProgramming();
            SendAndReceive(CommandCode.WriteProcedureData, commandData, out _);
        }

        public void WriteProcedureData_RemoteOperation_LoadTable(TableID tableID)
        {
            _dbgUtils.PrintInfo("..._LoadTable() tableId="
                + tableID.ToString());

            // LoadTable takes a table ID, while StoreTable, UndoTable and ClearTempTable send
            // builder payloads that need no caller arguments.
            byte[] commandData = CommandDataHelper.CreateWriteProcedureData_RemoteOperation_LoadTable(tableID);
            SendAndReceive(CommandCode.WriteProcedureData, commandData, out _);
        }

        public void WriteProcedureData_RemoteOperation_StoreTable()
        {
            _dbgUtils.PrintInfo("..._StoreTable()");

            byte[] commandData = CommandDataHelper.CreateWriteProcedureData_RemoteOperation_StoreTable();
            SendAndReceive(CommandCode.WriteProcedureData, commandData, out _);
        }

        public void WriteProcedureData_RemoteOperation_UndoTable()
        {
            _dbgUtils.PrintInfo("..._UndoTable()");

            byte[] commandData = CommandDataHelper.CreateWriteProcedureData_RemoteOperation_UndoTable();
            SendAndReceive(CommandCode.WriteProcedureData, commandData, out _);
        }

        public void WriteProcedureData_RemoteOperation_ClearTempTable()
        {
            _dbgUtils.PrintInfo("..._ClearTempTable()");

            byte[] commandData = CommandDataHelper.CreateWriteProcedureData_RemoteOperation_ClearTempTable();
            SendAndReceive(CommandCode.WriteProcedureData, commandData, out _);
        }

        public void WriteProcedureData_RemoteOperation_ReadTempTableRow(ushort rowIndex)
        {
            _dbgUtils.PrintInfo("..._ReadTempTableRow() rowIndex="
                + rowIndex.ToString());

            byte[] commandData = CommandDataHelper.CreateWriteProcedureData_RemoteOperation_ReadTempTableRow(rowIndex);
            SendAndReceive(CommandCode.WriteProcedureData, commandData, out _);
        }

        public void WriteProcedureData_RemoteOperation_WriteTempTableRow(ushort rowIndex, byte[] data)
        {
            _dbgUtils.PrintInfo("..._WriteTempTableRow() rowIndex="
                + rowIndex.ToString());

            byte[] commandData = CommandDataHelper.CreateWriteProcedureData_RemoteOperation_WriteTempTableRow(rowIndex, data);
            SendAndReceive(CommandCode.WriteProcedureData, commandData, out _);
        }

        public void WriteProcedureData_RemoteOperation_ReadTableRow(TableID tableID, ushort rowIndex)
        {
            _dbgUtils.PrintInfo("..._ReadTableRow() table="
                + tableID.ToString() + " rowIndex=" + rowIndex.ToString());

            byte[] commandData = CommandDataHelper.CreateWriteProcedureData_RemoteOperation_ReadTableRow(tableID, rowIndex);
            SendAndReceive(CommandCode.WriteProcedureData, commandData, out _);
        }

        public void WriteProcedureData_RemoteOperation_WriteStoreTableRow(TableID tableID, ushort rowIndex, byte[] data)
        {
            _dbgUtils.PrintInfo("..._WriteStoreTableRow() table="
                + tableID.ToString() + " rowIndex=" + rowIndex.ToString());

            byte[] commandData = CommandDataHelper.CreateWriteProcedureData_RemoteOperation_WriteStoreTableRow(tableID, rowIndex, data);
            SendAndReceive(CommandCode.WriteProcedureData, commandData, out _);
        }
        // --------------------------------------------------------------------
        #endregion
        // --------------------------------------------------------------------
        #region Reset Methods

        public void Reset()
        {
            _dbgUtils.PrintInfo("Reset()");

            // Reset is sent with an empty payload through SendAndReceive, so a non-Success answer
            // throws like any other strict command.
            SendAndReceive(CommandCode.Reset, new byte[0], out _);
        }

        #endregion
        // --------------------------------------------------------------------
        #region Device Commands

        public IdentificationData ReadIdentificationData()
        {
            _dbgUtils.PrintInfo("ReadIdentificationData()");

            SendAndReceive(CommandCode.ReadIdentificationData, new byte[0], out byte[] answerData);
            return AnswerDataHelper.GetIdentificationData(answerData);
        }

        /// <summary>
        /// Both identification reads decode their answer with the same parser; only the command
        /// code differs between the main and the redundancy variant.
        /// </summary>
        public IdentificationData ReadIdentificationData_Redundancy()
        {
            _dbgUtils.PrintInfo("ReadIdentificationData_Redundancy()");

            SendAndReceive(CommandCode.ReadIdentificationData_Redundancy, new byte[0], out byte[] answerData);
            return AnswerDataHelper.GetIdentificationData(answerData);
        }

        /// <summary>
        /// EnterConfigurationState and EnterOperatingState send no payload and discard the reply.
        /// </summary>
        public void EnterConfigurationState()
        {
            _dbgUtils.PrintInfo("EnterConfigurationState()");

            SendAndReceive(CommandCode.EnterConfigurationState, new byte[0], out _);
        }

        public void EnterOperatingState()
        {
            _dbgUtils.PrintInfo("EnterOperatingState()");

            SendAndReceive(CommandCode.EnterOperatingState, new byte[0], out _);
        }

        public void EnterTestingState(NetworkDeviceTestID testID, byte[] testParameters)
        {
            _dbgUtils.PrintInfo("EnterTestingState() testId"
                + testID.ToString());

            // The test ID and parameters are packed together by CommandDataHelper; testParameters
            // is forwarded without a check here.
            byte[] commandData = CommandDataHelper.CreateEnterTestingState(testID, testParameters);
            SendAndReceive(CommandCode.EnterTestingState, commandData, out _);
        }

        public void OpenSession(ushort passwordView, ushort passwordEdit)
        {
            _dbgUtils.PrintInfo("OpenSession()");

            byte[] commandData = CommandDataHelper.CreateOpenSession(passwordView, passwordEdit);

            // The passwords are saved only after the command returns normally. A refused or failed
            // OpenSession therefore keeps the previously saved pair for ReopenLastSession.
            SendAndReceive(CommandCode.OpenSession, commandData, out _);

            _lastPasswordView = passwordView;
            _lastPasswordEdit = passwordEdit;
        }

        public void ReopenLastSession()
        {
            _dbgUtils.PrintInfo("ReopenLastSession()");

            // Reuses the pair from the last successful OpenSession without asking the caller
            // again. CloseSession does not clear the saved pair, so a reopen after closing sends
            // the same values.
            byte[] commandData = CommandDataHelper.CreateOpenSession(_lastPasswordView, _lastPasswordEdit);

            SendAndReceive(CommandCode.OpenSession, commandData, out _);
        }

        public void CloseSession()
        {
            _dbgUtils.PrintInfo("CloseSession()");

            SendAndReceive(CommandCode.CloseSession, new byte[0], out _);
        }

        public void FlashUpdateTerminated()
        {
            _dbgUtils.PrintInfo("FlashUpdateTerminated()");

            SendAndReceive(CommandCode.FlashUpdateTerminated, new byte[0], out _);
        }

        public void SendToOneChild(ChildRadioMessage messageToSend)
        {
            // DeviceAddress must not be null. The log line tolerates null through ?., but the
            // builder call below reads ExpanderNumber and DeviceNumber from it directly. The
            // message Type is narrowed to one byte for the payload.
            _dbgUtils.PrintInfo("SendToOneChild to " + messageToSend.DeviceAddress?.ToString()
                + " cmd=" + messageToSend.cmdOrAddress.ToString() + " param=" + messageToSend.paramOrValue.ToString());

            byte[] commandData = CommandDataHelper.CreateSendoToOneChild(
                messageToSend.DeviceAddress.ExpanderNumber, messageToSend.DeviceAddress.DeviceNumber, (byte)messageToSend.Type,
                messageToSend.cmdOrAddress, messageToSend.paramOrValue);
            SendAndReceive(CommandCode.SendToOneChild, commandData, out _);
        }

        public void EnterMaintenanceMode_Evmeria()
        {
            _dbgUtils.PrintInfo("EnterMaintenanceMode_Evmeria()");

            SendAndReceive(CommandCode.EnterMaintenanceMode, new byte[0], out _);
        }

        public SystemValidationResult_Evmeria LeaveMaintenanceMode_Evmeria()
        {
            _dbgUtils.PrintInfo("LeaveMaintenanceMode_Evmeria()");

            // Entering maintenance returns nothing. Leaving it decodes the reply into a validation
            // result through AnswerDataHelper.
            SendAndReceive(CommandCode.LeaveMaintenanceMode, new byte[0], out byte[] answerData);
            return AnswerDataHelper.GetLeaveMaintenanceModeResult_Evmeria(answerData);
        }

        public LastModificationData TryReadLastModificationData()
        {
            _dbgUtils.PrintInfo("ReadLastModificationData()");

            // A soft read: NotAuthorized still throws, but any other non-Success answer returns
            // null instead of an exception, so callers must handle a null result.
            AnswerCode answerCode = TrySendAndReceive(CommandCode.ReadLastModificationData, new byte[0], out byte[] answerData);

            if (answerCode == AnswerCode.NotAuthorized)
                throw new AuthorizationException();
            else if (answerCode == AnswerCode.Success)
                return AnswerDataHelper.GetLastModificationData(answerData);
            else
                return null;
        }

        #endregion
        // --------------------------------------------------------------------
        #region Analysis Commands

        public void EnterAnalysisMode(AnalysisMode analysisMode, byte parameter)
        {
            _dbgUtils.PrintInfo("EnterAnalysisMode()");

            // The mode and its single parameter byte are packed by the builder; ExitAnalysisMode
            // sends only the mode.
            byte[] commandData = CommandDataHelper.CreateEnterAnalysisMode(analysisMode, parameter);
            SendAndReceive(CommandCode.EnterAnalysisMode, commandData, out _);
        }

        public void ExitAnalysisMode(AnalysisMode analysisMode)
        {
            _dbgUtils.PrintInfo("ExitAnalysisMode()");

            byte[] commandData = CommandDataHelper.CreateExitAnalysisMode(analysisMode);
            SendAndReceive(CommandCode.ExitAnalysisMode, commandData, out _);
        }

        #endregion
        // --------------------------------------------------------------------
        #region IDisposable Support

        private bool disposedValue = false;

        /// <summary>
        /// disposedValue makes repeat calls do nothing. Only the disposing path closes the adapter,
        /// and only when the adapter reports itself open.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    if (IsOpen)
                    {
                        Close();
                    }
                }

                disposedValue = true;
            }
        }

        public void Dispose()
        {
            // Runs the disposing path; a second call finds disposedValue set and does nothing.
            Dispose(true);
        }

        #endregion
        // --------------------------------------------------------------------
    }

    #endregion
    // ------------------------------------------------------------------------
}
