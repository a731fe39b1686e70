/*
 * Provides a base view model that exposes the shared data context's systems, floors, buildings,
 * devices and network links as read-only notifying wrappers, and keeps a current selection for
 * each. The constructor resolves the data context and background task service from an Autofac
 * scope and wraps each source collection with notifications off. Setting NotificationsEnabled to
 * true later subscribes the system, floor and building change handlers and switches every wrapper
 * on, so selection tracking and property notifications start only from that point. The change
 * handlers repair CurrentSystem, CurrentFloor, CurrentBuilding and CurrentDevice after adds,
 * removals and resets, and CurrentBuilding drives the building filter over floors. The remaining
 * methods are lookups and counts that default to CurrentSystem when no system is given, plus a
 * command that asks listeners to show a network map.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Windows.Data;

using Autofac;

using CommunityToolkit.Mvvm.ComponentModel;

using GalaSoft.MvvmLight.CommandWpf;

using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Data.ViewModels;
using GalraDor.TaurusConfigurator.Data.ViewModels.DataTypes;
using GalraDor.TaurusConfigurator.Data.ViewModels.NetworkDevices;

using GalraDor.TaurusConfigurator.Services;

namespace GalraDor.TaurusConfigurator.WPF.ViewModel
{
    /// <summary>
    /// Abstract; derived view models inherit the selection state, the lookups and the
    /// ShowNetworkMap command, and ObservableObject supplies the PropertyChanged plumbing.
    /// </summary>
    public abstract class BaseContextViewModel : ObservableObject, IBaseContextViewModel
    {   
        /// <summary>
        /// Resolved from the scope in the constructor; it holds the source collections and
        /// CurrentDevice, which this class reads through or forwards to rather than storing.
        /// </summary>
        protected readonly DataContextViewModel _dataContext;
        /// <summary>
        /// Resolved from the same scope in the constructor and left for derived classes to use.
        /// </summary>
        protected readonly IBackgroundTaskService _taskService;
        /// <summary>
        /// The scope given to the constructor, kept so callers and derived classes can resolve
        /// further services from it.
        /// </summary>
        public ILifetimeScope IocScope { get; private set; }



        /// <summary>
        /// Acts only when the value actually changes, so assigning the same value twice cannot
        /// attach a handler twice. Subscribing and unsubscribing stay paired: the three collection
        /// handlers attach on true and detach on false.
        /// </summary>
        public virtual bool NotificationsEnabled
        {
            get { return _notificationsEnabled; }
            set
            {
                if (_notificationsEnabled != value)
                {
                    _notificationsEnabled = value;

                    if (value)
                    {
                        if (this.Systems != null) ((INotifyCollectionChanged)this.Systems).CollectionChanged += Systems_CollectionChanged;
                        if (this.Floors != null) ((INotifyCollectionChanged)this.Floors).CollectionChanged += Floors_CollectionChanged;
                        if (this.Buildings != null) ((INotifyCollectionChanged)this.Buildings).CollectionChanged += Buildings_CollectionChanged;
                    }
                    else
                    {
                        if (this.Systems != null) ((INotifyCollectionChanged)this.Systems).CollectionChanged -= Systems_CollectionChanged;
                        if (this.Floors != null) ((INotifyCollectionChanged)this.Floors).CollectionChanged -= Floors_CollectionChanged;
                        if (this.Buildings != null) ((INotifyCollectionChanged)this.Buildings).CollectionChanged -= Buildings_CollectionChanged;
                    }

                    // All seven wrappers are switched to the same state, including the four that
                    // have no handler here, so their own change notifications follow this flag.
                    if (this.Systems != null) this.Systems.NotificationsEnabled = value;
                    if (this.Floors != null) this.Floors.NotificationsEnabled = value;
                    if (this.Buildings != null) this.Buildings.NotificationsEnabled = value;
                    if (this.NetworkDevices != null) this.NetworkDevices.NotificationsEnabled = value;
                    if (this.ChildDevices != null) this.ChildDevices.NotificationsEnabled = value;
                    if (this.Devices != null) this.Devices.NotificationsEnabled = value;
                    if (this.NetworkLinks != null) this.NetworkLinks.NotificationsEnabled = value;
                }
            }
        }
        /// <summary>
        /// Starts false, so the constructor's assignment of false is a no-op and the handlers stay
        /// detached until a caller sets true.
        /// </summary>
        private bool _notificationsEnabled;


        #region Sites
        
        /// <summary>
        /// Read straight from the data context; this class never stores the site and offers no
        /// setter for it.
        /// </summary>
        public SiteViewModel CurrentSite
        {
            get { return _dataContext.CurrentSite; }
        }

        #endregion

        #region Systems

        /// <summary>
        /// Wraps the data context's systems; its CollectionChanged is observed by
        /// Systems_CollectionChanged only while notifications are enabled.
        /// </summary>
        public ReadOnlyNotifiableCollection<SystemViewModel> Systems { get; private set; }

        public SystemViewModel CurrentSystem
        {
            get { return _currentSystem; }
            set
            {
                // Through TrySet, the change is announced only when notifications are enabled;
                // otherwise the field is written silently.
                TrySet(nameof(CurrentSystem), ref _currentSystem, value);
            }
        }
        private SystemViewModel _currentSystem;

        #region Systems event handlers

        /// <summary>
        /// Keeps CurrentSystem and CurrentDevice pointing at live items. Replace and Move actions
        /// fall through with no change.
        /// </summary>
        private void Systems_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            bool updateCurrentSystem = false;

            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                Debug.WriteLine("BaseContextViewModel: System collection - Add");

                // Only the first system among the added items is considered. An added system
                // becomes current, and the device selection restarts at the first entry of
                // Devices, or null when Devices is empty.
                SystemViewModel newSystem = e.NewItems.OfType<SystemViewModel>().First();
                if (Systems.Contains(newSystem))
                {
                    CurrentSystem = newSystem;

                    if (this.Devices.Count > 0)
                        CurrentDevice = this.Devices.First();
                    else
                        CurrentDevice = null;

                }

            }
            else if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                Debug.WriteLine("BaseContextViewModel: System collection - Remove");

                // A null CurrentSystem also triggers the repair, so removing any system while
                // nothing is selected picks one.
                if (CurrentSystem == null || e.OldItems.Contains(CurrentSystem))
                {
                    updateCurrentSystem = true;
                }

            }
            else if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                Debug.WriteLine("BaseContextViewModel: System collection - Reset");

                updateCurrentSystem = true;

            }

            // Repair step: keep CurrentSystem if it is still in Systems, else take the first; then
            // keep CurrentDevice only if Devices still contains it. For example, removing the
            // current system S2 from [S1, S2] makes S1 current. An empty Systems clears both
            // selections.
            if (updateCurrentSystem)
            {
                if (Systems.Count > 0)
                {
                    if (CurrentSystem == null || !Systems.Contains(CurrentSystem))
                    {
                        CurrentSystem = Systems.First();
                    }

                    if (CurrentDevice == null || !this.Devices.Contains(CurrentDevice))
                    {
                        if (this.Devices.Count > 0)
                            CurrentDevice = this.Devices.First();
                        else
                            CurrentDevice = null;
                    }

                }
                else
                {
                    CurrentSystem = null;
                    CurrentDevice = null;
                }
            }
        }


        #endregion

        #endregion
        #region Floors

        public ReadOnlyNotifiableCollection<FloorViewModel> Floors { get; private set; }

        /// <summary>
        /// Every read reconfigures WPF's default view of Floors, which is shared by all bindings to
        /// that same collection. As a side effect, each read moves CurrentFloor to the first
        /// visible floor.
        /// </summary>
        public ICollectionView FilteredFloors
        {
            get
            {
                var collection = CollectionViewSource.GetDefaultView(Floors);

                // Keeps only floors whose BuildingID equals the current building's. With no
                // current building the filter rejects every floor, so the view is empty. Assigning
                // Filter refreshes the view.
                collection.Filter = o =>
                {
                    bool rv = false;

                    if (CurrentBuilding != null)
                    {
                        rv = ((FloorViewModel)o).BuildingID == CurrentBuilding.BuildingID;
                    }

                    return rv;
                };

                // When the view is empty, CurrentFloor is left as it was. Otherwise the first
                // visible floor becomes current, and PropertyChanged is raised explicitly because
                // TrySet stays silent while notifications are disabled; with notifications on, the
                // event may be raised a second time.
                if (!collection.IsEmpty)
                {
                    collection.MoveCurrentToFirst();
                    var floor = collection.CurrentItem as FloorViewModel;
                    CurrentFloor = floor;
                    OnPropertyChanged(nameof(CurrentFloor));
                }

                return collection;
            }
        }

        public FloorViewModel CurrentFloor
        {
            get { return _currentFloor; }
            set
            {
                TrySet(nameof(CurrentFloor), ref _currentFloor, value);
            }
        }
        private FloorViewModel _currentFloor;

        #region Floors event handlers

        /// <summary>
        /// Repairs CurrentFloor after changes to Floors. Unlike the systems handler it does not
        /// touch CurrentDevice, and Replace and Move are ignored.
        /// </summary>
        private void Floors_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            bool updateCurrentFloor = false;

            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                Debug.WriteLine("BaseContextViewModel: Floors collection - Add");

                // An added floor becomes current only when it is the first FloorViewModel among
                // the new items and Floors contains it.
                FloorViewModel newFloor = e.NewItems.OfType<FloorViewModel>().First();
                if (Floors.Contains(newFloor))
                    CurrentFloor = newFloor;

            }
            else if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                Debug.WriteLine("BaseContextViewModel: Floors collection - Remove");

                // Only removing the current floor triggers a repair; a removal that does not
                // include the current floor changes nothing.
                if (e.OldItems.Contains(CurrentFloor))
                    updateCurrentFloor = true;

            }
            else if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                Debug.WriteLine("BaseContextViewModel: Floors collection - Reset");

                updateCurrentFloor = true;

            }

            if (updateCurrentFloor)
            {
                // Falls back to the first floor of the whole collection, not of the filtered view,
                // so the new current floor can belong to a different building.
                if (CurrentFloor == null || !Floors.Contains(CurrentFloor))
                {
                    if (Floors.Count > 0)
                        CurrentFloor = Floors.First();
                    else
                        CurrentFloor = null;
                }
            }
        }

        #endregion

        #endregion
        #region Buildings

        public ReadOnlyNotifiableCollection<BuildingViewModel> Buildings { get; private set; }

        /// <summary>
        /// Setting a building, even to the same value and even with notifications off, raises
        /// PropertyChanged for FilteredFloors. Bound views then re-read that getter, which
        /// reapplies the filter and reselects the first floor of the new building.
        /// </summary>
        public BuildingViewModel CurrentBuilding {
            get { return _currentBuilding; }
            set
            {
                TrySet(nameof(CurrentBuilding), ref _currentBuilding, value);
                OnPropertyChanged(nameof(FilteredFloors));
            }
        }
        private BuildingViewModel _currentBuilding;

        #region Buildings event handlers

        /// <summary>
        /// Mirrors the floors handler for Buildings. Because every CurrentBuilding assignment
        /// raises FilteredFloors, each selection this handler makes also refreshes the floor
        /// filter.
        /// </summary>
        private void Buildings_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            bool updateCurrentBuilding = false;

            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                Debug.WriteLine("BaseContextViewModel: Buildings collection - Add");

                BuildingViewModel newBuilding = e.NewItems.OfType<BuildingViewModel>().First();
                if (Buildings.Contains(newBuilding))
                    CurrentBuilding = newBuilding;

            }
            else if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                Debug.WriteLine("BaseContextViewModel: Buildings collection - Remove");

                if (e.OldItems.Contains(CurrentBuilding))
                    updateCurrentBuilding = true;

            }
            else if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                Debug.WriteLine("BaseContextViewModel: Buildings collection - Reset");

                updateCurrentBuilding = true;

            }

            if (updateCurrentBuilding)
            {
                // For example, after a Reset that leaves [B3, B4] while the old current B1 is
                // gone, B3 becomes current. An empty collection sets null, which empties the
                // filtered floor view.
                if (CurrentBuilding == null || !Buildings.Contains(CurrentBuilding))
                {
                    if (Buildings.Count > 0)
                        CurrentBuilding = Buildings.First();
                    else
                        CurrentBuilding = null;
                }
            }

        }

        #endregion

        #endregion
        #region Devices

        /// <summary>
        /// The selection is stored in the data context rather than here. Assigning the current
        /// value does nothing; otherwise the data context is updated even while notifications are
        /// disabled, and only the PropertyChanged event is suppressed in that state.
        /// </summary>
        public DeviceViewModel CurrentDevice
        {
            get { return _dataContext.CurrentDevice; }
            set
            {
                if (_dataContext.CurrentDevice != value)
                {
                    _dataContext.CurrentDevice = value;

                    if (NotificationsEnabled)
                    {
                        OnPropertyChanged(nameof(CurrentDevice));
                    }
                }
            }
        }

        /// <summary>
        /// This wrapper and the next three get no change handler here; they only follow
        /// NotificationsEnabled.
        /// </summary>
        public ReadOnlyNotifiableCollection<NetworkDeviceViewModel> NetworkDevices { get; private set; }

        public ReadOnlyNotifiableCollection<ChildDeviceViewModel> ChildDevices { get; private set; }

        public ReadOnlyNotifiableCollection<DeviceViewModel> Devices { get; private set; }

        public ReadOnlyNotifiableCollection<NetworkDeviceLinkViewModel> NetworkLinks { get; private set; }

        #endregion


        /// <summary>
        /// Raised by the ShowNetworkMap command with the chosen network device; with no
        /// subscribers, executing the command has no visible effect.
        /// </summary>
        public event EventHandler<NetworkDeviceViewModel> RequestShowNetworkMap;

        /// <summary>
        /// Created in the constructor from _ShowNetworkMap and _ShowNetworkMap_CanExecute.
        /// </summary>
        public RelayCommand<NetworkDeviceViewModel> ShowNetworkMap { get; private set; }


        protected virtual void _ShowNetworkMap(NetworkDeviceViewModel networkDevice)
        {
            Debug.Assert(networkDevice != null);

            RequestShowNetworkMap?.Invoke(this, networkDevice);
        }

        /// <summary>
        /// Allows the map only for a device in the current system whose system does not need
        /// discovery and has at least one network device that is not a coordinator. For example, a
        /// current system holding only its coordinator gives a count of 0, and the command stays
        /// disabled.
        /// </summary>
        protected virtual bool _ShowNetworkMap_CanExecute(NetworkDeviceViewModel networkDevice)
        {
            Debug.Assert(networkDevice != null);

            if (networkDevice.System.SystemID != CurrentSystem.SystemID) return false;
            if (networkDevice.System.NeedDiscovery) return false;

            // Counts expanders from the data context's full NetworkDevices list, matching systems
            // by SystemID.
            var expandersCount = _dataContext.NetworkDevices
                .Where(d => d.System.SystemID == networkDevice.System.SystemID)
                .Where(d => !DeviceIdentifierHelper.IsCoordinator(d.Identifier))
                .Count();

            if (expandersCount <= 0) return false;
            

            return true;
        }



        /// <summary>
        /// Order matters: the data context must be resolved before any wrapper is built from its
        /// collections. The wrappers are created with notifications off, so no handler is attached
        /// until a caller sets NotificationsEnabled to true.
        /// </summary>
        public BaseContextViewModel(ILifetimeScope iocScope)
        {

            Debug.Assert(iocScope != null);
            _dataContext = iocScope.Resolve<DataContextViewModel>();
            _taskService = iocScope.Resolve<IBackgroundTaskService>();

            IocScope = iocScope;
            NotificationsEnabled = false;
            Systems = new ReadOnlyNotifiableCollection<SystemViewModel>(_dataContext.Systems, NotificationsEnabled);
            Floors = new ReadOnlyNotifiableCollection<FloorViewModel>(_dataContext.Floors, NotificationsEnabled);
            Buildings = new ReadOnlyNotifiableCollection<BuildingViewModel>(_dataContext.Buildings, NotificationsEnabled);


            NetworkDevices = new ReadOnlyNotifiableCollection<NetworkDeviceViewModel>(_dataContext.NetworkDevices, NotificationsEnabled);
            ChildDevices = new ReadOnlyNotifiableCollection<ChildDeviceViewModel>(_dataContext.ChildDevices, NotificationsEnabled);
            Devices = new ReadOnlyNotifiableCollection<DeviceViewModel>(_dataContext.Devices, NotificationsEnabled);

            NetworkLinks = new ReadOnlyNotifiableCollection<NetworkDeviceLinkViewModel>(_dataContext.NetworkLinks, NotificationsEnabled);

            // Listens to this object's own PropertyChanged. It fires only when a CurrentSite
            // notification is raised on this instance, since CurrentSite itself has no setter.
            PropertyChanged += (s, e) => {
                if (e.PropertyName == nameof(CurrentSite)) {
                    // CurrentSite changed, notify UI filtered collections need refresh
                    OnPropertyChanged(nameof(FilteredFloors));
                }
            };

            ShowNetworkMap = new RelayCommand<NetworkDeviceViewModel>(_ShowNetworkMap, _ShowNetworkMap_CanExecute);
        }


        #region IBaseContextViewModel implementation

        /// <summary>
        /// Returns true only when notifications are on and SetProperty saw a different value. With
        /// notifications off, the field is always overwritten and false is returned even if the
        /// value changed, so callers cannot use the result to detect a change in that state.
        /// </summary>
        protected bool TrySet<T>(string propertyName, ref T field, T newValue)
        {
            bool changed = false;

            if (NotificationsEnabled)
            {
                changed = SetProperty(ref field, newValue, propertyName);
            }
            else
            {
                field = newValue;
            }

            return changed;
        }

        #region Sites

        /// <summary>
        /// Finds the system by ID and returns CurrentSite only when that system belongs to it. For
        /// example, system 4 in site 2 with current site 2 yields the current site; with current
        /// site 3, or an unknown system ID, it yields null. No site other than the current one can
        /// be returned.
        /// </summary>
        public SiteViewModel GetSite(int systemID)
        {
            SiteViewModel rv = null;

            var system = GetSystem(systemID);
            if (system != null)
            {
                if (CurrentSite.SiteID == system.Site.SiteID)
                {
                    rv = CurrentSite;
                }
            }

            return rv;
        }

        #endregion

        #region Systems

        /// <summary>
        /// Searches the wrapped Systems list; returns null when no system has the ID, and the first
        /// match if several do.
        /// </summary>
        public SystemViewModel GetSystem(int systemID)
        {
            return Systems.FirstOrDefault(s => s.SystemID == systemID);
        }

        #endregion


        #region Devices

        /// <summary>
        /// A null system means CurrentSystem, and the count itself comes from the data context. The
        /// same null defaulting applies to the other system-based methods below.
        /// </summary>
        public int GetDevicesCount(SystemViewModel system = null)
        {
            if (system == null) {
                system = CurrentSystem;
            }

            return _dataContext.GetDevicesCount(system);
        }

        public int GetNetworkDevicesCount(SystemViewModel system = null)
        {
            if (system == null)
            {
                system = CurrentSystem;
            }

            return _dataContext.GetNetworkDevicesCount(system);
        }

        public int GetExpandersCount(SystemViewModel system = null)
        {
            if (system == null) {
                system = CurrentSystem;
            }

            // Counts locally instead of asking the data context: network devices whose System
            // equals the given one by Equals, minus coordinators.
            int count = _dataContext.NetworkDevices.Count(nd => nd.System.Equals(system) && !DeviceIdentifierHelper.IsCoordinator(nd.Identifier));

            return count;
        }

        public int GetChildDevicesCount(SystemViewModel system = null)
        {
            if (system == null)
            {
                system = CurrentSystem;
            }

            return _dataContext.GetChildDevicesCount(system);
        }

        /// <summary>
        /// Overload for a single network device; delegated to the data context with no defaulting.
        /// </summary>
        public int GetChildDevicesCount(NetworkDeviceViewModel networkDevice)
        {
            return _dataContext.GetChildDevicesCount(networkDevice);
        }

        public IEnumerable<DeviceViewModel> GetDevices(SystemViewModel system = null)
        {
            if (system == null) {
                system = CurrentSystem;
            }

            return _dataContext.GetDevices(system);
        }

        #endregion
        #region Coordinator

        /// <summary>
        /// The coordinator is recognised purely by address: expander 1, device 0, in the given
        /// system. The match is cast to CoordinatorViewModel, so a device at that address is
        /// expected to be of that type; with no match the result is null.
        /// </summary>
        public CoordinatorViewModel GetCoordinator(int systemID)
        {
            var coordinator = this.Devices
                .Where(d => d.System.SystemID == systemID &&
                            d.Address.ExpanderNumber == 1 &&
                            d.Address.DeviceNumber == 0);

            if (coordinator.Count() > 0)
                return (CoordinatorViewModel)coordinator.First();
            else
                return null;
        }
        /// <summary>
        /// Resolves a null system to CurrentSystem and then looks up by its SystemID.
        /// </summary>
        public CoordinatorViewModel GetCoordinator(SystemViewModel system = null)
        {
            if (system == null)
            {
                system = CurrentSystem;
            }

            return GetCoordinator(system.SystemID);
        }

        #endregion

        #region NetworkDevice

        /// <summary>
        /// Linear scan of Devices that keeps only NetworkDeviceViewModel items; returns the first
        /// with the ID, or null.
        /// </summary>
        public NetworkDeviceViewModel GetNetworkDevice(int networkDeviceID)
        {
            foreach (var device in this.Devices)
            {
                var nd = device as NetworkDeviceViewModel;
                if (nd != null && nd.NetworkDeviceID == networkDeviceID)
                {
                    return nd;
                }
            }

            return null;
        }
        public IEnumerable<NetworkDeviceViewModel> GetNetworkDevices(SystemViewModel system = null)
        {
            if (system == null)
            {
                system = CurrentSystem;
            }

            return _dataContext.GetNetworkDevices(system);
        }

        #endregion
        #region ChildDevice

        /// <summary>
        /// Both IDs must match. The nullable networkDeviceID compares with C# lifted equality, so a
        /// null argument matches only a child whose NetworkDeviceID is also null.
        /// </summary>
        public ChildDeviceViewModel GetChildDevice(int? networkDeviceID, int childDeviceID)
        {
            foreach (var device in this.Devices)
            {
                var cd = device as ChildDeviceViewModel;
                if (cd != null && cd.NetworkDeviceID == networkDeviceID && cd.ChildDeviceID == childDeviceID)
                {
                    return cd;
                }
            }

            return null;
        }
        public IEnumerable<ChildDeviceViewModel> GetChildDevices(SystemViewModel system = null)
        {
            if (system == null)
            {
                system = CurrentSystem;
            }

            // Returns a deferred query: it is evaluated when enumerated, against ChildDevices as
            // it is then, for the system resolved at call time.
            return _dataContext.ChildDevices
                .Where(d => d.System.SystemID == system.SystemID &&
                            DeviceIdentifierHelper.IsChildDevice(d.Identifier));
        }
        public IEnumerable<NetworkDeviceViewModel> GetParentNetworkDevices(IEnumerable<ChildDeviceViewModel> childDevices)
        {
            Debug.Assert(childDevices != null);

            // Maps each child to its parent through the data context and drops repeats, so three
            // children of one expander give one parent. The query is deferred until enumerated.
            var rv = childDevices.Select(d => _dataContext.GetNetworkDevice(d)).Distinct();
            return rv;
        }
        public IEnumerable<ChildDeviceViewModel> GetChildDevices(NetworkDeviceViewModel networkDevice)
        {
            return _dataContext.GetChildDevices(networkDevice);
        }

        #endregion


        #region Remote devices

        /// <summary>
        /// Collects a device's connections to devices on a different floor, ordered by target
        /// address, or returns null when there are none.
        /// </summary>
        public IEnumerable<RemoteDeviceLinkViewModel> GetOtherFloorDevices(DeviceViewModel device)
        {
            var rv = new List<RemoteDeviceLinkViewModel>();

            var networkDevice = device as NetworkDeviceViewModel;
            if (networkDevice != null)
            {
                var sourceLinks_targetIds = NetworkLinks.Where(l => l.SourceNetworkDeviceID == networkDevice.NetworkDeviceID).Select(l => l.TargetNetworkDeviceID);
                var targetLinks_sourceIds = NetworkLinks.Where(l => l.TargetNetworkDeviceID == networkDevice.NetworkDeviceID).Select(l => l.SourceNetworkDeviceID);

                // A link counts in either direction, so both the source and the target side are
                // searched; the device's own ID is excluded.
                var allLinkedNetworkDevices = sourceLinks_targetIds.Union(targetLinks_sourceIds).Where(id => id != networkDevice.NetworkDeviceID).Distinct();
                foreach (var tempNetworkDeviceID in allLinkedNetworkDevices)
                {
                    var tempNetworkDevice = this.NetworkDevices.Where(nd => nd.NetworkDeviceID == tempNetworkDeviceID).FirstOrDefault();
                    // Example: network device 5 on floor 1, linked to 7 on floor 2 and 8 on floor
                    // 1, yields one entry for 7. IDs with no device in NetworkDevices are skipped.
                    if (tempNetworkDevice != null && tempNetworkDevice.FloorID != networkDevice.FloorID)
                    {
                        // The matching link may run either way; the first one found is attached to
                        // the entry.
                        var link = NetworkLinks.Where(l => (l.SourceNetworkDeviceID == tempNetworkDeviceID && l.TargetNetworkDeviceID == networkDevice.NetworkDeviceID) ||
                                                           (l.SourceNetworkDeviceID == networkDevice.NetworkDeviceID && l.TargetNetworkDeviceID == tempNetworkDeviceID)).
                            FirstOrDefault();

                        var remote = new RemoteNetworkDeviceLinkViewModel(tempNetworkDevice, link);
                        rv.Add(remote);
                    }
                }

                // Children of a network device that sit on other floors are added as links from it
                // to each child.
                var children = ChildDevices.Where(cd => cd.NetworkDeviceID == networkDevice.NetworkDeviceID);
                foreach (var child in children)
                {
                    if (child.FloorID != networkDevice.FloorID)
                    {
                        var remote = RemoteChildDeviceLinkViewModel.CreateToChildDevice(networkDevice, child);
                        rv.Add(remote);
                    }
                }
            }
            else
            {
                var childDevice = device as ChildDeviceViewModel;
                if (childDevice != null)
                {
                    // A child is checked only when it has an expander number; its parent network
                    // device is added if that parent sits on another floor. Devices of other kinds
                    // yield nothing.
                    if (childDevice.ExpanderNumber.HasValue)
                    {
                        var tempNetworkDevice = NetworkDevices.Where(nd => nd.NetworkDeviceID == childDevice.NetworkDeviceID).FirstOrDefault();
                        if (tempNetworkDevice != null && tempNetworkDevice.FloorID != childDevice.FloorID)
                        {
                            var remote = RemoteChildDeviceLinkViewModel.CreateToNetworkDevice(tempNetworkDevice, childDevice);
                            rv.Add(remote);
                        }
                    }
                }
            }


            // Null rather than an empty sequence signals no result, which HasOtherFloorDevices
            // relies on.
            IEnumerable<RemoteDeviceLinkViewModel> model;
            if (rv.Count > 0)
            {
                model = rv.OrderBy(d => d.TargetDevice.Address);
            }
            else
            {
                model = null;
            }

            return model;
        }

        /// <summary>
        /// Builds the full list only to test it; the null check covers the case where no
        /// other-floor device exists.
        /// </summary>
        public bool HasOtherFloorDevices(DeviceViewModel device)
        {
            var remoteDevices = GetOtherFloorDevices(device);
            return remoteDevices != null && remoteDevices.Any();
        }
        #endregion


        #region Virtual addresses

        /// <summary>
        /// This applies a rule only on systems whose coordinator is of the Evmeria kind. On such a
        /// system, a base sounder is valid only when a fire detector in the same system has the
        /// next virtual address; for example, a sounder at 20 needs a detector at 21. In every
        /// other case, including when there is no coordinator, the address counts as valid.
        /// </summary>
        public bool IsValidDeviceVirtualAddress(DeviceViewModel device, SystemViewModel system = null)
        {
            Debug.Assert(device != null);

            if (system == null)
            {
                system = this.CurrentSystem;
            }


            // The coordinator is looked up in the given or current system, but the detector search
            // below matches on the device's own system.
            var model = GetCoordinator(system);
            if (model != null) {
                if (DeviceIdentifierHelper.IsCoordinator_Evmeria(model.Identifier) &&
                    DeviceIdentifierHelper.IsBaseSounder(device.Identifier))
                {
                    var associatedDetector = this.ChildDevices.Where(d => d.System.SystemID == device.System.SystemID &&
                                                                          DeviceIdentifierHelper.IsFireDetector(d.Identifier) &&
                                                                          d.VirtualAddress == device.VirtualAddress +1);

                    return associatedDetector.Any();
                }
            }

            return true;
        }

        #endregion

        #region Discovery data

        /// <summary>
        /// Both discovery methods delegate to the data context without defaulting a null system to
        /// CurrentSystem.
        /// </summary>
        public bool HasDiscoveryData(SystemViewModel system)
        {
            return _dataContext.HasDiscoveryData(system);
        }
        public DiscoveryDataViewModel GetDiscoveryData(SystemViewModel system)
        {
            return _dataContext.GetDiscoveryData(system);
        }

        #endregion

        #endregion
    }
}
