/*
 * Holds the shared state of one network discovery run, exchanged between a worker task and the UI
 * thread. The worker pushes raw link-quality responses, flags and device data in through methods
 * and setters, and each of them hands the change to the dispatcher so bound views see it on the UI
 * thread. The UI side fills RoutingTables, ChannelIndex and AbortProcedure, then sets
 * UserActionCompleted so the worker can continue. The constructor fixes every table at 16 devices.
 * Consistency updates are stored through the design view model.
 */
using GalraDor.TaurusConfigurator.Data.Algorithms;
using GalraDor.TaurusConfigurator.Data.Models.Collections;
using GalraDor.TaurusConfigurator.Data.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using System.Threading;
using System.Text;

namespace GalraDor.TaurusConfigurator.Services.Tasks.NetworkDevices
{
    public class NetworkDiscoveryContext : ProgressContext
    {
        /// <summary>
        /// Supplies the network devices at construction and persists the coordinator system and
        /// device changes made in UpdateConsistency.
        /// </summary>
        private readonly IDesignViewModel _designVM;

        public IEnumerable<NetworkDeviceViewModel> NetworkDevices { get; private set; }

        /// <summary>
        /// Indexed [source device, destination device], 16 by 16, filled one source row at a time
        /// by SetNetworkDeviceLinkQualityData.
        /// </summary>
        public double[,] LinkQualityMatrix { get; private set; }

        public double[,] PacketReceivedRatioMatrix { get; private set; }

        /// <summary>
        /// One table per destination, where index i is sent to expander number i + 1; each is
        /// created empty here so the writer never meets a null entry.
        /// </summary>
        public NetworkDeviceRoutingTable[] RoutingTables { get; private set; }

        // Allow to set from worker task
        private byte _channelIndex;

        /// <summary>
        /// Read by the worker when it starts the discovery procedure, so it must be set before that
        /// step.
        /// </summary>
        public byte ChannelIndex
        {
            get { return _channelIndex; }
            set
            {
                // WARNING! Direct call to dispatch service!
                _dispatcher.InvokeOnUI(() => Set(ref _channelIndex, value));
            }
        }

        // Allow to set from worker task
        private bool _isCollectingNetworkData;

        public bool IsCollectingNetworkData
        {
            get { return _isCollectingNetworkData; }
            set
            {
                // WARNING! Direct call to dispatch service!
                _dispatcher.InvokeOnUI(() => Set(ref _isCollectingNetworkData, value));
            }
        }

        // Allow to set from worker task
        private bool _hasCollectedNetworkData;

        public bool HasCollectedNetworkData
        {
            get { return _hasCollectedNetworkData; }
            set
            {
                // WARNING! Direct call to dispatch service!
                _dispatcher.InvokeOnUI(() => Set(ref _hasCollectedNetworkData, value));
            }
        }

        // Allow to set from worker task
        private bool _abortProcedure;

        /// <summary>
        /// Read by the worker only after UserActionCompleted is signalled, to choose between
        /// aborting and writing the routing tables.
        /// </summary>
        public bool AbortProcedure
        {
            get { return _abortProcedure; }
            set
            {
                // WARNING! Direct call to dispatch service!
                _dispatcher.InvokeOnUI(() => Set(ref _abortProcedure, value));
            }
        }

        /// <summary>
        /// Created unsignalled; the worker blocks on it after collecting data, so nothing continues
        /// until another party calls Set on it.
        /// </summary>
        public ManualResetEventSlim UserActionCompleted { get; private set; }

        // Allow to set from worker task
        private bool _isProgrammingTopologyData;

        public bool IsProgrammingTopologyData
        {
            get { return _isProgrammingTopologyData; }
            set
            {
                // WARNING! Direct call to dispatch service!
                _dispatcher.InvokeOnUI(() => Set(ref _isProgrammingTopologyData, value));
            }
        }

        // Allow to set from worker task
        private bool _hasProgrammedTopologyData;

        public bool HasProgrammedTopologyData
        {
            get { return _hasProgrammedTopologyData; }
            set
            {
                // WARNING! Direct call to dispatch service!
                _dispatcher.InvokeOnUI(() => Set(ref _hasProgrammedTopologyData, value));
            }
        }

        //////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////
        //
        // PUBLIC METHODS
        //
        //////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////

        public NetworkDiscoveryContext(IDesignViewModel designVM, IDispatcherService dispatcher)
            : base(dispatcher, designVM?.GetCoordinator())
        {
            Debug.Assert(designVM != null);

            _designVM = designVM;
            NetworkDevices = _designVM.GetNetworkDevices();

            // Both matrices start at all zeros, so rows of devices not yet read stay zero.
            LinkQualityMatrix = new double[16, 16];
            PacketReceivedRatioMatrix = new double[16, 16];

            RoutingTables = new NetworkDeviceRoutingTable[16];
            for (int i = 0; i < RoutingTables.Length; i++)
                RoutingTables[i] = new NetworkDeviceRoutingTable();

            IsCollectingNetworkData = false;
            HasCollectedNetworkData = false;
            AbortProcedure = false;
            UserActionCompleted = new ManualResetEventSlim();

            IsProgrammingTopologyData = false;
            HasProgrammedTopologyData = false;
        }

        // It's called from worker task: it should be thread safe!
        public void SetNetworkDeviceLinkQualityData(int sourceNetworkDeviceIndex, byte[] linkQualityData)
        {
            Debug.Assert(sourceNetworkDeviceIndex >= 0 && sourceNetworkDeviceIndex < 16);
            Debug.Assert(linkQualityData != null && linkQualityData.Length == 34);

            // Every matrix write happens inside the UI dispatch, so the UI thread never reads a
            // row while it is being written.
            _dispatcher.InvokeOnUI(() =>
            {
                for (int destNetworkDeviceIndex = 0; destNetworkDeviceIndex < 16; destNetworkDeviceIndex++)
                {
                    // The first two response bytes are skipped and each destination takes a byte
                    // pair: destination 5 reads index 12 for link quality and 13 for packet ratio,
                    // and destination 15 reads 32 and 33, the last bytes of the 34-byte response.
                    byte linkQualityAndPacketReceivedRatioIndex = Convert.ToByte(2 + (2 * destNetworkDeviceIndex));

                    double linkQuality = DiscoveryMatricesHelper.GetLinkQualityValue(linkQualityData[linkQualityAndPacketReceivedRatioIndex]);
                    LinkQualityMatrix[sourceNetworkDeviceIndex, destNetworkDeviceIndex] = linkQuality;

                    double packetReceivedRatio = DiscoveryMatricesHelper.GetPacketReceivedRatioValue(linkQualityData[linkQualityAndPacketReceivedRatioIndex + 1]);
                    PacketReceivedRatioMatrix[sourceNetworkDeviceIndex, destNetworkDeviceIndex] = packetReceivedRatio;
                }
            });
        }

        // It has to be called from worker task: it should be thread safe!
        public void UpdateDeviceData(IEnumerable<Data.Models.NetworkDeviceModel> deviceModels)
        {
            _dispatcher.InvokeOnUI(() =>
            {
                foreach (var deviceModel in deviceModels)
                {
                    // Devices are matched by expander number; a model with no matching device is
                    // skipped, and only the first match is updated.
                    IEnumerable<NetworkDeviceViewModel> devices = NetworkDevices.Where(d => d.ExpanderNumber == deviceModel.ExpanderNumber);
                    if (devices.Count() > 0)
                    {
                        NetworkDeviceViewModel dv = devices.First();
                        dv.AppMCUFirmwareVersion = deviceModel.AppMCUFirmwareVersion;
                        dv.DevFirmwareVersion = deviceModel.DevFirmwareVersion;
                        dv.ProductionLot = deviceModel.ProductionLot;
                    }
                }
            });
        }

        // It has to be called from worker task: it should be thread safe!
        public void UpdateConsistency(bool needDiscovery, bool needProgramming)
        {
            _dispatcher.InvokeOnUI(() =>
            {
                // The task calls this with true before programming the coordinator and with false
                // only after the topology is written, so a run that fails or is aborted leaves the
                // system still flagged as needing discovery.
                Coordinator.System.NeedDiscovery = needDiscovery;
                _designVM.UpdateSystem(Coordinator.System);

                foreach (var networkDevice in NetworkDevices)
                {
                    // Every device gets the same flag and is persisted one by one through the
                    // design view model.
                    networkDevice.NeedProgramming = needProgramming;
                    _designVM.UpdateNetworkDevice(networkDevice, true);
                }
            });
        }

        // It has to be called from worker task: it should be thread safe!
        public void SetError(string message)
        {
            Debug.Assert(message != null);

            _dispatcher.InvokeOnUI(() =>
            {
                // Clearing all phase flags and the progress text leaves only the error visible,
                // whichever step failed.
                ProgressMessage = String.Empty;
                IsCollectingNetworkData = false;
                HasCollectedNetworkData = false;
                IsProgrammingTopologyData = false;
                HasProgrammedTopologyData = false;

                HasErrors = true;
                ErrorMessage = GettextHelper.Catalog.GetString("Error: {0}", message);
            });
        }

        // It has to be called from worker task: it should be thread safe!
        public void SetError(Communication.PCInterface.Procedures.NetworkDiscovery.ProcedureException_NetworkDiscovery ex)
        {
            Debug.Assert(ex != null);

            SetError(ex.Message);
        }
    }
}
