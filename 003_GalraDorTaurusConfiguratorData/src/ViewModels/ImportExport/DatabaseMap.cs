using GalraDor.TaurusConfigurator.Data.Models;
using GalraDor.TaurusConfigurator.Data.ViewModels.ChildDevices;
using GalraDor.TaurusConfigurator.Data.ViewModels.NetworkDevices;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace GalraDor.TaurusConfigurator.Data.ViewModels.ImportExport
{
    /// <summary>
    /// Maps the records involved in database import. Records contain information
    /// about imported sites, systems and devices, and are connected to the corresponding
    /// ViewModel classes the user will interact with.
    /// </summary>
    internal class DatabaseMap
    {
        #region nested types

        /// <summary>
        /// Record for sites.
        /// </summary>
        internal class SiteRecord
        {
            /// <summary>
            /// Site model as imported from file.
            /// </summary>
            public SiteModel ImportedModel { get; private set; }

            /// <summary>
            /// ViewModel associated with the site. This property is initially set
            /// as null when the map is built. It will be set externally to an 
            /// instance of SiteViewModel (this is done after the ViewModel has been built).
            /// </summary>
            public SiteViewModel AssignedViewModel { get; internal set; }

            /// <summary>
            /// SiteID of the site before importing.
            /// </summary>
            public int ImportedSiteID { get { return ImportedModel.SiteID; } }

            /// <summary>
            /// Assigned SiteID if site ViewModel is available, null otherwise.
            /// </summary>
            public int? AssignedSiteID
            {
                get
                {
                    if (AssignedViewModel == null)
                        return null;
                    return AssignedViewModel.Model.SiteID;
                }
            }

            public SiteRecord(SiteModel model)
            {
                Debug.Assert(model != null);
                ImportedModel = model;
                AssignedViewModel = null;
            }
        }

        /// <summary>
        /// Record for systems.
        /// </summary>
        internal class SystemRecord
        {
            /// <summary>
            /// System model as imported from file.
            /// </summary>
            public SystemModel ImportedSystemModel { get; private set; }
            
            /// <summary>
            /// ViewModel associated with the system. This property is initially set
            /// as null when the map is built. It will be set externally to an 
            /// instance of SystemViewModel (this is done after the ViewModel has been built).
            /// </summary>
            public SystemViewModel AssignedViewModel { get; internal set; }
            
            /// <summary>
            /// Discovery data as imported from file.
            /// </summary>
            public DiscoveryDataModel ImportedDiscoveryDataModel { get; private set; }

            /// <summary>
            /// Network device links as imported from file.
            /// </summary>
            public IEnumerable<NetworkDeviceLinkModel> ImportedDeniedLinks { get; private set; }
            
            /// <summary>
            /// SiteID of the parent site before importing.
            /// </summary>
            public int ImportedSiteID { get { return ImportedSystemModel.SiteID; } }

            /// <summary>
            /// SystemID of the system before importing.
            /// </summary>
            public int ImportedSystemID { get { return ImportedSystemModel.SystemID; } }

            /// <summary>
            /// Assigned SiteID if site ViewModel is available, null otherwise.
            /// </summary>
            public int? AssignedSiteID
            {
                get
                {
                    if (AssignedViewModel == null)
                        return null;
                    return AssignedViewModel.Model.SiteID;
                }
            }

            /// <summary>
            /// Assigned SystemID if system ViewModel is available, null otherwise.
            /// </summary>
            public int? AssignedSystemID
            {
                get
                {
                    if (AssignedViewModel == null)
                        return null;
                    return AssignedViewModel.Model.SystemID;
                }
            }

            public byte[,] ImportedLinkIndexTable { get; private set; }

            public SystemRecord(SystemModel system,
                                DiscoveryDataModel discoveryData,
                                IEnumerable<NetworkDeviceLinkModel> deniedLinks,
                                byte[,] linkIndexTable)
            {
                Debug.Assert(system != null);
                ImportedSystemModel = system;
                AssignedViewModel = null;
                ImportedDiscoveryDataModel = discoveryData;
                ImportedDeniedLinks = deniedLinks;
                ImportedLinkIndexTable = linkIndexTable;
            }
        }

        /// <summary>
        /// Intermediate class (abstract) for the records of device types.
        /// </summary>
        internal abstract class DeviceRecord
        {
            /// <summary>
            /// Device model as imported from file.
            /// </summary>
            protected DeviceModel ImportedModel { get; private set; }

            /// <summary>
            /// ViewModel associated with the device. This property is initially set
            /// as null when the map is built. It will be set externally to an 
            /// instance of DeviceViewModel (this is done after the ViewModel has been built).
            /// </summary>
            protected DeviceViewModel AssignedViewModel { get; set; }

            /// <summary>
            /// SystemID of the parent system before importing.
            /// </summary>
            public int ImportedSystemID { get { return ImportedModel.SystemID; } }

            /// <summary>
            /// FloorID (if configured) of the parent floor before importing.
            /// </summary>
            public int? ImportedFloorID { get { return ImportedModel.FloorID; } }

            /// <summary>
            /// Assigned SystemID if device ViewModel is available, null otherwise.
            /// </summary>
            public abstract int? AssignedSystemID { get; }
            
            /// <summary>
            /// Assigned FloorID if device ViewModel is available and device model 
            /// has associated floor, null otherwise.
            /// </summary>
            public abstract int? AssignedFloorID { get; }
            
            protected DeviceRecord(DeviceModel model)
            {
                Debug.Assert(model != null);
                ImportedModel = model;
                AssignedViewModel = null;
            }
        }

        /// <summary>
        /// Record for network devices.
        /// </summary>
        internal class NetworkDeviceRecord : DeviceRecord
        {
            /// <summary>
            /// Network device model as imported from file.
            /// </summary>
            public new NetworkDeviceModel ImportedModel
            {
                get { return base.ImportedModel as NetworkDeviceModel; }
            }

            /// <summary>
            /// ViewModel associated with the network device. This member is initially set
            /// as null when the map is built. It will be set externally to an instance of
            /// NetworkDeviceViewModel (this is done after the ViewModel has been built).
            /// </summary>
            public new NetworkDeviceViewModel AssignedViewModel
            {
                get { return base.AssignedViewModel as NetworkDeviceViewModel; }
                internal set { base.AssignedViewModel = value; }
            }

            /// <summary>
            /// Assigned SystemID if network device ViewModel is available, null otherwise.
            /// </summary>
            public override int? AssignedSystemID
            {
                get
                {
                    if (AssignedViewModel == null)
                        return null;
                    return AssignedViewModel.Model.SystemID;
                }
            }

            /// <summary>
            /// Assigned FloorID if network device ViewModel is available and device model 
            /// has associated floor, null otherwise.
            /// </summary>
            public override int? AssignedFloorID
            {
                get
                {
                    if (AssignedViewModel == null)
                        return null;
                    return AssignedViewModel.Model.FloorID;
                }
            }

            /// <summary>
            /// NetworkDeviceID of the network device before importing.
            /// </summary>
            public int ImportedNetworkDeviceID { get { return ImportedModel.NetworkDeviceID; } }

            /// <summary>
            /// Assigned NetworkDeviceID if network device ViewModel is available, null otherwise.
            /// </summary>
            public int? AssignedNetworkDeviceID
            {
                get
                {
                    if (AssignedViewModel == null)
                        return null;
                    return AssignedViewModel.NetworkDeviceID;
                }
            }

            public NetworkDeviceRecord(NetworkDeviceModel model)
                : base(model)
            {
            }
        }

        /// <summary>
        /// Record for child devices.
        /// </summary>
        internal class ChildDeviceRecord : DeviceRecord
        {
            /// <summary>
            /// Child device model as imported from file.
            /// </summary>
            public new ChildDeviceModel ImportedModel
            {
                get { return base.ImportedModel as ChildDeviceModel; }
            }

            /// <summary>
            /// ViewModel associated with the child device. This member is initially set
            /// as null when the map is built. It will be set externally to an instance of
            /// ChildDeviceViewModel (this is done after the ViewModel has been built).
            /// </summary>
            public new ChildDeviceViewModel AssignedViewModel
            {
                get { return base.AssignedViewModel as ChildDeviceViewModel; }
                internal set { base.AssignedViewModel = value; }
            }

            /// <summary>
            /// Assigned SystemID if child device ViewModel is available, null otherwise.
            /// </summary>
            public override int? AssignedSystemID
            {
                get
                {
                    if (AssignedViewModel == null)
                        return null;
                    return AssignedViewModel.Model.SystemID;
                }
            }

            /// <summary>
            /// Assigned FloorID if child device ViewModel is available and device model 
            /// has associated floor, null otherwise.
            /// </summary>
            public override int? AssignedFloorID
            {
                get
                {
                    if (AssignedViewModel == null)
                        return null;
                    return AssignedViewModel.Model.FloorID;
                }
            }

            /// <summary>
            /// NetworkDeviceID of the associated network device before importing, 
            /// (null for generic devices)
            /// </summary>
            public int? ImportedNetworkDeviceID { get { return ImportedModel.NetworkDeviceID; } }

            /// <summary>
            /// ChildDeviceID of the child device before importing.
            /// </summary>
            public int ImportedChildDeviceID { get { return ImportedModel.ChildDeviceID; } }

            /// <summary>
            /// Assigned NetworkDeviceID if child device ViewModel is available ad its model 
            /// has an associated network device, null otherwise.
            /// </summary>
            public int? AssignedNetworkDeviceID
            {
                get
                {
                    if (AssignedViewModel == null)
                        return null;
                    return AssignedViewModel.Model.NetworkDeviceID;
                }
            }
            
            /// <summary>
            /// Assigned ChildDeviceID if child device ViewModel is available, null otherwise.
            /// </summary>
            public int? AssignedChildDeviceID
            {
                get
                {
                    if (AssignedViewModel == null)
                        return null;
                    return AssignedViewModel.Model.ChildDeviceID;
                }
            }

            public ChildDeviceRecord(ChildDeviceModel model)
                : base(model)
            {
            }
        }

        /// <summary>
        /// Record for buildings.
        /// </summary>
        internal class BuildingRecord
        {
            /// <summary>
            /// Building model as imported from file.
            /// </summary>
            public BuildingModel ImportedModel { get; private set; }
            
            /// <summary>
            /// ViewModel associated with the building. This property is initially set
            /// as null when the map is built. It will be set externally to an 
            /// instance of BuildingViewModel (this is done after the ViewModel has been built).
            /// </summary>
            public BuildingViewModel AssignedViewModel { get; internal set; }
            
            /// <summary>
            /// SiteID of the parent site before importing.
            /// </summary>
            public int ImportedSiteID { get { return ImportedModel.SiteID; } }

            /// <summary>
            /// BuildingID of the building before importing.
            /// </summary>
            public int ImportedBuildingID { get { return ImportedModel.BuildingID; } }

            /// <summary>
            /// Assigned SiteID if building ViewModel is available, null otherwise.
            /// </summary>
            public int? AssignedSiteID
            {
                get
                {
                    if (AssignedViewModel == null)
                        return null;
                    return AssignedViewModel.Model.SiteID;
                }
            }

            /// <summary>
            /// Assigned BuildingID if building ViewModel is available, null otherwise.
            /// </summary>
            public int? AssignedBuildingID
            {
                get
                {
                    if (AssignedViewModel == null)
                        return null;
                    return AssignedViewModel.Model.BuildingID;
                }
            }

            public BuildingRecord(BuildingModel model)
            {
                Debug.Assert(model != null);
                ImportedModel = model;
                AssignedViewModel = null;
            }
        }

        /// <summary>
        /// Record for floors.
        /// </summary>
        internal class FloorRecord
        {
            /// <summary>
            /// Floor model as imported from file.
            /// </summary>
            public FloorModel ImportedModel { get; private set; }

            /// <summary>
            /// ViewModel associated with the floor. This property is initially set
            /// as null when the map is built. It will be set externally to an 
            /// instance of FloorViewModel (this is done after the ViewModel has been built).
            /// </summary>
            public FloorViewModel AssignedViewModel { get; internal set; }

            /// <summary>
            /// SiteID of the parent site before importing.
            /// </summary>
            public int ImportedSiteID { get { return ImportedModel.SiteID; } }

            /// <summary>
            /// FloorID of the floor before importing.
            /// </summary>
            public int ImportedFloorID { get { return ImportedModel.FloorID; } }
            
            /// <summary>
            /// BuildingID of the parent building (if present) before importing.
            /// </summary>
            public int? ImportedBuildingID { get { return ImportedModel.BuildingID; } }

            /// <summary>
            /// Assigned SiteID if floor ViewModel is available, null otherwise.
            /// </summary>
            public int? AssignedSiteID
            {
                get
                {
                    if (AssignedViewModel == null)
                        return null;
                    return AssignedViewModel.Model.SiteID;
                }
            }

            /// <summary>
            /// Assigned BuildingID if floor ViewModel is available and floor model 
            /// has an associated building ID, null otherwise.
            /// </summary>
            public int? AssignedBuildingID
            {
                get
                {
                    if (AssignedViewModel == null)
                        return null;
                    return AssignedViewModel.Model.BuildingID;
                }
            }

            /// <summary>
            /// Assigned FloorID if floor ViewModel is available, null otherwise.
            /// </summary>
            public int? AssignedFloorID
            {
                get
                {
                    if (AssignedViewModel == null)
                        return null;
                    return AssignedViewModel.Model.FloorID;
                }
            }

            public FloorRecord(FloorModel model)
            {
                Debug.Assert(model != null);
                ImportedModel = model;
                AssignedViewModel = null;
            }
        }

        #endregion

        #region private fields

        /// <summary>
        /// Dictionary of (importedSystemID, systemRecord) pairs.
        /// </summary>
        private readonly Dictionary<Guid, SystemRecord> _systems;

        /// <summary>
        /// Dictionary of (importedNetworkDeviceID, networkDeviceRecord) pairs.
        /// </summary>
        private readonly Dictionary<Guid, NetworkDeviceRecord> _networkDevices;

        /// <summary>
        /// Dictionary of (importedchildDeviceID, childDeviceRecord) pairs.
        /// </summary>
        private readonly Dictionary<Guid, ChildDeviceRecord> _childDevices;

        /// <summary>
        /// Dictionary of (importedBuildingID, buildingRecord) pairs.
        /// </summary>
        private readonly Dictionary<Guid, BuildingRecord> _buildings;

        /// <summary>
        /// Dictionary of (importedFloorID, floorRecord) pairs.
        /// </summary>
        private readonly Dictionary<Guid, FloorRecord> _floors;
        
        #endregion

        #region properties, indexers

        /// <summary>
        /// Imported site record (only one allowed).
        /// </summary>
        public SiteRecord Site { get; private set; }

        /// <summary>
        /// Collection of system records.
        /// </summary>
        public IEnumerable<SystemRecord> Systems { get { return _systems.Values; } }
        
        /// <summary>
        /// Collection of network device records.
        /// </summary>
        public IEnumerable<NetworkDeviceRecord> NetworkDevices { get { return _networkDevices.Values; } }

        /// <summary>
        /// Collection of child device records.
        /// </summary>
        public IEnumerable<ChildDeviceRecord> ChildDevices { get { return _childDevices.Values; } }

        /// <summary>
        /// Collection of building records.
        /// </summary>
        public IEnumerable<BuildingRecord> Buildings { get { return _buildings.Values; } }

        /// <summary>
        /// Collection of floor records.
        /// </summary>
        public IEnumerable<FloorRecord> Floors { get { return _floors.Values; } }

        #endregion

        #region constructor

        /// <summary>
        /// Default constructor. Initializes entities with an empty record map.
        /// </summary>
        public DatabaseMap()
        {
            _systems = new Dictionary<Guid, SystemRecord>();
            _networkDevices = new Dictionary<Guid, NetworkDeviceRecord>();
            _childDevices = new Dictionary<Guid, ChildDeviceRecord>();
            _floors = new Dictionary<Guid, FloorRecord>();
            _buildings = new Dictionary<Guid, BuildingRecord>();
        }
        
        #endregion

        #region methods

        /// <summary>
        /// Clear the record map.
        /// </summary>
        public void Clear()
        {
            Site = null;
            _systems.Clear();
            _networkDevices.Clear();
            _childDevices.Clear();
            _floors.Clear();
            _buildings.Clear();
        }

        /// <summary>
        /// Add a site model (read from file) and associate a new record to it
        /// </summary>
        /// <param name="site">The site model to be added.</param>
        public void AddSiteModel(SiteModel site)
        {
            Debug.Assert(site != null);
            if (!site.GUID.HasValue)
                throw new ArgumentException("Invalid site GUID");

            var record = new SiteRecord(site);
            Site = record;
        }

        /// <summary>
        /// Add a system model (read from file) and associate a new record to it
        /// </summary>
        /// <param name="system">The system model to be added.</param>
        public void AddSystemModel(SystemModel system,
                                   DiscoveryDataModel discoveryData,
                                   IEnumerable<NetworkDeviceLinkModel> deniedLinks,
                                   byte[,] linkIndexTable)
        {
            Debug.Assert(system != null);
            if (!system.GUID.HasValue)
                throw new ArgumentException("Invalid system GUID");

            var record = new SystemRecord(system, discoveryData, deniedLinks, linkIndexTable);
            _systems.Add(system.GUID.Value, record);
        }

        /// <summary>
        /// Add a network device model (read from file) and associate a new record to it
        /// </summary>
        /// <param name="networkDevice">The network device model to be added.</param>
        public void AddNetworkDeviceModel(NetworkDeviceModel networkDevice)
        {
            Debug.Assert(networkDevice != null);
            if (!networkDevice.GUID.HasValue)
                throw new ArgumentException("Invalid network device GUID");

            var record = new NetworkDeviceRecord(networkDevice);
            _networkDevices.Add(networkDevice.GUID.Value, record);
        }

        /// <summary>
        /// Add multiple network device models (read from file) and associate an
        /// individual record to each one.
        /// </summary>
        /// <param name="networkDevices">The collection of network device models to be added.</param>
        public void AddNetworkDeviceModels(IEnumerable<NetworkDeviceModel> networkDevices)
        {
            Debug.Assert(networkDevices != null);
            foreach (var networkDevice in networkDevices)
            {
                AddNetworkDeviceModel(networkDevice);
            }
        }

        /// <summary>
        /// Add a child device model (read from file) and associate a new record to it
        /// </summary>
        /// <param name="childDevice">The child device model to be added.</param>
        public void AddChildDeviceModel(ChildDeviceModel childDevice)
        {
            Debug.Assert(childDevice != null);
            if (!childDevice.GUID.HasValue)
                throw new ArgumentException("Invalid child device GUID");

            var record = new ChildDeviceRecord(childDevice);
            _childDevices.Add(childDevice.GUID.Value, record);
        }

        /// <summary>
        /// Add multiple child device models (read from file) and associate an
        /// individual record to each one.
        /// </summary>
        /// <param name="childDevices">The collection of child device models to be added.</param>
        public void AddChildDeviceModels(IEnumerable<ChildDeviceModel> childDevices)
        {
            Debug.Assert(childDevices != null);
            foreach (var childDevice in childDevices)
            {
                AddChildDeviceModel(childDevice);
            }
        }

        /// <summary>
        /// Add a building model (read from file) and associate a new record to it
        /// </summary>
        /// <param name="building">The building model to be added.</param>
        public void AddBuildingModel(BuildingModel building)
        {
            Debug.Assert(building != null);
            if (!building.GUID.HasValue)
                throw new ArgumentException("Invalid building GUID");

            var record = new BuildingRecord(building);
            _buildings.Add(building.GUID.Value, record);
        }

        /// <summary>
        /// Add multiple building models (read from file) and associate an
        /// individual record to each one.
        /// </summary>
        /// <param name="buildings">The collection of building models to be added.</param>
        public void AddBuildingModels(IEnumerable<BuildingModel> buildings)
        {
            Debug.Assert(buildings != null);
            foreach (var building in buildings)
            {
                AddBuildingModel(building);
            }
        }

        /// <summary>
        /// Add a floor model (read from file) and associate a new record to it
        /// </summary>
        /// <param name="floor">The floor model to be added.</param>
        public void AddFloorModel(FloorModel floor)
        {
            Debug.Assert(floor != null);
            if (!floor.GUID.HasValue)
                throw new ArgumentException("Invalid floor GUID");

            var record = new FloorRecord(floor);
            _floors.Add(floor.GUID.Value, record);
        }

        /// <summary>
        /// Add multiple floor models (read from file) and associate an
        /// individual record to each one.
        /// </summary>
        /// <param name="floors">The collection of floor models to be added.</param>
        public void AddFloorModels(IEnumerable<FloorModel> floors)
        {
            Debug.Assert(floors != null);
            foreach (var floor in floors)
            {
                AddFloorModel(floor);
            }
        }

        /// <summary>
        /// Assign site view model to the site record.
        /// </summary>
        /// <param name="siteVM">The site view model to be assigned.</param>
        public void SetSiteViewModel(SiteViewModel siteVM)
        {
            Debug.Assert(siteVM != null);
            if (Site == null)
                throw new InvalidOperationException("Invalid site");
            if (Site.ImportedModel.GUID != siteVM.Model.GUID)
                throw new ArgumentOutOfRangeException("Invalid site GUID");

            Site.AssignedViewModel = siteVM;
        }

        /// <summary>
        /// Given a system view model, assign it to the corresponding system record
        /// having the same importedSystemID as the view model. If none is found, throw.
        /// </summary>
        /// <param name="systemVM">The system view model to be assigned.</param>
        public void SetSystemViewModel(SystemViewModel systemVM)
        {
            Debug.Assert(systemVM != null);
            SystemRecord systemRecord;
            if (!_systems.TryGetValue(systemVM.Model.GUID.Value, out systemRecord))
                throw new ArgumentOutOfRangeException("Invalid system GUID");

            systemRecord.AssignedViewModel = systemVM;
        }

        /// <summary>
        /// Given a network device view model, assign it to the corresponding network device record
        /// having the same importedNetworkDeviceID as the view model. If none is found, throw.
        /// </summary>
        /// <param name="deviceVM">The network device view model to be assigned.</param>
        public void SetNetworkDeviceViewModel(NetworkDeviceViewModel deviceVM)
        {
            Debug.Assert(deviceVM != null);
            NetworkDeviceRecord deviceRecord;
            if (!_networkDevices.TryGetValue(deviceVM.Model.GUID.Value, out deviceRecord))
                throw new ArgumentOutOfRangeException("Invalid network device GUID");

            deviceRecord.AssignedViewModel = deviceVM;
        }

        /// <summary>
        /// Given a child device view model, assign it to the corresponding child device record
        /// having the same importedChildDeviceID as the view model. If none is found, throw.
        /// </summary>
        /// <param name="deviceVM">The child device view model to be assigned.</param>
        public void SetChildDeviceViewModel(ChildDeviceViewModel deviceVM)
        {
            Debug.Assert(deviceVM != null);
            ChildDeviceRecord deviceRecord;
            if (!_childDevices.TryGetValue(deviceVM.Model.GUID.Value, out deviceRecord))
                throw new ArgumentOutOfRangeException("Invalid child device GUID");

            deviceRecord.AssignedViewModel = deviceVM;
        }

        /// <summary>
        /// Given a building view model, assign it to the corresponding building record
        /// having the same importedBuildingID as the view model. If none is found, throw.
        /// </summary>
        /// <param name="buildingVM">The building view model to be assigned.</param>
        public void SetBuildingViewModel(BuildingViewModel buildingVM)
        {
            Debug.Assert(buildingVM != null);
            BuildingRecord buildingRecord;
            if (!_buildings.TryGetValue(buildingVM.Model.GUID.Value, out buildingRecord))
                throw new ArgumentOutOfRangeException("Invalid building GUID");

            buildingRecord.AssignedViewModel = buildingVM;
        }

        /// <summary>
        /// Given a floor view model, assign it to the corresponding floor record
        /// having the same importedFloorID as the view model. If none is found, throw.
        /// </summary>
        /// <param name="floorVM">The floor view model to be assigned.</param>
        public void SetFloorViewModel(FloorViewModel floorVM)
        {
            Debug.Assert(floorVM != null);
            FloorRecord floorRecord;
            if (!_floors.TryGetValue(floorVM.Model.GUID.Value, out floorRecord))
                throw new ArgumentOutOfRangeException("Invalid floor GUID");

            floorRecord.AssignedViewModel = floorVM;
        }

        /// <summary>
        /// Adjust also the record's BuildingID (if possible) before client code propagates this assignment
        /// </summary>
        public IEnumerable<FloorViewModel> AdjustFloorIdentifiers()
        {
            var floors = new List<FloorViewModel>();

            int? building_id = null;

            if (Buildings.Count() == 1)
            { building_id = Buildings.Select(r => r.AssignedBuildingID.Value).First(); }

            foreach (var record in Floors)
            {
                if (record.ImportedBuildingID.HasValue)
                    record.AssignedViewModel.BuildingID = Buildings.Where(r => r.ImportedBuildingID == record.ImportedBuildingID.Value)
                                                                   .Select(r => r.AssignedBuildingID.Value)
                                                                   .First();

                else
                    record.AssignedViewModel.BuildingID = building_id;

                floors.Add(record.AssignedViewModel);
            }

            return floors.Count > 0 ? floors : null;
        }

        /// <summary>
        /// Adjust identifier of network device as reassigned above for floors
        /// </summary>
        public IEnumerable<NetworkDeviceViewModel> AdjustNetworkDeviceIdentifiers()
        {
            var networkDevices = new List<NetworkDeviceViewModel>();

            foreach (var record in NetworkDevices)
            {
                if (record.ImportedFloorID.HasValue)
                {
                    record.AssignedViewModel.Properties.FloorID = Floors.Where(r => r.ImportedFloorID == record.ImportedFloorID.Value)
                                                                        .Select(r => r.AssignedFloorID.Value)
                                                                        .First();

                    networkDevices.Add(record.AssignedViewModel);
                }
            }

            return networkDevices.Count > 0 ? networkDevices : null;
        }

        /// <summary>
        /// Adjust identifier of child device as reassigned above for floors, and for
        /// networke devices as well (in case of attached childs)
        /// </summary>
        public IEnumerable<ChildDeviceViewModel> AdjustChildDeviceIdentifiers()
        {
            var childDevices = new List<ChildDeviceViewModel>();

            foreach (var record in ChildDevices)
            {
                bool checkAssign = false;

                if (record.ImportedNetworkDeviceID.HasValue)
                {
                    record.AssignedViewModel.Properties.NetworkDeviceID = NetworkDevices.Where(r => r.ImportedNetworkDeviceID == record.ImportedNetworkDeviceID.Value)
                                                                                        .Select(r => r.AssignedNetworkDeviceID.Value)
                                                                                        .First();

                    checkAssign = true;
                }

                if (record.ImportedFloorID.HasValue)
                {
                    record.AssignedViewModel.Properties.FloorID = Floors.Where(r => r.ImportedFloorID == record.ImportedFloorID.Value)
                                                                        .Select(r => r.AssignedFloorID.Value)
                                                                        .First();

                    checkAssign = true;
                }

                if (checkAssign)
                {
                    childDevices.Add(record.AssignedViewModel);
                }
            }

            return childDevices.Count > 0 ? childDevices : null;
        }

        /// <summary>
        /// If records with importedSystemID that match the specified system view model,
        /// adjust imported NetworkDeviceIDs of all network device links and re-build a 
        /// collection of view models to be added to the specified system. 
        /// </summary>
        /// <param name="systemVM">The system view model the links belong to.</param>
        public IEnumerable<NetworkDeviceLinkViewModel> AdjustNetworkDeviceDeniedLinks(SystemViewModel systemVM)
        {
            Debug.Assert(systemVM != null);
            SystemRecord systemRecord;
            if (!_systems.TryGetValue(systemVM.Model.GUID.Value, out systemRecord))
                throw new ArgumentOutOfRangeException("Invalid system GUID");

            var newDeniedLinks = new List<NetworkDeviceLinkViewModel>();

            foreach (var linkModel in systemRecord.ImportedDeniedLinks)
            {
                var sourceNetworkDeviceID = NetworkDevices.Where(r => r.ImportedNetworkDeviceID == linkModel.SourceNetworkDeviceID)
                                                          .Select(r => r.AssignedNetworkDeviceID.Value)
                                                          .First();

                var targetNetworkDeviceID = NetworkDevices.Where(r => r.ImportedNetworkDeviceID == linkModel.TargetNetworkDeviceID)
                                                          .Select(r => r.AssignedNetworkDeviceID.Value)
                                                          .First();

                var newLinkViewModel = new NetworkDeviceLinkViewModel(systemVM, sourceNetworkDeviceID, targetNetworkDeviceID, true);

                newDeniedLinks.Add(newLinkViewModel);
            }

            return newDeniedLinks;
        }
        
        #endregion
    }
}
