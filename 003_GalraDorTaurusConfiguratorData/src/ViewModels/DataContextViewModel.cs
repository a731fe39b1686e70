/*
 * Keeps in-memory view-model collections for sites, systems, buildings, floors, devices and
 * network links in step with an IModelPersistenceService. Most mutating methods write through the
 * service first. Many then stamp the owning site's LastModificationDateTime and persist the site,
 * and finally change the private NotifiableCollection whose read-only wrapper is exposed for
 * binding. Setting CurrentSite runs LoadSiteData, which refills every site-scoped collection, so
 * LoadData or CreateSite must run before those collections hold anything. Query methods mostly
 * filter the cached collections, while counts, link index tables and discovery data are read from
 * the service.
 */
using GalraDor.TaurusConfigurator.Data.DataTypes;
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Data.Definitions;
using GalraDor.TaurusConfigurator.Data.Models;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes.NetworkDevices;
using GalraDor.TaurusConfigurator.Data.ViewModels.DataTypes;
using GalraDor.TaurusConfigurator.Data.ViewModels.NetworkDevices;
using GalraDor.TaurusConfigurator.Shared;

using CommunityToolkit.Mvvm.ComponentModel;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace GalraDor.TaurusConfigurator.Data.ViewModels
{
    /// <summary>
    /// Manages View Model classes and the persistence service.
    /// </summary>
    public class DataContextViewModel : ObservableObject
    {

        /// <summary>
        /// Assigned once in the constructor. Methods that change stored data call it before they
        /// touch the matching collection, so a service exception leaves the in-memory collections
        /// unchanged.
        /// </summary>
        private readonly Models.IModelPersistenceService _modelPS;

        /// <summary>
        /// Backing store for Sites. Only this class adds or removes items; views see it through the
        /// read-only wrapper.
        /// </summary>
        private readonly NotifiableCollection<SiteViewModel> _sites;
        /// <summary>
        /// Gets the collection of Sites created on current database.
        /// </summary>
        public ReadOnlyNotifiableCollection<SiteViewModel> Sites { get; private set; }

        /// <summary>
        /// Backing field read by the CurrentSite setter's guard. The constructor's null assignment
        /// therefore finds it already null and skips loading.
        /// </summary>
        private SiteViewModel _currentSite;
        /// <summary>
        /// Gets/Sets the current Site whose data is loaded and displayed.
        /// </summary>
        public SiteViewModel CurrentSite
        {
            get => _currentSite;
            set
            {
                // Reference comparison. Assigning the instance that is already selected neither
                // reloads data nor raises PropertyChanged.
                if (_currentSite != value)
                {
                    _currentSite = value;

                    // Data is reloaded before PropertyChanged fires, so handlers of CurrentSite
                    // find Systems, Floors, Devices and the link collections already refilled for
                    // the new site.
                    LoadSiteData(CurrentSite);

                    OnPropertyChanged(nameof(CurrentSite));
                }
            }
        }



        /// <summary>
        /// Holds every system of the current site, refilled by LoadSiteData and extended by
        /// CreateSystem whatever site is passed to it.
        /// </summary>
        private readonly NotifiableCollection<SystemViewModel> _systems;
        /// <summary>
        /// Gets the collections of System created on the current Site.
        /// </summary>
        public ReadOnlyNotifiableCollection<SystemViewModel> Systems { get; private set; }



        /// <summary>
        /// Floors of the current site. DeleteFloor relies on its count to keep at least one floor.
        /// </summary>
        private readonly NotifiableCollection<FloorViewModel> _floors;
        /// <summary>
        /// Gets the collection of Floors created on the current Site.
        /// </summary>
        public ReadOnlyNotifiableCollection<FloorViewModel> Floors { get; private set; }

        /// <summary>
        /// Buildings of the current site. DeleteFloor takes its first item as the home of a
        /// replacement floor.
        /// </summary>
        private readonly NotifiableCollection<BuildingViewModel> _buildings;
        /// <summary>
        /// Gets the collection of Buildings created on the current Site.
        /// </summary>
        public ReadOnlyNotifiableCollection<BuildingViewModel> Buildings { get; private set; }



        /// <summary>
        /// Each network device view model here also sits in _devices, so every add or remove below
        /// touches both collections.
        /// </summary>
        private readonly NotifiableCollection<NetworkDeviceViewModel> _networkDevices;
        /// <summary>
        /// Gets the collection of NetworkDevices created on the current Site.
        /// </summary>
        public ReadOnlyNotifiableCollection<NetworkDeviceViewModel> NetworkDevices { get; private set; }

        /// <summary>
        /// Each child device view model here also sits in _devices. Unassigned children have a null
        /// ExpanderNumber.
        /// </summary>
        private readonly NotifiableCollection<ChildDeviceViewModel> _childDevices;
        /// <summary>
        /// Gets the collection of ChildDevices created on the current Site.
        /// </summary>
        public ReadOnlyNotifiableCollection<ChildDeviceViewModel> ChildDevices { get; private set; }

        /// <summary>
        /// Union of network and child devices. LoadSiteData fills it per system: network devices
        /// first, then child devices. Its order decides which device becomes selected after loads
        /// and deletes.
        /// </summary>
        private readonly NotifiableCollection<DeviceViewModel> _devices;
        /// <summary>
        /// Gets the collection of Devices created on the current Site.
        /// </summary>
        public ReadOnlyNotifiableCollection<DeviceViewModel> Devices { get; private set; }

        /// <summary>
        /// Backing field of the selection; after deletes it is reassigned from the last item of
        /// _devices, or null when that collection is empty.
        /// </summary>
        private DeviceViewModel _currentDevice;
        /// <summary>
        /// Gets/Sets the current Device whose properties are displayed.
        /// </summary>
        public DeviceViewModel CurrentDevice
        {
            get => _currentDevice;
            // SetProperty raises PropertyChanged only when the new value differs from the stored
            // one.
            set => SetProperty(ref _currentDevice, value);
        }



        /// <summary>
        /// Not read from the service. LoadSiteData derives it from the routing tables of the loaded
        /// network devices, and ReplaceNetworkDeviceLinks swaps one system's part in memory.
        /// </summary>
        private readonly NotifiableCollection<NetworkDeviceLinkViewModel> _networkLinks;
        /// <summary>
        /// Gets the collection of NetworkLinks created on the current Site.
        /// </summary>
        public ReadOnlyNotifiableCollection<NetworkDeviceLinkViewModel> NetworkLinks { get; private set; }



        /// <summary>
        /// Loaded from the service per system. Its items are built with the denied flag set to
        /// true.
        /// </summary>
        private readonly NotifiableCollection<NetworkDeviceLinkViewModel> _deniedNetworkLinks;
        /// <summary>
        /// Gets the collection of Denied NetworkLinks added on the current Site.
        /// </summary>
        public ReadOnlyNotifiableCollection<NetworkDeviceLinkViewModel> DeniedNetworkLinks { get; private set; }



        /// <summary>
        /// Backing field for IsSelectionEnabled; the constructor sets it to true.
        /// </summary>
        private bool _isSelectionEnabled;
        /// <summary>
        /// Gets/Sets the flag that enables the selection of rows on the DataGrid.
        /// </summary>
        public bool IsSelectionEnabled
        {
            get => _isSelectionEnabled;
            set => SetProperty(ref _isSelectionEnabled, value);
        }



        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="modelPS">The persistence service.</param>
        public DataContextViewModel(Models.IModelPersistenceService modelPS)
        {
            // Checked only in Debug builds. In Release a null service is stored and fails at its
            // first use.
            Debug.Assert(modelPS != null);

            _modelPS = modelPS;

            _sites = new NotifiableCollection<SiteViewModel>();
            Sites = new ReadOnlyNotifiableCollection<SiteViewModel>(_sites);
            // Has no effect: _currentSite is already null, so the guard skips LoadSiteData. The
            // other site collections are only created below, so the guard is what keeps this
            // assignment from touching a null field.
            CurrentSite = null;

            _systems = new NotifiableCollection<SystemViewModel>();
            Systems = new ReadOnlyNotifiableCollection<SystemViewModel>(_systems);

            _floors = new NotifiableCollection<FloorViewModel>();
            Floors = new ReadOnlyNotifiableCollection<FloorViewModel>(_floors);

            _buildings = new NotifiableCollection<BuildingViewModel>();
            Buildings = new ReadOnlyNotifiableCollection<BuildingViewModel>(_buildings);

            _networkDevices = new NotifiableCollection<NetworkDeviceViewModel>();
            NetworkDevices = new ReadOnlyNotifiableCollection<NetworkDeviceViewModel>(_networkDevices);

            _childDevices = new NotifiableCollection<ChildDeviceViewModel>();
            ChildDevices = new ReadOnlyNotifiableCollection<ChildDeviceViewModel>(_childDevices);

            _devices = new NotifiableCollection<DeviceViewModel>();
            Devices = new ReadOnlyNotifiableCollection<DeviceViewModel>(_devices);
            // Already null, so SetProperty raises no notification here.
            CurrentDevice = null;

            _networkLinks = new NotifiableCollection<NetworkDeviceLinkViewModel>();
            NetworkLinks = new ReadOnlyNotifiableCollection<NetworkDeviceLinkViewModel>(_networkLinks);

            _deniedNetworkLinks = new NotifiableCollection<NetworkDeviceLinkViewModel>();
            DeniedNetworkLinks = new ReadOnlyNotifiableCollection<NetworkDeviceLinkViewModel>(_deniedNetworkLinks);

            // Row selection starts enabled.
            IsSelectionEnabled = true;
        }

        /// <summary>
        /// Rebuilds the site list from the service and selects the first site, which loads that
        /// site's data. Each call wraps fresh SiteViewModel instances, so the new selection never
        /// equals the old one by reference and the reload always runs when a site exists.
        /// </summary>
        public void LoadData()
        {
            _sites.Clear();

            var sites = GetSites();

            // GetSites returns a List, so Count() and First() do not query the service again.
            if (sites.Count() > 0)
            {
                _sites.AddRange(sites);

                CurrentSite = sites.First();
            }
            else
            {
                // When there are no sites, per-site collections are cleared only if a site was
                // selected before, because the setter ignores a null-to-null assignment.
                CurrentSite = null;
            }
        }

        /// <summary>
        /// Refills all site-scoped collections in a fixed order. Systems are read first and reused
        /// for device and denied-link loading. Network links are derived only after NetworkDevices
        /// has been filled, because they come from those devices' routing tables.
        /// </summary>
        private void LoadSiteData(SiteViewModel site)
        {
            _systems.Clear();

            // Stays null when no site is selected, which later skips both device loading and
            // denied-link loading.
            IEnumerable<SystemViewModel> systems = null;
            if (site != null)
            {
                systems = GetSystems(site);

                if (systems.Count() > 0)
                {
                    _systems.AddRange(systems);
                }
            }

            // Buildings are loaded after systems and before floors. GetBuildings asserts a
            // non-null site but also guards against it.
            _buildings.Clear();
            if (site != null)
            {
                var buildings = GetBuildings(site);

                if (buildings.Count() > 0)
                {
                    _buildings.AddRange(buildings);
                }
            }

            _floors.Clear();
            if (site != null)
            {
                var floors = GetFloors(site);

                if (floors.Count() > 0)
                {
                    _floors.AddRange(floors);
                }
            }

            // All three device collections and the selection are reset together, so they never mix
            // devices of two sites.
            _networkDevices.Clear();
            _childDevices.Clear();
            _devices.Clear();
            CurrentDevice = null;
            if (systems != null)
            {
                var networkDevices = new List<NetworkDeviceViewModel>();
                var childDevices = new List<ChildDeviceViewModel>();
                var devices = new List<DeviceViewModel>();

                // For each system, network devices are gathered before child devices. With systems
                // S1 and S2 the combined order is S1 network, S1 child, S2 network, S2 child.
                foreach (var system in systems)
                {
                    var networkDevicesSub = GetNetworkDevices2(system);
                    if (networkDevicesSub.Count() > 0)
                    {
                        networkDevices.AddRange(networkDevicesSub);
                        devices.AddRange(networkDevicesSub);
                    }

                    var childDevicesSub = GetChildDevices(system);
                    if (childDevicesSub.Count() > 0)
                    {
                        childDevices.AddRange(childDevicesSub);
                        devices.AddRange(childDevicesSub);
                    }
                }

                // Typed collections are filled even when empty lists were gathered; AddRange of
                // nothing leaves them empty.
                _networkDevices.AddRange(networkDevices);
                _childDevices.AddRange(childDevices);

                // Under that order the selected device is the first network device of the first
                // system that has any devices, or that system's first child device when it has no
                // network devices.
                if (devices.Count > 0)
                {
                    _devices.AddRange(devices);

                    // The first loaded device becomes the selection. When a site has no devices,
                    // CurrentDevice stays null.
                    CurrentDevice = devices.First();
                }
            }

            _networkLinks.Clear();
            if (site != null)
            {
                // Reads the public NetworkDevices wrapper, which now reflects the devices just
                // added, so this step must stay after the device loop.
                var networkLinks = NetworkDeviceLinkViewModelHelper.GetNetworkLinksFromRoutingTables(NetworkDevices);
                _networkLinks.AddRange(networkLinks);
            }

            _deniedNetworkLinks.Clear();
            // A non-null systems implies a non-null site; both checks are kept together.
            if (site != null && systems != null)
            {
                foreach (var system in systems)
                {
                    var networkDeviceDeniedLinks = GetNetworkDeviceDeniedLinks(system);
                    _deniedNetworkLinks.AddRange(networkDeviceDeniedLinks);
                }
            }
        }

        /// <summary>
        /// Gets the current DatabaseVersion
        /// </summary>
        public int GetDatabaseVersion()
        {
            // Passes straight through to the service; nothing is cached.
            return _modelPS.GetDatabaseVersion();
        }

        /// <summary>
        /// Delegates by SiteID; the site must not be null.
        /// </summary>
        public IList<RadioChannelOccurrencies> GetNetworkChannelAOccurrencies(SiteViewModel site)
        {
            Debug.Assert(site != null);

            return _modelPS.GetNetworkChannelAOccurrencies(site.SiteID);
        }

        /// <summary>
        /// Same delegation as the network channel query, for the field channel.
        /// </summary>
        public IList<RadioChannelOccurrencies> GetFieldChannelAOccurrencies(SiteViewModel site)
        {
            Debug.Assert(site != null);

            return _modelPS.GetFieldChannelAOccurrencies(site.SiteID);
        }

        /// <summary>
        /// Materialises every stored site into a new list of view models in the order the service
        /// returns them.
        /// </summary>
        private IEnumerable<SiteViewModel> GetSites()
        {
            // Conversion of a Model entity (SiteModel) to its corresponding View Model class (SiteViewModel)
            List<SiteViewModel> ret = new List<SiteViewModel>();

            IEnumerable<SiteModel> sites = _modelPS.GetSites();
            foreach (var site in sites)
            {
                SiteViewModel vm = new SiteViewModel(site);
                ret.Add(vm);
            }

            return ret;
        }

        /// <summary>
        /// Persists a new site through the service, appends it to Sites and makes it current. The
        /// setter then loads its data, so the site-scoped collections reflect whatever the service
        /// holds for it, normally nothing until a system, building and floor are created.
        /// </summary>
        public SiteViewModel CreateSite()
        {
            var site = _modelPS.CreateSite();

            // Conversion of a Model entity (SiteModel) to its corresponding View Model class (SiteViewModel)
            SiteViewModel siteVM = new SiteViewModel(site);

            _sites.Add(siteVM);
            CurrentSite = siteVM;

            return siteVM;
        }

        /// <summary>
        /// Persists the site's model, then asks _sites to signal an update for the same instance so
        /// bound views refresh.
        /// </summary>
        public void UpdateSite(SiteViewModel site)
        {
            Debug.Assert(site != null);

            _modelPS.UpdateSite(site.Model);

            _sites.TryNotifyItemUpdate(site);
        }


        /// <summary>
        /// Deletes a site in the service first. When it was the only site, a replacement site is
        /// made and selected first, with one system and one building that holds one floor. The
        /// deleted site is then dropped from the collection and the last remaining site becomes
        /// current.
        /// </summary>
        public void DeleteSite(SiteViewModel site)
        {
            Debug.Assert(site != null);

            _modelPS.DeleteSite(site.Model);

            // Counted before removal, so a count of 1 means the site being deleted is the only one
            // left.
            if (Sites.Count == 1)
            {
                // Example with one site A: CreateSite adds B (count 2) and selects it. The system,
                // building and floor are then added under B, A is removed, and LastOrDefault
                // returns B. The setter sees the same instance and skips another reload.
                SiteViewModel newSite = CreateSite();
                CreateSystem(newSite);
                var defaultBuilding = CreateBuilding(newSite);
                CreateFloor(newSite, defaultBuilding);
            }

            // Matched by SiteID rather than by reference, so a different instance carrying the
            // same ID is found. First throws when no site matches.
            var siteVM = _sites.Where(s => s.SiteID == site.SiteID).First();

            _sites.Remove(siteVM);

            // With sites A, B, C, current A, and B deleted, C becomes current and its data loads.
            // When the last site is already current nothing reloads.
            CurrentSite = _sites.LastOrDefault();
        }



        /// <summary>
        /// Wraps each stored system of the site in a SystemViewModel tied to that site view model.
        /// A null site yields an empty list.
        /// </summary>
        private IEnumerable<SystemViewModel> GetSystems(SiteViewModel site)
        {
            // Conversion of a Model entity (SystemModel) to its corresponding View Model class (SystemViewModel)
            List<SystemViewModel> ret = new List<SystemViewModel>();

            if (site != null)
            {
                IEnumerable<SystemModel> systems = _modelPS.GetSystems(site.Model);

                foreach (var system in systems)
                {
                    SystemViewModel vm = new SystemViewModel(site, system);
                    ret.Add(vm);
                }
            }

            return ret;
        }

        /// <summary>
        /// Persists a new system and by default stamps the site with the current UTC time and
        /// persists the site. The new view model is then appended to Systems, whichever site it
        /// belongs to.
        /// </summary>
        public SystemViewModel CreateSystem(SiteViewModel site, bool updateSiteTimestamp = true)
        {
            Debug.Assert(site != null);

            var system = _modelPS.CreateSystem(site.Model);

            if (updateSiteTimestamp)
            {
                // Creation is a change to site
                site.LastModificationDateTime = DateTime.UtcNow;
                _modelPS.UpdateSite(site.Model);
            }

            // Conversion of a Model entity (SystemModel) to its corresponding View Model class (SystemViewModel)
            SystemViewModel systemVM = new SystemViewModel(site, system);

            _systems.Add(systemVM);

            return systemVM;
        }

        /// <summary>
        /// Persists the system and optionally stamps and persists its site. The collection is then
        /// notified so bound rows refresh.
        /// </summary>
        public void UpdateSystem(SystemViewModel system, bool updateSiteTimestamp = true)
        {
            Debug.Assert(system != null);

            _modelPS.UpdateSystem(system.Model);

            if (updateSiteTimestamp)
            {
                // Modification is a change to site
                system.Site.LastModificationDateTime = DateTime.UtcNow;
                _modelPS.UpdateSite(system.Site.Model);
            }

            _systems.TryNotifyItemUpdate(system);
        }

        /// <summary>
        /// Deletes a system in the service and stamps its site. A replacement is created under
        /// CurrentSite when this was the only system. The system leaves Systems, and its cached
        /// devices leave all three device collections.
        /// </summary>
        public void DeleteSystem(SystemViewModel system)
        {
            Debug.Assert(system != null);

            _modelPS.DeleteSystem(system.Model);

            // Removing a system is a change to site
            system.Site.LastModificationDateTime = DateTime.UtcNow;
            _modelPS.UpdateSite(system.Site.Model);

            // If deleted system was the last one, a new one is created
            if (Systems.Count == 1)
            {
                CreateSystem(CurrentSite, true);
            }

            var systemVM = _systems.Where(s => s.SystemID == system.SystemID).First();

            _systems.Remove(systemVM);

            // Cascade delete should have already deleted all devices associated with the deleted system
            // Here devices are removed from the collection
            var deletedDevices = Devices.Where(d => d.System.SystemID == system.SystemID).ToList();
            if (deletedDevices.Count > 0)
            {
                _devices.RemoveRange(deletedDevices);
                foreach (var device in deletedDevices)
                {
                    // Each removed device also leaves the typed collection that matches its
                    // runtime type.
                    if (device is NetworkDeviceViewModel networkDevice)
                        _networkDevices.Remove(networkDevice);
                    else if (device is ChildDeviceViewModel childDevice)
                        _childDevices.Remove(childDevice);
                }
                // The selection moves only when it pointed at a removed device. It then becomes
                // the last remaining device, or null.
                if (deletedDevices.Contains(CurrentDevice))
                    CurrentDevice = _devices.LastOrDefault();
            }
        }



        /// <summary>
        /// Wraps each stored floor of the site in a FloorViewModel tied to that site view model.
        /// </summary>
        private IEnumerable<FloorViewModel> GetFloors(SiteViewModel site)
        {
            // Conversion of a Model entity (FloorModel) to its corresponding View Model class (FloorViewModel)
            List<FloorViewModel> ret = new List<FloorViewModel>();

            if (site != null)
            {
                IEnumerable<FloorModel> floors = _modelPS.GetFloors(site.Model);

                foreach (var floor in floors)
                {
                    FloorViewModel vm = new FloorViewModel(site, floor);
                    ret.Add(vm);
                }
            }

            return ret;
        }

        /// <summary>
        /// Persists a new floor, optionally under a building, and by default stamps the site. The
        /// wrapped floor is appended to Floors.
        /// </summary>
        public FloorViewModel CreateFloor(SiteViewModel site, BuildingViewModel building = null, bool updateSiteTimestamp = true)
        {
            Debug.Assert(site != null);

            // Both branches amount to passing the building's model, or null when no building is
            // given.
            var floor = building != null ? _modelPS.CreateFloor(site.Model, building.Model) : _modelPS.CreateFloor(site.Model, null);

            if (updateSiteTimestamp)
            {
                // Creation is a change to site
                site.LastModificationDateTime = DateTime.UtcNow;
                _modelPS.UpdateSite(site.Model);
            }

            // Conversion of a Model entity (FloorModel) to its corresponding View Model
            FloorViewModel floorVM = new FloorViewModel(site, floor);

            if (building != null)
            {
                // The view model's BuildingID is set from the given building after wrapping;
                // without a building it keeps whatever the wrapped model supplies.
                floorVM.BuildingID = building.BuildingID;
            }

            _floors.Add(floorVM);

            return floorVM;
        }

        /// <summary>
        /// Persists the floor, optionally stamps its site, then signals an item update on Floors.
        /// </summary>
        public void UpdateFloor(FloorViewModel floor, bool updateSiteTimestamp = true)
        {
            Debug.Assert(floor != null);

            _modelPS.UpdateFloor(floor.Model);

            if (updateSiteTimestamp)
            {
                // Modification is a change to site
                floor.Site.LastModificationDateTime = DateTime.UtcNow;
                _modelPS.UpdateSite(floor.Site.Model);
            }

            _floors.TryNotifyItemUpdate(floor);
        }

        /// <summary>
        /// Persists several floors and stamps the site once. The site is taken from the first
        /// floor, so all floors are expected to share one site. The sequence is enumerated up to
        /// four times, so a lazy query would run again each time.
        /// </summary>
        public void UpdateFloors(IEnumerable<FloorViewModel> floors, bool notifyCollections, bool updateSiteTimestamp = true)
        {
            Debug.Assert(floors != null);
            // Debug-only check; in Release an empty sequence makes First() below throw when the
            // site is stamped.
            Debug.Assert(floors.Count() > 0);

            foreach (var floor in floors)
            {
                _modelPS.UpdateFloor(floor.Model);
            }

            if (updateSiteTimestamp)
            {
                var site = floors.First().Site;

                // Modification is a change to site
                site.LastModificationDateTime = DateTime.UtcNow;
                _modelPS.UpdateSite(site.Model);
            }

            if (notifyCollections)
            {
                var floorList = floors.ToList();
                _floors.TryNotifyItemsUpdate(floorList);
            }
        }

        /// <summary>
        /// Deletes a floor and stamps its site. When it was the last floor, a replacement is
        /// created in the first building of CurrentSite. Devices placed on the deleted floor then
        /// have their FloorID cleared in memory; this method makes no device update call to the
        /// service.
        /// </summary>
        public void DeleteFloor(FloorViewModel floor)
        {
            Debug.Assert(floor != null);

            _modelPS.DeleteFloor(floor.Model);

            // Deleting a floor is a change to site
            floor.Site.LastModificationDateTime = DateTime.UtcNow;
            _modelPS.UpdateSite(floor.Site.Model);

            if (Floors.Count == 1)
            {
                // First() throws when Buildings is empty, so a site reaching this branch needs at
                // least one building.
                var building = Buildings.First();
                CreateFloor(CurrentSite, building);
            }

            // Removing a floor from the collection
            var floorVM = _floors.Where(f => f.FloorID == floor.FloorID).First();

            _floors.Remove(floorVM);

            // Snapshot of the devices whose FloorID equals the deleted floor, taken before their
            // FloorID is cleared below.
            var affectedDevices = Devices.Where(d => d.FloorID == floor.FloorID).ToList();
            // Devices associated to the deleted floor are reset to a default floor
            if (affectedDevices.Count > 0)
            {
                foreach (var device in affectedDevices)
                {
                    device.Properties.FloorID = null;
                }
                // One batch update notification on _devices for all affected devices; the typed
                // collections are not notified here.
                _devices.TryNotifyItemsUpdate(affectedDevices);
            }
        }



        /// <summary>
        /// Wraps each stored building of the site in a BuildingViewModel tied to that site view
        /// model.
        /// </summary>
        private IEnumerable<BuildingViewModel> GetBuildings(SiteViewModel site)
        {
            Debug.Assert(site != null);

            // Conversion of a Model entity (BuildingModel) to its corresponding View Model class (BuildingViewModel)
            List<BuildingViewModel> ret = new List<BuildingViewModel>();

            if (site != null)
            {
                IEnumerable<BuildingModel> buildings = _modelPS.GetBuildings(site.Model);

                foreach (var building in buildings)
                {
                    BuildingViewModel vm = new BuildingViewModel(site, building);
                    ret.Add(vm);
                }
            }

            return ret;
        }

        /// <summary>
        /// Persists a new building and appends it to Buildings. Unlike systems and floors, this
        /// method does not stamp the site.
        /// </summary>
        public BuildingViewModel CreateBuilding(SiteViewModel site)
        {
            Debug.Assert(site != null);

            var building = _modelPS.CreateBuilding(site.Model);

            // Conversion of a Model entity (BuildingModel) to its corresponding View Model class (BuildingViewModel)
            BuildingViewModel buildingVM = new BuildingViewModel(site, building);

            _buildings.Add(buildingVM);

            return buildingVM;
        }

        /// <summary>
        /// Deletes the building in the service and, when it was the only one, first creates a
        /// replacement under CurrentSite. It then removes the cached instance by BuildingID. Floors
        /// that referenced the building are not changed here.
        /// </summary>
        public void DeleteBuilding(BuildingViewModel building)
        {
            Debug.Assert(building != null);

            _modelPS.DeleteBuilding(building.Model);

            if (Buildings.Count == 1)
            {
                CreateBuilding(CurrentSite);
            }

            // Removing a building from the collection
            var buildingVM = _buildings.Where(b => b.BuildingID == building.BuildingID).First();

            _buildings.Remove(buildingVM);
        }

        /// <summary>
        /// Persists the building and signals an item update on Buildings, without stamping the
        /// site.
        /// </summary>
        public void UpdateBuilding(BuildingViewModel building)
        {
            Debug.Assert(building != null);

            _modelPS.UpdateBuilding(building.Model);

            _buildings.TryNotifyItemUpdate(building);
        }



        /// <summary>
        /// Count comes from the service, not from the cached Devices collection.
        /// </summary>
        public int GetDevicesCount(SystemViewModel system)
        {
            Debug.Assert(system != null);

            return _modelPS.GetDevicesCount(system.Model);
        }



        /// <summary>
        /// Reads the system's stored network devices. NetworkDeviceViewModelHelper.CreateDevice
        /// chooses the concrete view model for each one.
        /// </summary>
        private IEnumerable<NetworkDeviceViewModel> GetNetworkDevices2(SystemViewModel system)
        {
            // Conversion of a Model entity (NetworkDeviceModel) to its corresponding View Model class (NetworkDevice[Type]ViewModel)
            List<NetworkDeviceViewModel> ret = new List<NetworkDeviceViewModel>();

            if (system != null)
            {
                IEnumerable<NetworkDeviceModel> devices = _modelPS.GetNetworkDevices(system.Model);

                foreach (var device in devices)
                {
                    NetworkDeviceViewModel vm = NetworkDeviceViewModelHelper.CreateDevice(system, device);
                    ret.Add(vm);
                }
            }

            return ret;
        }

        /// <summary>
        /// Count comes from the service, not from the cached NetworkDevices collection.
        /// </summary>
        public int GetNetworkDevicesCount(SystemViewModel system)
        {
            Debug.Assert(system != null);

            return _modelPS.GetNetworkDevicesCount(system.Model);
        }

        /// <summary>
        /// Rewrites the VirtualAddress of every cached expander in the system, in ascending
        /// ExpanderNumber. Ignored expanders all get 65535. Otherwise each expander gets the first
        /// free address, recomputed per expander so earlier assignments are seen. Stored models
        /// change only when persistOnDB is true, but both collections are always notified.
        /// </summary>
        public void UpdateExpandersVirtualAddress(SystemViewModel system, bool ignored, bool persistOnDB = false)
        {
            // The filter and ordering are a lazy query over _networkDevices, evaluated once by the
            // foreach. Assigning addresses does not add or remove items, so the enumeration stays
            // valid.
            var expanders = _networkDevices.Where(d => d.System.SystemID == system.SystemID && DeviceIdentifierHelper.IsExpander(d.Identifier)).OrderBy(d => d.ExpanderNumber);

            foreach (var expander in expanders)
            {
                if (ignored)
                    expander.Properties.VirtualAddress = 65535;
                else
                    expander.Properties.VirtualAddress = GetFirstAvailableVirtualAddress(system);

                if (persistOnDB)
                    _modelPS.UpdateNetworkDevice(expander.Model);

                _networkDevices.TryNotifyItemUpdate(expander);
                _devices.TryNotifyItemUpdate(expander);
            }
        }

        /// <summary>
        /// Creates a network device for the system and applies OEM-specific defaults. It may mark
        /// existing or new expanders with 65535 depending on the coordinator. The device is added
        /// to both device collections and selected.
        /// </summary>
        public NetworkDeviceViewModel CreateNetworkDevice(SystemViewModel system, DeviceIdentifier identifier, OEMVariant oemVariant, bool autoAssignNumber, bool updateSiteTimestamp = true)
        {
            Debug.Assert(system != null);
            Debug.Assert(DeviceIdentifierHelper.GetDeviceType(identifier) == DeviceType.NetworkDevice);

            // Inserisco i valori di default dipendenti dall'OEM specifico per le proprietà presenti in DefaultValuesHelper
            if (DeviceIdentifierHelper.IsCoordinator_Vega(identifier))
            {
                var compMode = DefaultValuesHelper.GetDefaultVegaCoordinatorCompatibilityMode(identifier, oemVariant);
                if (!VegaCoordinatorCompatibilityModeHelper.HasToExposeExpandersOnLoop(compMode))
                {
                    // Runs before the new coordinator exists. The system's current expanders get
                    // 65535 in memory only, since persistOnDB is false.
                    UpdateExpandersVirtualAddress(system, true, false);
                }
            }
            // The autoAssignNumber flag is passed to the service unchanged.
            var device = _modelPS.CreateNetworkDevice(system.Model, identifier, autoAssignNumber);
            // OEM defaults overwrite the model returned by the service before it is wrapped, so
            // the view model starts with those values.
            DefaultValuesHelper.OverwriteDefaultParameters(device, oemVariant);

            if (updateSiteTimestamp)
            {
                // Creation is a change to site
                system.Site.LastModificationDateTime = DateTime.UtcNow;
                _modelPS.UpdateSite(system.Site.Model);
            }

            // Conversion of a Model entity (NetworkDeviceModel) to its corresponding View Model class (NetworkDevice[Type]ViewModel)
            NetworkDeviceViewModel deviceVM = NetworkDeviceViewModelHelper.CreateDevice(system, device);

            _networkDevices.Add(deviceVM);
            _devices.Add(deviceVM);

            // se sto creando un expander su un coordinator VEGA che non supporta la modalità degli expander sull'anello devo forzarlo ad IGNORED altrimenti viene un PI_EXPERR al PI_CHAIN
            if (DeviceIdentifierHelper.IsExpander(identifier))
            {
                // Despite its name, the flag is set in three cases: the system has no coordinator,
                // the coordinator is a Vega one whose compatibility mode does not expose expanders
                // on the loop, or the coordinator is a BridgeMCU.
                bool isCoordVegaNotSupportExpOnLoop = false;

                // Looked up in the cache, which already contains the new device; the coordinator
                // is whichever device of the system has ExpanderNumber 1.
                var coordinator = GetCoordinator(system);

                if (coordinator == null)
                {
                    isCoordVegaNotSupportExpOnLoop = true;
                }
                else
                {
                    if (coordinator.Properties is VegaCoordinatorPropertiesViewModel vegaCoordinatorProperties &&
                        !VegaCoordinatorCompatibilityModeHelper.HasToExposeExpandersOnLoop(vegaCoordinatorProperties.CompatibilityMode))
                    {
                        isCoordVegaNotSupportExpOnLoop = true;
                    }
                    else if (DeviceIdentifierHelper.IsCoordinator_BridgeMCU(coordinator.Identifier))
                    {
                        isCoordVegaNotSupportExpOnLoop = true;
                    }
                }

                if (isCoordVegaNotSupportExpOnLoop)
                {
                    // Written and persisted immediately, so the stored model carries the same
                    // value UpdateExpandersVirtualAddress uses for ignored expanders.
                    deviceVM.Properties.VirtualAddress = 65535;
                    _modelPS.UpdateNetworkDevice(deviceVM.Model);
                }
            }

            // Only network device creation moves the selection; CreateChildDevice leaves it
            // unchanged.
            CurrentDevice = deviceVM;

            return deviceVM;
        }

        /// <summary>
        /// Persists the device and optionally stamps its site through device.System.Site. When
        /// notifyCollections is true, both NetworkDevices and Devices signal the item update.
        /// </summary>
        public void UpdateNetworkDevice(NetworkDeviceViewModel device, bool notifyCollections, bool updateSiteTimestamp = true)
        {
            Debug.Assert(device != null);

            _modelPS.UpdateNetworkDevice(device.Model);

            if (updateSiteTimestamp)
            {
                // Modification is a change to site
                device.System.Site.LastModificationDateTime = DateTime.UtcNow;
                _modelPS.UpdateSite(device.System.Site.Model);
            }

            if (notifyCollections)
            {
                _networkDevices.TryNotifyItemUpdate(device);
                _devices.TryNotifyItemUpdate(device);
            }
        }

        /// <summary>
        /// Batch form of UpdateNetworkDevice: every model is persisted, the site of the first
        /// device is stamped once, and the batch is notified to both collections. The sequence is
        /// enumerated several times, so a materialised collection avoids repeated queries.
        /// </summary>
        public void UpdateNetworkDevices(IEnumerable<NetworkDeviceViewModel> devices, bool notifyCollections, bool updateSiteTimestamp = true)
        {
            Debug.Assert(devices != null);
            Debug.Assert(devices.Count() > 0);

            foreach (var device in devices)
            {
                _modelPS.UpdateNetworkDevice(device.Model);
            }

            if (updateSiteTimestamp)
            {
                var system = devices.First().System;

                // Modification is a change to site
                system.Site.LastModificationDateTime = DateTime.UtcNow;
                _modelPS.UpdateSite(system.Site.Model);
            }

            if (notifyCollections)
            {
                var deviceList = devices.ToList();
                _networkDevices.TryNotifyItemsUpdate(deviceList);

                // _devices is typed on DeviceViewModel, so a separate list of that element type is
                // built for its notification.
                var deviceList2 = devices.Select(d => (DeviceViewModel)d).ToList();
                _devices.TryNotifyItemsUpdate(deviceList2);
            }
        }

        /// <summary>
        /// Returns sourceDevice unchanged when the identifiers already match. Returns it with its
        /// identifier overwritten and persisted when the target is allowed. Returns null when the
        /// target is not allowed. Allowed targets depend on the source identifier, the
        /// coordinator's identifier (null without a coordinator) and internalRelease.
        /// </summary>
        public NetworkDeviceViewModel TryReplaceNetworkDeviceIdentifier(NetworkDeviceViewModel sourceDevice, DeviceIdentifier targetIdentifier, bool internalRelease)
        {
            NetworkDeviceViewModel replacedDevice = null;

            if (sourceDevice.Identifier == targetIdentifier)
            {
                // Source identifier and target identifier are the same, nullum decit facere
                replacedDevice = sourceDevice;
            }
            else
            {
                NetworkDeviceViewModel coordinator = GetCoordinator(sourceDevice.System);

                // List of candidate identifiers that can replace the identifier of the source device
                IEnumerable<DeviceIdentifier> allowedTargetIdentifiers = DeviceIdentifierHelper.GetReplaceableIdentifiers(sourceDevice.Identifier, coordinator?.Identifier, internalRelease);

                if (allowedTargetIdentifiers.Contains(targetIdentifier))
                {
                    sourceDevice.OverwriteIdentifier(targetIdentifier);

                    replacedDevice = sourceDevice;

                    // Persists the device and stamps the site, but passes false so the collections
                    // raise no item notification.
                    UpdateNetworkDevice(replacedDevice, false);
                }
            }

            return replacedDevice;
        }

        /// <summary>
        /// Deletes a network device in the service, stamps its site and removes the cached instance
        /// from both device collections. If the device was a Vega coordinator whose mode kept
        /// expanders off the loop, the remaining expanders get addresses reassigned. The selection
        /// then moves to the last remaining device.
        /// </summary>
        public void DeleteNetworkDevice(NetworkDeviceViewModel device)
        {
            Debug.Assert(device != null);

            _modelPS.DeleteNetworkDevice(device.Model);

            // Deleting a device is a change to site
            device.System.Site.LastModificationDateTime = DateTime.UtcNow;
            _modelPS.UpdateSite(device.System.Site.Model);

            // Found by NetworkDeviceID; First throws when the device is not cached.
            var networkDeviceVM = _networkDevices.Where(n => n.NetworkDeviceID == device.NetworkDeviceID).First();
            _networkDevices.Remove(networkDeviceVM);

            _devices.Remove(networkDeviceVM);

            // if the deleted device is an expander coordinator VEGA with CompatibilityMode (PPR 116) not supporting expander on loop so
            // some expanders may have been set internally to IGNORED so Virtual Address Table must be recalculated
            if (device.Properties is VegaCoordinatorPropertiesViewModel coordinatorVega &&
                !VegaCoordinatorCompatibilityModeHelper.HasToExposeExpandersOnLoop(coordinatorVega.CompatibilityMode))
            {
                // persistOnDB keeps its default of false, so the reassigned addresses are changed
                // in memory only.
                UpdateExpandersVirtualAddress(device.System, false);
            }

            CurrentDevice = _devices.LastOrDefault();
        }

        /// <summary>
        /// Deletes every cached network device of the system through the service and removes each
        /// from both collections. The site is stamped once at the end, even when the system had no
        /// network devices.
        /// </summary>
        public void ClearNetworkDevices(SystemViewModel system)
        {
            Debug.Assert(system != null);

            // ToList takes a snapshot so the collections can be modified inside the loop.
            List<NetworkDeviceViewModel> networkDevices = _networkDevices.Where(d => d.System.SystemID == system.SystemID).OrderBy(d => d.ExpanderNumber).ToList();

            foreach (var device in networkDevices)
            {
                _modelPS.DeleteNetworkDevice(device.Model);
                _networkDevices.Remove(device);
                _devices.Remove(device);
            }

            // Clearing site devices is a change to site
            system.Site.LastModificationDateTime = DateTime.UtcNow;
            _modelPS.UpdateSite(system.Site.Model);

            CurrentDevice = _devices.LastOrDefault();
        }

        /// <summary>
        /// Returns a lazy query over the live collection, so each enumeration reflects later
        /// additions and removals.
        /// </summary>
        public IEnumerable<NetworkDeviceViewModel> GetNetworkDevices(SystemViewModel system)
        {
            Debug.Assert(system != null);
            var networkDevices = _networkDevices.Where(n => n.System.SystemID == system.SystemID).OrderBy(n => n.ExpanderNumber);
            return networkDevices;
        }

        /// <summary>
        /// Pairs a child with the network device of the same system whose address ExpanderNumber
        /// equals the child's. Returns null when none matches.
        /// </summary>
        public NetworkDeviceViewModel GetNetworkDevice(ChildDeviceViewModel childDevice)
        {
            Debug.Assert(childDevice != null);

            // Lazy filter; FirstOrDefault stops at the first match.
            var networkDevices = _networkDevices.Where(n => n.System.SystemID == childDevice.System.SystemID && n.Address.ExpanderNumber == childDevice.ExpanderNumber);
            return networkDevices.FirstOrDefault();
        }

        /// <summary>
        /// Searches across all systems by NetworkDeviceID; returns null when absent.
        /// </summary>
        public NetworkDeviceViewModel GetNetworkDevice(int networkDeviceID)
        {
            var networkDevices = _networkDevices.Where(n => n.NetworkDeviceID == networkDeviceID);
            return networkDevices.FirstOrDefault();
        }

        /// <summary>
        /// The coordinator is the system's network device with address ExpanderNumber 1. The cast
        /// runs only on the match FirstOrDefault takes and throws InvalidCastException if that
        /// device is not a CoordinatorViewModel.
        /// </summary>
        public CoordinatorViewModel GetCoordinator(int systemID)
        {
            var coordinators = _networkDevices.Where(x => x.System.SystemID == systemID && x.Address.ExpanderNumber == 1).Select(x => (CoordinatorViewModel)x);
            return coordinators.FirstOrDefault();
        }

        /// <summary>
        /// Asserts a system, then delegates by SystemID.
        /// </summary>
        public CoordinatorViewModel GetCoordinator(SystemViewModel currentSystem)
        {
            Debug.Assert(currentSystem != null);

            return GetCoordinator(currentSystem.SystemID);
        }

        /// <summary>
        /// Reads the system's stored child devices. ChildDeviceViewModelHelper.CreateDevice chooses
        /// the concrete view model for each one.
        /// </summary>
        private IEnumerable<ChildDeviceViewModel> GetChildDevices(SystemViewModel system)
        {
            // Conversion of a Model entity (ChildDeviceModel) to its corresponding View Model class (ChildDevice[Type]ViewModel)
            List<ChildDeviceViewModel> ret = new List<ChildDeviceViewModel>();

            if (system != null)
            {
                IEnumerable<ChildDeviceModel> devices = _modelPS.GetChildDevices(system.Model);

                foreach (var device in devices)
                {
                    ChildDeviceViewModel vm = ChildDeviceViewModelHelper.CreateDevice(system, device);
                    ret.Add(vm);
                }
            }

            return ret;
        }

        /// <summary>
        /// Counts come from the service, and neither overload asserts its argument.
        /// </summary>
        public int GetChildDevicesCount(SystemViewModel system) => _modelPS.GetChildDevicesCount(system.Model);
        public int GetChildDevicesCount(NetworkDeviceViewModel networkDevice) => _modelPS.GetChildDevicesCount(networkDevice.Model);



        /// <summary>
        /// Creates a child device through the service, overwrites its defaults for the OEM variant,
        /// optionally stamps the site and adds it to both collections. CurrentDevice is left as it
        /// was.
        /// </summary>
        public ChildDeviceViewModel CreateChildDevice(SystemViewModel system, DeviceIdentifier identifier, OEMVariant oemVariant, bool updateSiteTimestamp = true)
        {
            Debug.Assert(system != null);
            Debug.Assert(DeviceIdentifierHelper.IsChildDevice(identifier));

            var device = _modelPS.CreateChildDevice(system.Model, identifier);

            DefaultValuesHelper.OverwriteDefaultParameters(device, oemVariant);

            if (updateSiteTimestamp)
            {
                // Creation is a change to site
                system.Site.LastModificationDateTime = DateTime.UtcNow;
                _modelPS.UpdateSite(system.Site.Model);
            }

            // Conversion of a Model entity (ChildDeviceModel) to its corresponding View Model class (ChildDevice[Type]ViewModel)
            ChildDeviceViewModel deviceVM = ChildDeviceViewModelHelper.CreateDevice(system, device);

            _childDevices.Add(deviceVM);
            _devices.Add(deviceVM);

            return deviceVM;
        }

        /// <summary>
        /// Persists the child device, optionally stamps its site, and notifies ChildDevices and
        /// Devices when asked.
        /// </summary>
        public void UpdateChildDevice(ChildDeviceViewModel device, bool notifyCollections, bool updateSiteTimestamp = true)
        {
            Debug.Assert(device != null);

            _modelPS.UpdateChildDevice(device.Model);

            if (updateSiteTimestamp)
            {
                // Modification is a change to site
                device.System.Site.LastModificationDateTime = DateTime.UtcNow;
                _modelPS.UpdateSite(device.System.Site.Model);
            }

            if (notifyCollections)
            {
                _childDevices.TryNotifyItemUpdate(device);
                _devices.TryNotifyItemUpdate(device);
            }
        }

        /// <summary>
        /// Batch form of UpdateChildDevice. The site is taken from the first device and stamped
        /// once. The sequence is enumerated several times.
        /// </summary>
        public void UpdateChildDevices(IEnumerable<ChildDeviceViewModel> devices, bool notifyCollections, bool updateSiteTimestamp = true)
        {
            Debug.Assert(devices != null);
            Debug.Assert(devices.Count() > 0);

            foreach (var device in devices)
            {
                _modelPS.UpdateChildDevice(device.Model);
            }

            if (updateSiteTimestamp)
            {
                var system = devices.First().System;

                // Modification is a change to site
                system.Site.LastModificationDateTime = DateTime.UtcNow;
                _modelPS.UpdateSite(system.Site.Model);
            }

            if (notifyCollections)
            {
                var deviceList = devices.ToList();
                _childDevices.TryNotifyItemsUpdate(deviceList);

                // A list typed on DeviceViewModel is built for the base collection's notification.
                var deviceList2 = devices.Select(d => (DeviceViewModel)d).ToList();
                _devices.TryNotifyItemsUpdate(deviceList2);
            }
        }



        /// <summary>
        /// Deletes the child device through the service, stamps the site and removes the cached
        /// instance from both collections. The selection then moves to the last remaining device.
        /// </summary>
        public void DeleteChildDevice(ChildDeviceViewModel device)
        {
            Debug.Assert(device != null);

            _modelPS.DeleteChildDevice(device.Model);

            // Deleting a device is a change to site
            device.System.Site.LastModificationDateTime = DateTime.UtcNow;
            _modelPS.UpdateSite(device.System.Site.Model);

            // A child is identified by both NetworkDeviceID and ChildDeviceID; First throws when
            // no cached child matches.
            var childDeviceVM = _childDevices.Where(d => d.NetworkDeviceID == device.NetworkDeviceID && d.ChildDeviceID == device.ChildDeviceID).First();
            _childDevices.Remove(childDeviceVM);

            _devices.Remove(childDeviceVM);

            CurrentDevice = _devices.LastOrDefault();
        }

        /// <summary>
        /// Deletes, through the service, every cached child of the system whose ExpanderNumber
        /// equals the network device's, in ascending DeviceNumber. The site is stamped once
        /// afterwards and the selection moves to the last remaining device.
        /// </summary>
        public void ClearChildDevices(NetworkDeviceViewModel networkDevice)
        {
            Debug.Assert(networkDevice != null);

            // Snapshot taken with ToList, because the loop removes items from the collections it
            // would otherwise be enumerating.
            List<ChildDeviceViewModel> childDevices = _childDevices.Where(d => d.System.SystemID == networkDevice.System.SystemID && d.ExpanderNumber == networkDevice.ExpanderNumber).OrderBy(d => d.DeviceNumber).ToList();

            foreach (var device in childDevices)
            {
                _modelPS.DeleteChildDevice(device.Model);
                _childDevices.Remove(device);
                _devices.Remove(device);
            }

            // Clearing site devices is a change to site
            networkDevice.System.Site.LastModificationDateTime = DateTime.UtcNow;
            _modelPS.UpdateSite(networkDevice.System.Site.Model);

            CurrentDevice = _devices.LastOrDefault();
        }

        /// <summary>
        /// The free number is computed by the service from the stored data, not from the cache.
        /// </summary>
        public byte GetFirstAvailableChildDeviceNumber(NetworkDeviceViewModel networkDevice)
        {
            Debug.Assert(networkDevice != null);

            return _modelPS.GetFirstAvailableChildDeviceNumber(networkDevice.Model);
        }

        /// <summary>
        /// Lazy query over the cache: children in the same system with the network device's
        /// ExpanderNumber, ordered by DeviceNumber.
        /// </summary>
        public IEnumerable<ChildDeviceViewModel> GetChildDevices(NetworkDeviceViewModel networkDevice)
        {
            Debug.Assert(networkDevice != null);

            var childDevices = _childDevices.Where(d => d.System.SystemID == networkDevice.System.SystemID && d.ExpanderNumber == networkDevice.ExpanderNumber).OrderBy(d => d.DeviceNumber);

            return childDevices;
        }

        /// <summary>
        /// Unassigned children are those with a null ExpanderNumber, ordered by ChildDeviceID.
        /// </summary>
        public IEnumerable<ChildDeviceViewModel> GetUnassignedChildDevices(SystemViewModel system)
        {
            Debug.Assert(system != null);

            var childDevices = _childDevices.Where(d => d.System.SystemID == system.SystemID && d.ExpanderNumber == null).OrderBy(d => d.ChildDeviceID);

            return childDevices;
        }

        /// <summary>
        /// Searches across all systems; returns null when no child has that ID.
        /// </summary>
        public ChildDeviceViewModel GetChildDevice(int childDeviceID)
        {
            var childDevices = _childDevices.Where(d => d.ChildDeviceID == childDeviceID);

            return childDevices.FirstOrDefault();
        }



        /// <summary>
        /// Lazy query over the live collection; it includes both network and child devices of the
        /// system.
        /// </summary>
        public IEnumerable<DeviceViewModel> GetDevices(SystemViewModel system)
        {
            Debug.Assert(system != null);

            var devices = _devices.Where(d => d.System.SystemID == system.SystemID);

            return devices;
        }

        /// <summary>
        /// Dispatches on the runtime type and always stamps the site. A DeviceViewModel that is
        /// neither a network nor a child device is silently skipped.
        /// </summary>
        public void UpdateDevice(DeviceViewModel device, bool notifyCollections)
        {
            Debug.Assert(device != null);

            if (device is NetworkDeviceViewModel networkDevice)
            {
                UpdateNetworkDevice(networkDevice, notifyCollections, true);
            }
            else if (device is ChildDeviceViewModel childDevice)
            {
                UpdateChildDevice(childDevice, notifyCollections, true);
            }
        }

        /// <summary>
        /// Each device goes through UpdateDevice, so the site is stamped and persisted once per
        /// device rather than once per batch.
        /// </summary>
        public void UpdateDevices(IEnumerable<DeviceViewModel> devices, bool notifyCollections)
        {
            Debug.Assert(devices != null);

            foreach (var device in devices)
            {
                UpdateDevice(device, notifyCollections);
            }
        }



        /// <summary>
        /// Gets the first available Virtual Address in the range [1, 65535] in order from 1 to 65535.
        /// </summary>
        /// <param name="systemID">The ID of current System.</param>
        /// <returns>The first available Virtual Address, or 65536 if there is no gap between the aforementioned range.</returns>
        public ushort GetFirstAvailableVirtualAddress(int systemID)
        {
            // Collects the VirtualAddress of every cached device in the system, adding the
            // coordinator's OtherVirtualAddress when redundancy is enabled.
            var addresses = Devices.Where(d => d.System.SystemID == systemID).Select(d => d.VirtualAddress).ToList();

            var coordinator = GetCoordinator(systemID);
            if (coordinator != null && coordinator.Properties.IsRedundancyEnabled)
            {
                addresses.Add(coordinator.Properties.OtherVirtualAddress);
            }

            if (addresses.Count > 0)
            {
                // After sorting, the first index i whose value is not i + 1 gives the answer.
                // Example: {1, 2, 4, 7} checks 1, 2, then expects 3, finds 4 and returns 3. A lone
                // address of 65535 returns 1.
                addresses.Sort();

                for (int i = 0; i < addresses.Count; i++)
                {
                    var virtualAddress = (ushort)(i + 1);
                    if (virtualAddress != addresses[i])
                    {
                        return virtualAddress;
                    }
                }

                // No gap found. Example: {1, 2, 3} returns 4.
                return (ushort)(addresses.Count + 1);
            }
            else
            {
                // A system with no devices and no redundant address starts at 1.
                return 1;
            }
        }

        /// <summary>
        /// Asserts a system, then delegates by SystemID.
        /// </summary>
        public ushort GetFirstAvailableVirtualAddress(SystemViewModel system)
        {
            Debug.Assert(system != null);

            return GetFirstAvailableVirtualAddress(system.SystemID);
        }



        /// <summary>
        /// Changes only the in-memory NetworkLinks and makes no service call. Links of other
        /// systems are kept in their current order and the given links for this system are appended
        /// after them. The whole collection is then replaced at once.
        /// </summary>
        public void ReplaceNetworkDeviceLinks(SystemViewModel system, IEnumerable<NetworkDeviceLinkViewModel> links)
        {
            Debug.Assert(system != null);
            Debug.Assert(links != null);

            // Copying the links collection outside the system
            List<NetworkDeviceLinkViewModel> outerLinks = NetworkLinks.Where(l => l.System.SystemID != system.SystemID).ToList();

            // Add the input links in the empty gap (ready for new links)
            outerLinks.AddRange(links);

            // Replace the inner copy of NetworkLinks collection with the one just retrieved
            _networkLinks.ReplaceRange(outerLinks);
        }



        /// <summary>
        /// Reads the system's stored denied links and wraps each with the denied flag set to true.
        /// </summary>
        private IEnumerable<NetworkDeviceLinkViewModel> GetNetworkDeviceDeniedLinks(SystemViewModel system)
        {
            Debug.Assert(system != null);

            // Conversion of a Model entity (NetworkDeviceLinkModel) to its corresponding View Model class (NetworkDeviceLinkViewModel)
            List<NetworkDeviceLinkViewModel> ret = new List<NetworkDeviceLinkViewModel>();

            IEnumerable<NetworkDeviceLinkModel> links = _modelPS.GetNetworkDeviceDeniedLinks(system.Model);
            foreach (var link in links)
            {
                NetworkDeviceLinkViewModel vm = new NetworkDeviceLinkViewModel(system, link, true);
                ret.Add(vm);
            }

            return ret;
        }

        /// <summary>
        /// Builds a denied link between two network devices and stores its model under the system.
        /// It always stamps the site, then appends the link to DeniedNetworkLinks.
        /// </summary>
        public NetworkDeviceLinkViewModel CreateNetworkDeviceDeniedLink(SystemViewModel system, NetworkDeviceViewModel sourceDevice, NetworkDeviceViewModel targetDevice)
        {
            Debug.Assert(system != null);
            Debug.Assert(sourceDevice != null);
            Debug.Assert(targetDevice != null);

            NetworkDeviceLinkViewModel vm = new NetworkDeviceLinkViewModel(system, sourceDevice, targetDevice, true);

            _modelPS.AddNetworkDeviceDeniedLink(system.Model, vm.Model);

            system.Site.LastModificationDateTime = DateTime.UtcNow;
            _modelPS.UpdateSite(system.Site.Model);

            _deniedNetworkLinks.Add(vm);

            return vm;
        }

        /// <summary>
        /// Replaces the system's stored denied links with the given ones and optionally stamps the
        /// site. The in-memory DeniedNetworkLinks is then replaced wholesale by the given links.
        /// </summary>
        public void ReplaceNetworkDeviceDeniedLinks(SystemViewModel system, IEnumerable<NetworkDeviceLinkViewModel> links, bool updateSiteTimestamp = true)
        {
            Debug.Assert(system != null);
            Debug.Assert(links != null);

            // A lazy projection, enumerated by the service when it reads the models.
            IEnumerable<NetworkDeviceLinkModel> outerLinks = links.Select(l => l.Model);

            _modelPS.ReplaceNetworkDeviceDeniedLinks(system.Model, outerLinks);

            if (updateSiteTimestamp)
            {
                // Replacing a link is a change to site
                system.Site.LastModificationDateTime = DateTime.UtcNow;
                _modelPS.UpdateSite(system.Site.Model);
            }

            _deniedNetworkLinks.ReplaceRange(links);
        }

        /// <summary>
        /// Read straight from the service; this and the other link index methods below neither
        /// stamp the site nor touch any collection.
        /// </summary>
        public byte[,] GetNetworkDeviceLinkIndexTable(SystemViewModel system)
        {
            Debug.Assert(system != null);

            return _modelPS.GetNetworkDeviceLinkIndexTable(system.Model);
        }

        public byte[] GetNetworkDeviceLinkIndexes(NetworkDeviceViewModel device)
        {
            Debug.Assert(device != null);

            return _modelPS.GetNetworkDeviceLinkIndexes(device.Model);
        }

        public byte GetLastChildDeviceLinkIndex(ChildDeviceViewModel device)
        {
            Debug.Assert(device != null);

            return _modelPS.GetLastChildDeviceLinkIndex(device.Model);
        }

        /// <summary>
        /// Asserts both arguments, then hands the whole table to the service.
        /// </summary>
        public void ReplaceNetworkDeviceLinkIndexTable(SystemViewModel system, byte[,] linkIndexTable)
        {
            Debug.Assert(system != null);
            Debug.Assert(linkIndexTable != null);

            _modelPS.ReplaceNetworkDeviceLinkIndexTable(system.Model, linkIndexTable);
        }

        public void ReplaceNetworkDeviceLinkIndexes(NetworkDeviceViewModel device, byte[] linkIndexes)
        {
            Debug.Assert(device != null);
            Debug.Assert(linkIndexes != null);

            _modelPS.ReplaceNetworkDeviceLinkIndexes(device.Model, linkIndexes);
        }



        /// <summary>
        /// Asks the service whether discovery data exists for the system.
        /// </summary>
        public bool HasDiscoveryData(SystemViewModel system)
        {
            Debug.Assert(system != null);

            return _modelPS.HasDiscoveryData(system.Model);
        }

        /// <summary>
        /// Returns null when the service has no discovery data for the system; otherwise wraps it
        /// with the system.
        /// </summary>
        public DiscoveryDataViewModel GetDiscoveryData(SystemViewModel system)
        {
            Debug.Assert(system != null);

            DiscoveryDataModel model = _modelPS.GetDiscoveryData(system.Model);

            if (model != null)
            {
                return new DiscoveryDataViewModel(system, model);
            }

            return null;
        }

        /// <summary>
        /// Persists the model held by the given view model.
        /// </summary>
        public void SetDiscoveryData(DiscoveryDataViewModel discoveryData)
        {
            Debug.Assert(discoveryData != null);

            _modelPS.SetDiscoveryData(discoveryData.Model);
        }

        /// <summary>
        /// OnPropertyChanged is protected, so this internal wrapper lets other classes in the same
        /// assembly raise PropertyChanged on this object.
        /// </summary>
        internal void RaisePropertyChanged(string propertyName)
        {
            OnPropertyChanged(propertyName);
        }


    }
}
