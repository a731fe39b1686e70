/*
 * Holds the shared state of a network discovery run: the devices of the design, two 16×16 matrices
 * of per-link measurements, 16 routing tables, a channel index and flags for the collecting and
 * programming phases. Setters and update methods route their writes through
 * _dispatcher.InvokeOnUI, so UI-bound state is changed on the UI thread while callers may run
 * elsewhere. Raw link-quality frames from each device are decoded into the matrices, and device
 * models read back from hardware are copied onto the matching view models. UpdateConsistency
 * pushes the discovery and programming flags back into the design, and SetError resets every phase
 * flag and records a message.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using GalraDor.TaurusConfigurator.Data.Algorithms;
using GalraDor.TaurusConfigurator.Data.DataTypes;
using GalraDor.TaurusConfigurator.Data.Models;
using GalraDor.TaurusConfigurator.Data.ViewModels;
using GalraDor.TaurusConfigurator.Services.Communication.PCInterface.Procedures.NetworkDiscovery;


namespace GalraDor.TaurusConfigurator.Services.Tasks.NetworkDevices
{
    public class NetworkDiscoveryContext : ProgressContext
    {
        private readonly IDesignViewModel _designVM;
        
        /// <summary>
        /// Backing fields for the bindable properties below; each setter writes its field inside
        /// _dispatcher.InvokeOnUI rather than directly.
        /// </summary>
        private byte _channelIndex;
        private bool _isCollectingNetworkData;
        private bool _hasCollectedNetworkData;
        private bool _abortProcedure;
        private bool _isProgrammingTopologyData;
        private bool _hasProgrammedTopologyData;
        
        public IEnumerable<NetworkDeviceViewModel> NetworkDevices { get; private set; } 
        
        /// <summary>
        /// Row is the reporting (source) device index and column the neighbour index, both 0–15;
        /// SetNetworkDeviceLinkQualityData fills one whole row per call.
        /// </summary>
        public double[,] LinkQualityMatrix { get; private set; }
        
        public double[,] PacketReceivedRatioMatrix { get; private set; }
        
        public NetworkDeviceRoutingTable[] RoutingTables { get; private set; }
        
        public byte ChannelIndex
        {
            get => _channelIndex;
            set => _dispatcher.InvokeOnUI(() => SetProperty(ref _channelIndex, value));
        }
        
        public bool IsCollectingNetworkData
        {
            get => _isCollectingNetworkData;
            set => _dispatcher.InvokeOnUI(() => SetProperty(ref _isCollectingNetworkData, value));
        }
        
        public bool HasCollectedNetworkData
        {
            get => _hasCollectedNetworkData;
            set => _dispatcher.InvokeOnUI(() => SetProperty(ref _hasCollectedNetworkData, value));
        }
        
        public bool AbortProcedure
        {
            get => _abortProcedure;
            set => _dispatcher.InvokeOnUI(() => SetProperty(ref _abortProcedure, value));
        }

        /// <summary>
        /// Created unsignaled by the constructor; no method in this class sets or waits on it.
        /// </summary>
        public ManualResetEventSlim UserActionCompleted { get; private set; }
        
        public bool IsProgrammingTopologyData
        {
            get => _isProgrammingTopologyData;
            set => _dispatcher.InvokeOnUI(() => SetProperty(ref _isProgrammingTopologyData, value));
        }
        
        public bool HasProgrammedTopologyData
        {
            get => _hasProgrammedTopologyData;
            set => _dispatcher.InvokeOnUI(() => SetProperty(ref _hasProgrammedTopologyData, value));
        }
        
        
        /// <summary>
        /// The base call uses designVM?.GetCoordinator() so that a null designVM does not throw
        /// there before the Debug.Assert below can report it.
        /// </summary>
        public NetworkDiscoveryContext(IDesignViewModel designVM, IDispatcherService dispatcher)
            : base(dispatcher, designVM?.GetCoordinator())
        {
            Debug.Assert(designVM != null);
            
            
            _designVM = designVM;
            
            NetworkDevices = _designVM.GetNetworkDevices();
            
            // Both matrices and the routing-table array are fixed at 16 entries, matching the
            // index bounds asserted in SetNetworkDeviceLinkQualityData.
            LinkQualityMatrix = new double[16, 16];
            PacketReceivedRatioMatrix = new double[16, 16];
            RoutingTables = new NetworkDeviceRoutingTable[16];
            for (int i = 0; i < RoutingTables.Length; ++i)
            {
                RoutingTables[i] = new NetworkDeviceRoutingTable();
            }


            IsCollectingNetworkData = false;
            HasCollectedNetworkData = false;
            AbortProcedure = false;

            UserActionCompleted = new ManualResetEventSlim();
            
            IsProgrammingTopologyData = false;
            HasProgrammedTopologyData = false;
        }
        
        /// <summary>
        /// Decodes one device's frame into row sourceNetworkDeviceIndex of both matrices,
        /// converting raw bytes through DiscoveryMatricesHelper.
        /// </summary>
        public void SetNetworkDeviceLinkQualityData(int sourceNetworkDeviceIndex, byte[] linkQualityData)
        {
            Debug.Assert(sourceNetworkDeviceIndex >= 0 && sourceNetworkDeviceIndex < 16);
            Debug.Assert(linkQualityData != null && linkQualityData.Length == 34);
            
            
            _dispatcher.InvokeOnUI(() =>
            {
                for (int i = 0; i < 16; ++i)
                {
                    // Each neighbour takes a byte pair starting at offset 2: for i = 3 the offset
                    // is 8, so byte 8 gives link quality and byte 9 the packet received ratio; i =
                    // 15 reads bytes 32 and 33, the last of the 34. Bytes 0 and 1 are never read.
                    var offset = Convert.ToByte(2 + 2 * i);
                    
                    var linkQualityValue = DiscoveryMatricesHelper.GetLinkQualityValue(linkQualityData[offset]);
                    LinkQualityMatrix[sourceNetworkDeviceIndex, i] = linkQualityValue;
                    
                    var packetReceivedRatioValue = DiscoveryMatricesHelper.GetPacketReceivedRatioValue(linkQualityData[offset + 1]);
                    PacketReceivedRatioMatrix[sourceNetworkDeviceIndex, i] = packetReceivedRatioValue;
                }
            });
        }

        public void UpdateDeviceData(IEnumerable<NetworkDeviceModel> deviceModels)
        {
            _dispatcher.InvokeOnUI(() =>
            {
                {
                    foreach (var deviceModel in deviceModels)
                    {
                        // Devices are matched by ExpanderNumber; only the first match is updated,
                        // and a model with no matching device is skipped.
                        var devices = NetworkDevices.Where(d => d.ExpanderNumber == deviceModel.ExpanderNumber);
                        if (devices.Count() > 0)
                        {
                            var device = devices.First();
                            device.Properties.AppMCUFirmwareVersion = deviceModel.AppMCUFirmwareVersion;
                            device.Properties.DevFirmwareVersion = deviceModel.DevFirmwareVersion;
                            device.Properties.ProductionLot = deviceModel.ProductionLot;
                        }
                    }
                }
            });
        }

        /// <summary>
        /// Sets NeedDiscovery on the coordinator's system, recomputes its redundancy-alignment
        /// flag, then gives every device the same NeedProgramming value; the coordinator is passed
        /// to UpdateNetworkDevice with false and each device with true.
        /// </summary>
        public void UpdateConsistency(bool needDiscovery, bool needProgramming)
        {
            _dispatcher.InvokeOnUI(() =>
            {
                Coordinator.System.NeedDiscovery = needDiscovery;
                _designVM.UpdateSystem(Coordinator.System);
                Coordinator.Properties.NeedRedundancyAlignment = DeviceViewModelHelper.HasRedundancyEnabled(Coordinator);
                _designVM.UpdateNetworkDevice((NetworkDeviceViewModel)Coordinator, false);
                
                foreach (var device in NetworkDevices)
                {
                    device.Properties.NeedProgramming = needProgramming;
                    _designVM.UpdateNetworkDevice(device, true);
                }
            });
        }
        
        public void SetError(string message)
        {
            Debug.Assert(message != null);
            
            
            // Clears the progress text and all four phase flags in one UI-thread call, so after
            // any error neither collecting nor programming reads as in progress or done.
            _dispatcher.InvokeOnUI(() =>
            {
                ProgressMessage = string.Empty;
                
                IsCollectingNetworkData = false;
                HasCollectedNetworkData = false;

                IsProgrammingTopologyData = false;
                HasProgrammedTopologyData = false;
                
                HasErrors = true;
                // The message is passed to GetCatalogStringEx with the "Error: {0}" template.
                ErrorMessage = "Error: {0}".GetCatalogStringEx(message);
            });
        }
        
        public void SetError(ProcedureException_NetworkDiscovery ex)
        {
            Debug.Assert(ex != null);
            SetError(ex.Message);
        }
        
        /// <summary>
        /// Shows the message and marks network data collection as started; the programming flags
        /// are left as they were.
        /// </summary>
        public override void SetStartingMessage(string message)
        {
            Debug.Assert(message != null);
            
            
            _dispatcher.InvokeOnUI(() =>
            {
                ProgressMessage = message;
                IsCollectingNetworkData = true;
            });
        }
    }
}
