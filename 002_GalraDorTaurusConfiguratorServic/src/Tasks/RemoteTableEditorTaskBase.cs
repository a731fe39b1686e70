using System;
using System.Diagnostics;
using System.Threading;

using GalraDor.TaurusConfigurator.Data;
using GalraDor.TaurusConfigurator.Data.Models;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes;
using GalraDor.TaurusConfigurator.Data.ViewModels;
using GalraDor.TaurusConfigurator.Services.Communication.Channels;
using GalraDor.TaurusConfigurator.Services.Communication.PCInterface.Procedures;
using GalraDor.TaurusConfigurator.Services.Communication.PCInterface.Procedures.RemoteOperation;

namespace GalraDor.TaurusConfigurator.Services.Tasks
{
    /// <summary>
    /// Adds the remote programming commands on top of TableEditorTaskBase. Each command writes its
    /// procedure data and then waits for an Ack, throwing
    /// ProcedureException_RemoteOperation_Command otherwise.
    /// </summary>
    public abstract class RemoteTableEditorTaskBase : TableEditorTaskBase
    {
        protected RemoteTableEditorTaskBase(Channel communicationChannel, IApplicationParameters applicationParams,
            ConnectionMode connectionMode, SystemViewModel currentSystem, NetworkDeviceViewModel currentDevice = null) :
            base(communicationChannel, applicationParams, connectionMode, currentSystem, currentDevice)
        {
            Debug.Assert(currentSystem != null); // Remote connection must target either a network device or directly a system...
            _dbgUtils = new DebugUtilities(nameof(RemoteTableEditorTaskBase));
        }


        #region Private methods

        // Perform command with checks for ACK and wait until procedure inactive...
        private void _WaitUntilAckOrError(ProcedureCommand_RemoteOperation command) => _WaitUntilAnswerOrError(command);

        // Perform command with checks for various answers and throttle procedure status
        // until inactive for checking errors...
        private byte[] _WaitUntilAnswerOrError(ProcedureCommand_RemoteOperation command)
        {
            var dbgTimer = new Stopwatch();
            StartAndTimestamp(nameof(_WaitUntilAnswerOrError), dbgTimer);

            CommunicationChannel.NextProcedureStep();
            var stateData = CommunicationChannel.WaitUntilProcedureStep(ProcedureID.RemoteOperation, CancellationToken);
            // If the procedure has already gone inactive, only a raw result of 1 lets the answer
            // be read; any other value counts as an invalid procedure state.
            if (stateData.State == ProcedureState.Inactive)
            {
                if (stateData.RawResult != 1)
                {
                    throw new ProcedureException_RemoteOperation_Command(command, ProcedureAnswer_RemoteOperation.InvalidProcedureState);
                }
            }

            var answer = CommunicationChannel.ReadProcedureData();
            // The first answer byte is the answer code; every command except Ack ends in an
            // exception, so callers only ever get Ack answers.
            var parsedAnswer = (ProcedureAnswer_RemoteOperation)answer[0];
            if (parsedAnswer != ProcedureAnswer_RemoteOperation.Ack)
            {
                throw new ProcedureException_RemoteOperation_Command(command, parsedAnswer);
            }
            StopAndTimestamp(nameof(_WaitUntilAnswerOrError), dbgTimer);
            return answer;
        }

        #endregion

        #region (Private) procedure commands

        /// <summary>
        /// Remote: Begin programming.
        /// </summary>
        protected void BeginProgramming()
        {
            _dbgUtils.PrintInfo("> Remote: BeginProgramming()");

            CommunicationChannel.WriteProcedureData_RemoteOperation_BeginProgramming();
            _WaitUntilAckOrError(ProcedureCommand_RemoteOperation.BeginProgramming);
        }

        /// <summary>
        /// Remote: End programming.
        /// </summary>
        protected void EndProgramming()
        {
            _dbgUtils.PrintInfo("> Remote: EndProgramming()");

            CommunicationChannel.WriteProcedureData_RemoteOperation_EndProgramming();
            _WaitUntilAckOrError(ProcedureCommand_RemoteOperation.EndProgramming);
        }

        /// <summary>
        /// Remote: Load <paramref name="tableID"/> to temporary memory.
        /// </summary>
        protected void LoadTable(TableID tableID)
        {
            _dbgUtils.PrintInfo($"> Remote: LoadTable(): tableID={(int)tableID} ({tableID})");

            CommunicationChannel.WriteProcedureData_RemoteOperation_LoadTable(tableID);
            _WaitUntilAckOrError(ProcedureCommand_RemoteOperation.LoadTable);
        }

        /// <summary>
        /// Remote: Store temporary memory contents to non-volatile memory.
        /// </summary>
        protected void StoreTable()
        {
            _dbgUtils.PrintInfo("> Remote: StoreTable()");

            CommunicationChannel.WriteProcedureData_RemoteOperation_StoreTable();
            _WaitUntilAckOrError(ProcedureCommand_RemoteOperation.StoreTable);
        }

        /// <summary>
        /// Remote: Undo last operation(s) and update temporary memory contents from non-volatile memory.
        /// </summary>
        protected void UndoTable()
        {
            _dbgUtils.PrintInfo("> Remote: UndoTable()");

            CommunicationChannel.WriteProcedureData_RemoteOperation_UndoTable();
            _WaitUntilAckOrError(ProcedureCommand_RemoteOperation.UndoTable);
        }

        /// <summary>
        /// Remote: Set all temporary memory contents bits to 1.
        /// </summary>
        protected void ClearTempTable()
        {
            _dbgUtils.PrintInfo("> Remote: ClearTempTable()");

            CommunicationChannel.WriteProcedureData_RemoteOperation_ClearTempTable();
            _WaitUntilAckOrError(ProcedureCommand_RemoteOperation.ClearTempTable);
        }

        /// <summary>
        /// Remote: Read temporary memory table row at <paramref name="rowIndex"/>.
        /// </summary>
        protected byte[] ReadTempTableRow(ushort rowIndex)
        {
            _dbgUtils.PrintInfo($"> Remote: ReadTempTableRow(): rowIndex={rowIndex}");

            CommunicationChannel.WriteProcedureData_RemoteOperation_ReadTempTableRow(rowIndex);
            var answer = _WaitUntilAnswerOrError(ProcedureCommand_RemoteOperation.ReadTempTableRow);
            // The row length is at byte 3 and the row data starts at byte 4. For example,
            // answer[3]=10 returns answer[4..13].
            int length = answer[3];
            var result = new byte[length];
            Array.Copy(answer, 4, result, 0, length);
            return result;
        }

        /// <summary>
        /// Remote: Read non-volatile memory <paramref name="tableID"/> row at <paramref name="rowIndex"/>.
        /// </summary>
        protected byte[] ReadTableRow(TableID tableID, ushort rowIndex)
        {
            _dbgUtils.PrintInfo($"> Remote: ReadTableRow(): tableID={(int)tableID} ({tableID}), rowIndex={rowIndex}");

            CommunicationChannel.WriteProcedureData_RemoteOperation_ReadTableRow(tableID, rowIndex);
            var answer = _WaitUntilAnswerOrError(ProcedureCommand_RemoteOperation.ReadTableRow);
            // This answer has one more header byte than ReadTempTableRow, so the length is at byte
            // 4 and the data starts at byte 5.
            int length = answer[4];
            var result = new byte[length];
            Array.Copy(answer, 5, result, 0, length);
            return result;
        }

        /// <summary>
        /// Remote: Write temporary memory table row at <paramref name="rowIndex"/> with row <paramref name="data"/>
        /// (including leading row length byte).
        /// </summary>
        protected void WriteTempTableRow(ushort rowIndex, byte[] data)
        {
            // data.Length is read before the assert, so a null row fails here instead of at the
            // assert.
            _dbgUtils.PrintInfo($"> Remote: WriteTempTableRow(): rowIndex={rowIndex}, data=[{data.Length}]");
            Debug.Assert(data != null);

            CommunicationChannel.WriteProcedureData_RemoteOperation_WriteTempTableRow(rowIndex, data);
            _WaitUntilAckOrError(ProcedureCommand_RemoteOperation.WriteTempTableRow);
        }

        /// <summary>
        /// Remote: Write non-volatile memory table <paramref name="tableID"/> at <paramref name="rowIndex"/>
        /// with row <paramref name="data"/> (including leading row length byte).
        /// </summary>
        protected void WriteStoreTableRow(TableID tableID, ushort rowIndex, byte[] data)
        {
            // data.Length is read before the assert, so a null row fails here instead of at the
            // assert.
            _dbgUtils.PrintInfo($"> Remote: WriteStoreTableRow(): tableID={(int)tableID} ({tableID}), rowIndex={rowIndex}, data[{data.Length}]");
            Debug.Assert(data != null);

            CommunicationChannel.WriteProcedureData_RemoteOperation_WriteStoreTableRow(tableID, rowIndex, data);
            _WaitUntilAckOrError(ProcedureCommand_RemoteOperation.WriteStoreTableRow);
        }

        #endregion

        /// <summary>
        /// Body of remote operation.
        /// </summary>
        protected void ExecuteRemoteOperation(byte networkDeviceNumber, Action remoteOperationAction)
        {
            var dbgTimer = new Stopwatch();
            StartAndTimestamp(nameof(ExecuteRemoteOperation), dbgTimer);

            // Only command exceptions are held back. Any other exception leaves after
            // EndProcedureStep has been called.
            ProcedureException_RemoteOperation_Command commandException = null;

            // Abort other procedures, send network number and start procedure...
            AbortOtherProcedures();
            // The network device number chooses which remote panel receives every command in the
            // action.
            CommunicationChannel.StartProcedure_RemoteOperation(networkDeviceNumber);

            // ... perform action within try, to be able to always clean-up before exiting...
            try
            {
                remoteOperationAction();
            }
            catch (ProcedureException_RemoteOperation_Command ex)
            {
                commandException = ex;
            }
            finally
            {
                // ... disconnect from remote device and cleanup procedure state...
                CommunicationChannel.EndProcedureStep();
            }

            // ... finally, rethrow command exception if any...
            if (commandException != null)
            {
                // Rethrowing the caught object resets its stack trace to this line.
                throw commandException;
            }
            // Not reached when a command exception is rethrown, so that timer is never stopped.
            StopAndTimestamp(nameof(ExecuteRemoteOperation), dbgTimer);
        }

        /// <summary>
        /// Body of remote programming.
        /// </summary>
        protected void ExecuteRemoteProgramming(byte networkDeviceNumber, Action programmingAction)
        {
            var dbgTimer = new Stopwatch();
            StartAndTimestamp(nameof(ExecuteRemoteProgramming), dbgTimer);
            ExecuteRemoteOperation(networkDeviceNumber, () =>
            {
                // Begin remote programming (programming ON), perform action and end remote programming (programming OFF)...
                BeginProgramming();
                // If the action throws, EndProgramming is skipped. ExecuteRemoteOperation still
                // ends the procedure step, but programming mode is never turned off explicitly.
                programmingAction();
                EndProgramming();
            });
            StopAndTimestamp(nameof(ExecuteRemoteProgramming), dbgTimer);
        }

        /// <summary>
        /// Remote: Rewrite remote table row from local table row.
        /// </summary>
        protected void RewriteRemoteSystemTable(SystemViewModel system)
        {
            var dbgTimer = new Stopwatch();
            StartAndTimestamp(nameof(RewriteRemoteSystemTable), dbgTimer);

            Debug.Assert(system != null);
            var dataModel = system.Model;

            var tableData = dataModel.GetData();
            // The system table has a single row, at index 0, written straight to non-volatile
            // memory.
            WriteStoreTableRow(TableID.SystemID, 0, tableData);
            StopAndTimestamp(nameof(RewriteRemoteSystemTable), dbgTimer);
        }

        /// <summary>
        /// Remote: Rewrite remote network device tables from local network device row.
        /// <para>Full table is rewritten only if master, otherwise only local network device data is rewritten.</para>
        /// </summary>
        protected void RewriteRemoteNetworkDeviceTables(NetworkDeviceViewModel networkDevice)
        {
            var dbgTimer = new Stopwatch();
            StartAndTimestamp(nameof(RewriteRemoteNetworkDeviceTables), dbgTimer);

            Debug.Assert(networkDevice != null);

            ushort rowIndex;
            byte[] data;

            // Expander number 1 is treated as the master: it rewrites the whole table for the
            // system, while any other device writes only its own rows.
            if (networkDevice.ExpanderNumber == 1)
            {
                var dataModels = new System.Collections.Generic.List<NetworkDeviceModel>();
                var assignedDevices = _dataContext.GetNetworkDevices(networkDevice.System);
                foreach (var networkDev in assignedDevices)
                {
                    // Devices still waiting for association are left out, so after the clear their
                    // rows stay all 1s.
                    if (!DeviceConsistencyHelper.IsToBeAssociated(networkDev.Consistency))
                    {
                        dataModels.Add(networkDev.Model);
                    }
                }

                // Write tables using temp memory (more optimal)...
                LoadTable(TableID.NetworkIndexTableID);
                // The table is set to all 1s first, so rows with no local device are blank once
                // the table is stored.
                ClearTempTable();

                foreach (var dataModel in dataModels)
                {
                    rowIndex = dataModel.GetRowIndex_IndexTable(local: false);
                    data = dataModel.GetIndexData();
                    WriteTempTableRow(rowIndex, data);
                }

                // Nothing from temporary memory reaches non-volatile memory until StoreTable, and
                // each table is loaded, cleared, written and stored in that order before the next
                // one starts.
                StoreTable();

                LoadTable(TableID.NetworkDetailsTableID);
                ClearTempTable();

                foreach (var dataModel in dataModels)
                {
                    rowIndex = dataModel.GetRowIndex_DetailsTable(local: false);
                    data = dataModel.GetDetailsData();
                    WriteTempTableRow(rowIndex, data);
                }

                StoreTable();
            }
            else
            {
                var dataModel = networkDevice.Model;

                // Write tables using store memory (less optimal, but able to write one single row)...
                rowIndex = dataModel.GetRowIndex_IndexTable(local: true);
                data = dataModel.GetIndexData();
                WriteStoreTableRow(TableID.NetworkIndexTableID, rowIndex, data);

                rowIndex = dataModel.GetRowIndex_DetailsTable(local: true);
                data = dataModel.GetDetailsData();
                WriteStoreTableRow(TableID.NetworkDetailsTableID, rowIndex, data);
            }
            StopAndTimestamp(nameof(RewriteRemoteNetworkDeviceTables), dbgTimer);
        }

        /// <summary>
        /// Remote: Rewrite remote child device tables from local child device rows.
        /// <para>Full table is rewritten only if master, otherwise only local child device data is rewritten.</para>
        /// </summary>
        protected void RewriteRemoteChildDeviceTables(NetworkDeviceViewModel networkDevice)
        {
            var dbgTimer = new Stopwatch();
            StartAndTimestamp(nameof(RewriteRemoteChildDeviceTables), dbgTimer);

            Debug.Assert(networkDevice != null);

            System.Collections.Generic.List<ChildDeviceModel> dataModels;
            bool isLinkedDevice;

            if (networkDevice.ExpanderNumber == 1)
            {
                dataModels = new System.Collections.Generic.List<ChildDeviceModel>();
                var assignedDevices = _dataContext.GetNetworkDevices(networkDevice.System);
                foreach (var networkDev in assignedDevices)
                {
                    var childDevices = _dataContext.GetChildDevices(networkDev);
                    foreach (var childDevice in childDevices)
                    {
                        // Child devices waiting for association or linking are skipped, so their
                        // remote rows are left blank.
                        if (!DeviceConsistencyHelper.IsToBeAssociated(childDevice.Consistency) &&
                            !DeviceConsistencyHelper.IsToBeLinked(childDevice.Consistency))
                        {
                            dataModels.Add(childDevice.Model);
                        }
                    }
                }

                isLinkedDevice = false;
            }
            else
            {
                dataModels = new System.Collections.Generic.List<ChildDeviceModel>();
                var childDevices = _dataContext.GetChildDevices(networkDevice);
                foreach (var childDevice in childDevices)
                {
                    if (!DeviceConsistencyHelper.IsToBeAssociated(childDevice.Consistency) &&
                        !DeviceConsistencyHelper.IsToBeLinked(childDevice.Consistency))
                    {
                        dataModels.Add(childDevice.Model);
                    }
                }

                // Even a device that isn't the master clears and rewrites the whole child tables,
                // with only its own children placed at their linked-device row indexes.
                isLinkedDevice = true;
            }

            // Write tables using temp memory (more optimal)...
            LoadTable(TableID.ChildIndexTableID);
            ClearTempTable();

            ushort rowIndex;
            byte[] data;

            foreach (var dataModel in dataModels)
            {
                rowIndex = dataModel.GetRowIndex_IndexTable(isLinkedDevice);
                data = dataModel.GetIndexData();
                WriteTempTableRow(rowIndex, data);
            }

            StoreTable();

            LoadTable(TableID.ChildDetailsTableID);
            ClearTempTable();

            foreach (var dataModel in dataModels)
            {
                rowIndex = dataModel.GetRowIndex_DetailsTable(isLinkedDevice);
                data = dataModel.GetDetailsData();
                WriteTempTableRow(rowIndex, data);
            }

            StoreTable();
            StopAndTimestamp(nameof(RewriteRemoteChildDeviceTables), dbgTimer);
        }
    }
}
