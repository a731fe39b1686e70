using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using CommunityToolkit.Mvvm.ComponentModel;
using GalaSoft.MvvmLight.CommandWpf;
using GalraDor.TaurusConfigurator.Data.Algorithms;
using GalraDor.TaurusConfigurator.Data.Definitions;
using GalraDor.TaurusConfigurator.Data.ViewModels;
using GalraDor.TaurusConfigurator.Services;
using GalraDor.TaurusConfigurator.Services.Tasks.NetworkDevices;

namespace GalraDor.TaurusConfigurator.WPF.ViewModel.Design
{
    /// <summary>
    /// Drives the network discovery pages of the build system wizard: turns the link quality data
    /// collected by the discovery task into primary and secondary paths from the coordinator, lets
    /// the user remove links and search again, and hands the routing tables back to the task.
    /// Device index i is the network device with expander number i + 1; index 0 is the coordinator.
    /// </summary>
    public class NetworkDevicesLinkQualityViewModel : ObservableObject
    {
        #region Private fields
        private readonly DesignViewModel _designVM;
        private double[,] _distanceMatrix;
        private double[,] _workingDistanceMatrix;
        private NetworkDevicePathsData[] _paths;
        private bool _includeMark2;
        private bool _hasAllPrimaryPaths;
        private bool _hasAllSecondaryPaths;
        private bool _exceedsMaxHops;
        private bool _hasModificationsPending;
        #endregion

        #region Public properties
        public NetworkDiscoveryContext NetworkDiscoveryContext { get; private set; }

        public bool IncludeMark2
        {
            get => _includeMark2;
            set => SetProperty(ref _includeMark2, value);
        }

        /// <summary>
        /// Paths of each device index (null for indexes without a device). A path holds the device
        /// indexes from the coordinator to the device; a single index means no path.
        /// </summary>
        public NetworkDevicePathsData[] Paths
        {
            get => _paths;
            private set => SetProperty(ref _paths, value);
        }

        public bool HasAllPrimaryPaths => _hasAllPrimaryPaths;

        public bool HasAllSecondaryPaths => _hasAllSecondaryPaths;

        public bool ExceedsMaxHops => _exceedsMaxHops;

        /// <summary>
        /// True after the user removed links, until the paths are searched again or restored.
        /// </summary>
        public bool HasModificationsPending
        {
            get => _hasModificationsPending;
            private set => SetProperty(ref _hasModificationsPending, value);
        }
        #endregion

        #region Public commands
        public RelayCommand GenerateRoutingTables { get; private set; }
        public RelayCommand TryFindPaths { get; private set; }
        public RelayCommand RestorePaths { get; private set; }
        #endregion

        #region Constructors
        public NetworkDevicesLinkQualityViewModel(DesignViewModel designVM, IDispatcherService dispatcher)
        {
            Debug.Assert(designVM != null);

            _designVM = designVM;
            NetworkDiscoveryContext = new NetworkDiscoveryContext(designVM, dispatcher);

            GenerateRoutingTables = new RelayCommand(_GenerateRoutingTables, () => Paths != null);
            TryFindPaths = new RelayCommand(_FindPaths, () => _workingDistanceMatrix != null);
            RestorePaths = new RelayCommand(_RestorePaths, () => _distanceMatrix != null);
        }
        #endregion

        #region Methods
        /// <summary>
        /// Computes the distances from the collected link quality data and searches the paths.
        /// </summary>
        public void Initialize()
        {
            _distanceMatrix = NetworkDevicesAlgorithmsHelper.ComputeDistanceMatrix(NetworkDiscoveryContext.LinkQualityMatrix,
                NetworkDiscoveryContext.PacketReceivedRatioMatrix, IncludeMark2);
            _RestorePaths();
        }

        /// <summary>
        /// Forbids the link between two device indexes (removed from the diagram) for the next
        /// path search.
        /// </summary>
        public void RemovePath(int sourceDeviceIndex, int targetDeviceIndex)
        {
            _workingDistanceMatrix[sourceDeviceIndex, targetDeviceIndex] = double.PositiveInfinity;
            _workingDistanceMatrix[targetDeviceIndex, sourceDeviceIndex] = double.PositiveInfinity;
            HasModificationsPending = true;
        }

        public string GetFloorDescription(int? floorID)
        {
            return _designVM.Floors.FirstOrDefault(f => f.FloorID == floorID)?.Description ?? string.Empty;
        }

        /// <summary>
        /// Stores the discovery data and the links of the accepted paths in the system.
        /// </summary>
        public void SaveDiscoveryData()
        {
            SystemViewModel system = NetworkDiscoveryContext.Coordinator.System;

            var discoveryData = new DiscoveryDataViewModel(system, DateTime.Now, IncludeMark2)
            {
                LinkQualityMatrix = NetworkDiscoveryContext.LinkQualityMatrix,
                PacketReceivedRadioMatrix = NetworkDiscoveryContext.PacketReceivedRatioMatrix,
                DistanceMatrix = _distanceMatrix,
                WorkingDistanceMatrix = _workingDistanceMatrix,
            };
            _designVM.SetDiscoveryData(discoveryData);

            var links = new Dictionary<(int, int), NetworkDeviceLinkViewModel>();
            foreach (NetworkDevicePathsData paths in Paths.Where(p => p != null))
            {
                _AddLinks(system, links, paths.Primary, true);
                _AddLinks(system, links, paths.Secondary, false);
            }
            _designVM.ReplaceNetworkDeviceLinks(links.Values, system);
        }

        private void _AddLinks(SystemViewModel system, Dictionary<(int, int), NetworkDeviceLinkViewModel> links, byte[] path, bool isPrimary)
        {
            for (int i = 0; i < path.Length - 1; i++)
            {
                NetworkDeviceViewModel source = _GetNetworkDevice(path[i]);
                NetworkDeviceViewModel target = _GetNetworkDevice(path[i + 1]);
                if (!links.TryGetValue((source.NetworkDeviceID, target.NetworkDeviceID), out NetworkDeviceLinkViewModel link))
                {
                    link = new NetworkDeviceLinkViewModel(system, source, target);
                    links.Add((source.NetworkDeviceID, target.NetworkDeviceID), link);
                }
                if (isPrimary)
                    link.IsPrimary = true;
                else
                    link.IsSecondary = true;
            }
        }

        private NetworkDeviceViewModel _GetNetworkDevice(int deviceIndex) =>
            NetworkDiscoveryContext.NetworkDevices.First(d => d.ExpanderNumber == deviceIndex + 1);

        private bool[] _GetExistingNetworkDeviceFlags()
        {
            var flags = new bool[BoundsDefinitions.MAX_EXPANDER_NUMBER];
            foreach (NetworkDeviceViewModel device in NetworkDiscoveryContext.NetworkDevices)
            {
                flags[device.ExpanderNumber.Value - 1] = true;
            }
            return flags;
        }

        private void _RestorePaths()
        {
            _workingDistanceMatrix = (double[,])_distanceMatrix.Clone();
            _FindPaths();
        }

        private void _FindPaths()
        {
            bool[] flags = _GetExistingNetworkDeviceFlags();
            NetworkDevicePathsData[] paths = NetworkDevicesAlgorithmsHelper.TryFindPaths(_workingDistanceMatrix, flags);

            // The coordinator (index 0) needs no path
            var devicesPaths = Enumerable.Range(1, 15).Where(i => flags[i]).Select(i => paths[i]).ToList();

            // The paths and their flags change together, then two notifications follow: Paths for
            // the diagram, HasModificationsPending for the wizard, each seeing the whole new state.
            _exceedsMaxHops = devicesPaths.Any(p => p.Primary.Length - 1 > BoundsDefinitions.MAX_HOPS);
            _hasAllPrimaryPaths = !_exceedsMaxHops && devicesPaths.All(p => p.Primary.Length > 1);
            _hasAllSecondaryPaths = devicesPaths.All(p => p.Secondary.Length > 1 && p.Secondary.Length - 1 <= BoundsDefinitions.MAX_HOPS);
            _hasModificationsPending = false;
            Paths = paths;
            OnPropertyChanged(nameof(HasModificationsPending));
        }

        private void _GenerateRoutingTables()
        {
            NetworkDeviceRoutingTable[] routingTables = NetworkDevicesAlgorithmsHelper.ComputeRoutingTables(Paths, _GetExistingNetworkDeviceFlags());
            for (int i = 0; i < routingTables.Length; i++)
            {
                NetworkDiscoveryContext.RoutingTables[i] = routingTables[i];
            }
        }
        #endregion
    }
}
