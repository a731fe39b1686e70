/*
 * Copies a whole system from the connected panel into the local data context as a background task
 * that reports its progress. BackgroundAction runs the steps in a fixed order: identification
 * check, system table, network devices table, child devices, virtual address table, and, only when
 * the coordinator has redundancy enabled, the slave coordinator data. If reading the system table
 * yields no system, the task stops there. Remote reads run on the background thread, while the
 * deletions and updates of the data context made in this file are passed to the UI thread. Each
 * helper times itself with a Stopwatch passed to StartAndTimestamp and StopAndTimestamp.
 */
using System;
using System.Diagnostics;
using System.Linq;

using GalraDor.TaurusConfigurator.Data;
using GalraDor.TaurusConfigurator.Data.Models;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes;
using GalraDor.TaurusConfigurator.Data.ViewModels;
using GalraDor.TaurusConfigurator.Data.ViewModels.NetworkDevices;
using GalraDor.TaurusConfigurator.Services.Communication.Channels;
using GalraDor.TaurusConfigurator.Services.Communication.PCInterface;
using GalraDor.TaurusConfigurator.Services.Communication.PCInterface.Procedures;
using GalraDor.TaurusConfigurator.Services.Communication.PCInterface.Procedures.ReadSlaveTranslator;

namespace GalraDor.TaurusConfigurator.Services.Tasks
{
    public class AcquireSystemTask : ReadNetworkDeviceTaskBase
    {
        public override string Title
        {
            get { return GettextHelper.Catalog.GetString("Acquiring system..."); }
        }

        public AcquireSystemTask(Channel communicationChannel, IApplicationParameters applicationParams)
            : base(communicationChannel, applicationParams)
        { }

        /// <summary>
        /// Always true, so this task never fails or stops on the last-modification check, whatever
        /// the base class does with the result.
        /// </summary>
        protected override bool CheckLastModifications()
        {
            // Last modifications will be read again regardless, so return true...
            return true;
        }

        /// <summary>
        /// Reads and updates child devices tables from remote device for each network device.
        /// </summary>
        /// <param name="system">Local system model matching remote device system</param>
        /// <param name="sourceSystem">Source system model to be used for data replication</param>
        private void ReadUpdateChildDevicesTables(SystemViewModel system, SystemViewModel sourceSystem)
        {
            var dbgTimer = new Stopwatch();
            StartAndTimestamp("ReadUpdateChildDevicesTables", dbgTimer);

            // With no separate source system, each network device is matched against its own
            // system, so child devices are merged against the same system's devices.
            if (sourceSystem == null)
                sourceSystem = system;

            var networkDevicesOut = _dataContext.GetNetworkDevices(system);
            var networkDevicesIn = _dataContext.GetNetworkDevices(sourceSystem);

            foreach (var tempNetworkDevice in networkDevicesOut)
            {
                // A source device matches only when both Identifier and ExpanderNumber are equal;
                // when several match, the first is used, and when none match, the target device
                // stands in as its own original.
                var originalNetworkDevices = networkDevicesIn.Where(d =>
                    (d.Identifier == tempNetworkDevice.Identifier) &&
                    (d.ExpanderNumber == tempNetworkDevice.ExpanderNumber));
                var originalNetworkDevice = (originalNetworkDevices.Count() > 0) ? originalNetworkDevices.First() : tempNetworkDevice;

                // Child tables are read from the panel and merged one network device at a time, so
                // the number of remote reads grows with the number of network devices.
                var childData = ReadChildDevicesTables(tempNetworkDevice);

                UpdateChildDevices(tempNetworkDevice, originalNetworkDevice, childData);
            }
            StopAndTimestamp("ReadUpdateChildDevicesTables", dbgTimer);
        }

        private void ClearUnassignedChildDevices(SystemViewModel system)
        {
            var dbgTimer = new Stopwatch();
            StartAndTimestamp("ClearUnassignedChildDevices", dbgTimer);

            Debug.Assert(system != null);
            // ToList fixes the set on the background thread, so the UI-thread loop deletes from a
            // list that is not a live query over ChildDevices.
            var unassignedDevices = _dataContext.ChildDevices.Where(d =>
                (d.System.SystemID == system.SystemID) && !d.NetworkDeviceID.HasValue).ToList();

            // Actions on data context and database must be performed from UI thread
            PlatformServices.Dispatcher.InvokeOnUI(() =>
            {
                foreach (var dev in unassignedDevices)
                {
                    _dataContext.DeleteChildDevice(dev);
                }
            });
            StopAndTimestamp("ClearUnassignedChildDevices", dbgTimer);
        }

        /// <summary>
        /// Reads and updates slave coordinator data from remote device.
        /// </summary>
        /// <remarks>Datacontext operations are performed in UI thread.</remarks>
        /// <param name="coordinator">Local system master coordinator model.</param>
        private void ReadRedundancySlaveData(CoordinatorViewModel coordinator)
        {
            var dbgTimer = new Stopwatch();
            StartAndTimestamp("ReadRedundancySlaveData", dbgTimer);

            Debug.Assert(coordinator != null);

            // Abort other procedures and start remote procedure
            AbortOtherProcedures();
            // Other procedures are aborted first so that the wait below observes the
            // ReadSlaveTranslator procedure just started.
            CommunicationChannel.StartProcedure_ReadSlaveTranslator();

            // The cast holds only because the procedure just started is ReadSlaveTranslator; any
            // result other than Success, including a cancelled or failed read, throws before
            // local data is touched.
            var stateData = (ProcedureStateData_ReadSlaveTranslator)CommunicationChannel.WaitUntilProcedureStep(
                ProcedureID.ReadSlaveTranslator, CancellationToken);
            if (stateData.Result != ProcedureResult_ReadSlaveTranslator.Success)
            {
                throw new ProcedureException_ReadSlaveTranslator(stateData.Result);
            }

            PlatformServices.Dispatcher.InvokeOnUI(() =>
            {
                // The slave's virtual address is written into the coordinator's
                // OtherVirtualAddress on the UI thread before the coordinator is saved with
                // collection notifications.
                coordinator.Properties.OtherVirtualAddress = stateData.InternalStateData.VirtualAddress;
                // This value comes from the panel, not from a user edit.
                _dataContext.UpdateNetworkDevice(coordinator, notifyCollections: true);
            });

            // Last modifications: read back and update...
            var lastModifications = CommunicationChannel.TryReadLastModificationData();
            PlatformServices.Dispatcher.InvokeOnUI(() =>
            {
                // If reading the last modification data returns null, LastChecksum is set to null
                // rather than keeping its earlier value.
                coordinator.System.LastChecksum = lastModifications?.ConfigurationChecksum;
                _dataContext.UpdateSystem(coordinator.System);
            });
            StopAndTimestamp("ReadRedundancySlaveData", dbgTimer);
        }

        protected override void BackgroundAction()
        {
            // Five steps always report progress, so without redundancy the last report is 5 of 6;
            // with redundancy both counters grow and the last report is 6 of 7.
            int progressMax = 6;
            int progressValue = 0;
            progressValue++;
            TryReportProgress(progressValue, progressMax, GettextHelper.Catalog.GetString("Checking identification data..."));
            CheckIdentificationData(requiredNumber: 1, checkDeviceNumber: true);
            // Once identification passes, any running procedure is aborted before the table reads
            // begin.
            AbortOtherProcedures();

            var site = _dataContext.CurrentSite;

            progressValue++;
            TryReportProgress(progressValue, progressMax, GettextHelper.Catalog.GetString("Reading system table..."));
            // A null system ends the task quietly after reporting 2 of 6, and nothing further is
            // read or changed.
            var system = ReadUpdateSystemTables(site, out var sourceSystem);
            if (system == null)
                return;

            progressValue++;
            TryReportProgress(progressValue, progressMax, GettextHelper.Catalog.GetString("Reading network devices table..."));
            ReadUpdateNetworkDevicesTables(system, sourceSystem);

            progressValue++;
            TryReportProgress(progressValue, progressMax, GettextHelper.Catalog.GetString("Reading child devices table..."));
            // Child devices that have no network device in this system are deleted first, then
            // each network device's child tables are reread.
            ClearUnassignedChildDevices(system);
            ReadUpdateChildDevicesTables(system, sourceSystem);

            progressValue++;
            TryReportProgress(progressValue, progressMax, GettextHelper.Catalog.GetString("Reading virtual address table..."));
            ReadUpdateVirtualAddressTable(system);
            var coordinator = _dataContext.GetCoordinator(system);
            // Comparing with true treats a missing coordinator the same as one without redundancy,
            // so the slave read is skipped.
            if (coordinator?.HasRedundancyEnabled() == true)
            {
                progressMax++;
                progressValue++;
                TryReportProgress(progressValue, progressMax, GettextHelper.Catalog.GetString("Reading slave coordinator data..."));
                ReadRedundancySlaveData(coordinator);
            }
        }
    }
}
