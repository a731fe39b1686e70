/*
 * Keeps a floor diagram's node and link collections in step with a context view model's devices
 * and network links. SetFloor picks the floor and rebuilds everything; after that,
 * collection-change handlers add, remove or rebuild nodes for devices whose FloorID matches that
 * floor, and child-device and network links are recreated around them. Subclasses supply the node
 * and link view models through three factory methods. The class subscribes to the context's
 * collections when its NotificationsEnabled turns true, and unsubscribes and empties the diagram
 * when it turns false. Z-order lifts the current system's nodes above the others and keeps each
 * link just below its source node.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using GalraDor.TaurusConfigurator.Data.ViewModels;
using GalraDor.TaurusConfigurator.Data.ViewModels.DataTypes;
using GalraDor.TaurusConfigurator.WPF.ViewModel;
using GalraDor.TaurusConfigurator.Services;
using CommunityToolkit.Mvvm.ComponentModel;
using GalaSoft.MvvmLight.CommandWpf;

namespace GalraDor.TaurusConfigurator.WPF.View.Controls
{
  public abstract class BaseDiagramViewModel : ObservableObject
  {
    protected readonly IBaseContextViewModel _contextVM;
    protected readonly IDialogService _dialogService;
    /// <summary>
    /// Set only by SetFloor; the change handlers and reload methods read its FloorID to decide
    /// which devices belong on this diagram.
    /// </summary>
    protected FloorViewModel _floor;

    private BaseDeviceNodeViewModel _currentNode;
    /// <summary>
    /// Assigning null, as _ClearDiagram does, deselects every node; assigning the value already
    /// held does nothing at all.
    /// </summary>
    public BaseDeviceNodeViewModel CurrentNode
    {
      get => _currentNode;
      set
      {
        if (_currentNode != value)
        {
          _currentNode = value;
          OnPropertyChanged();
          // остальное только для перерасчета ZIndex, чтобы наверх поднялось
          foreach (var entry in _deviceNodes)
            entry.IsSelected = false;
          if (_currentNode != null) _currentNode.IsSelected = true;
        }
      }
    }

    /// <summary>
    /// Mutable backing lists; the public DeviceNodes and Links are read-only wrappers built over
    /// these same instances, so every change here shows through them.
    /// </summary>
    protected readonly NotifiableCollection<BaseDeviceNodeViewModel> _deviceNodes;
    protected readonly NotifiableCollection<LinkViewModel> _links;

    public ReadOnlyNotifiableCollection<BaseDeviceNodeViewModel> DeviceNodes { get; private set; }
    public ReadOnlyNotifiableCollection<LinkViewModel> Links { get; private set; }

    protected abstract BaseDeviceNodeViewModel CreateDeviceNodeVM(DeviceViewModel device);
    protected abstract LinkViewModel CreateChildDeviceLinkVM(ChildDeviceViewModel childDevice, string networkDeviceNodeID);
    /// <summary>
    /// May return null; _ReloadNetworkLinks skips a null result instead of adding it.
    /// </summary>
    protected abstract LinkViewModel CreateNetworkDeviceLinkVM(NetworkDeviceLinkViewModel link);

    public RelayCommand<NetworkDeviceViewModel> ShowNetworkMap => _contextVM.ShowNetworkMap;

    /// <summary>
    /// Builds the wrappers with the context's current NotificationsEnabled and subscribes only if
    /// that is already true; no nodes exist until SetFloor is called.
    /// </summary>
    public BaseDiagramViewModel(BaseContextViewModel contextVM, IDialogService dialogService)
    {
      Debug.Assert(contextVM != null);
      Debug.Assert(dialogService != null);

      _contextVM = contextVM;
      _dialogService = dialogService;
      _deviceNodes = new NotifiableCollection<BaseDeviceNodeViewModel>();
      DeviceNodes = new ReadOnlyNotifiableCollection<BaseDeviceNodeViewModel>(_deviceNodes, _contextVM.NotificationsEnabled);
      _links = new NotifiableCollection<LinkViewModel>();
      Links = new ReadOnlyNotifiableCollection<LinkViewModel>(_links, _contextVM.NotificationsEnabled);

      _contextVM.PropertyChanged += _contextVM_PropertyChanged;
      if (_contextVM.NotificationsEnabled)
      {
        if (DeviceNodes != null) DeviceNodes.NotificationsEnabled = true;
        if (Links != null) Links.NotificationsEnabled = true;
        ((INotifyCollectionChanged)_contextVM.Devices).CollectionChanged += Devices_CollectionChanged;
        ((INotifyCollectionChanged)_contextVM.NetworkLinks).CollectionChanged += NetworkLinks_CollectionChanged;
      }
    }

    /// <summary>
    /// Propagates the context's NotificationsEnabled to both wrappers and toggles the collection
    /// subscriptions, so handlers never run while notifications are off.
    /// </summary>
    private void _contextVM_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (e.PropertyName == nameof(BaseContextViewModel.NotificationsEnabled))
      {
        var newValue = _contextVM.NotificationsEnabled;
        if (DeviceNodes != null) DeviceNodes.NotificationsEnabled = newValue;
        if (Links != null) Links.NotificationsEnabled = newValue;
        if (newValue)
        {
          ((INotifyCollectionChanged)_contextVM.Devices).CollectionChanged += Devices_CollectionChanged;
          ((INotifyCollectionChanged)_contextVM.NetworkLinks).CollectionChanged += NetworkLinks_CollectionChanged;
          // после возобовления показа данные устарели, перерисовать все
          _ReloadDiagram(_floor);
        }
        else
        {
          ((INotifyCollectionChanged)_contextVM.Devices).CollectionChanged -= Devices_CollectionChanged;
          ((INotifyCollectionChanged)_contextVM.NetworkLinks).CollectionChanged -= NetworkLinks_CollectionChanged;
          _ClearDiagram();
        }
      }
      else if (e.PropertyName == nameof(_contextVM.CurrentSystem))
      {
        // пользователь переключил текущую систему
        _RefreshAnnotations();
        // Recomputes stacking so the newly current system's nodes move on top.
        _RefreshZIndex(_contextVM.CurrentSystem);
      }
    }

    /// <summary>
    /// Events from any sender other than a ReadOnlyNotifiableCollection of DeviceViewModel are
    /// ignored.
    /// </summary>
    private void Devices_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
      var devices = sender as ReadOnlyNotifiableCollection<DeviceViewModel>;
      if (devices == null)
        return;

      switch (e.Action)
      {
        case NotifyCollectionChangedAction.Add:
          // добавились устройства, добавим их на диаграмму
          {
            var itemsList = e.NewItems as System.Collections.IList;
            // Devices added on other floors are filtered out, so an add elsewhere leaves this
            // diagram untouched.
            var addedDevices = itemsList.OfType<DeviceViewModel>().Where(d => d.FloorID == _floor.FloorID);
            if (addedDevices.Count() > 0)
            {
              _AddNodes(addedDevices);
              _RefreshMultiFloorLinks();
              _RefreshZIndex(_contextVM.CurrentSystem);
            }
          }
          Debug.WriteLine($"{nameof(BaseDiagramViewModel)}: Devices_CollectionChanged - Add");
          break;
        case NotifyCollectionChangedAction.Move:
          Debug.WriteLine($"{nameof(BaseDiagramViewModel)}: Devices_CollectionChanged - Move (Ignored)");
          break;
        case NotifyCollectionChangedAction.Remove:
          {
            var itemsList = e.OldItems as System.Collections.IList;
            // Devices with a null FloorID are also matched here, and a node is removed only if one
            // exists for it.
            var removedDevices = itemsList.OfType<DeviceViewModel>().Where(d => d.FloorID == _floor.FloorID || d.FloorID == null);
            if (removedDevices.Count() > 0)
            {
              // _RemoveNodes ends by rebuilding the whole diagram for _floor.
              _RemoveNodes(removedDevices);
            }
          }
          Debug.WriteLine($"{nameof(BaseDiagramViewModel)}: Devices_CollectionChanged - Remove");
          break;
        case NotifyCollectionChangedAction.Replace:
          // заменили элемент в коллекции, перерисуем все
          _ReloadDiagram(_floor);
          Debug.WriteLine($"{nameof(BaseDiagramViewModel)}: Devices_CollectionChanged - Replace");
          break;
        case NotifyCollectionChangedAction.Reset:
          // очистка коллекции, перерисуем все
          _ReloadDiagram(_floor);
          Debug.WriteLine($"{nameof(BaseDiagramViewModel)}: Devices_CollectionChanged - Reset");
          break;
      }
    }

    /// <summary>
    /// The event arguments are not inspected; any change rebuilds every network link.
    /// </summary>
    private void NetworkLinks_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
      // обновляем всю карту для любого изменения
      _ReloadNetworkLinks();
    }

    /// <summary>
    /// Passing null clears the diagram and leaves it empty.
    /// </summary>
    public void SetFloor(FloorViewModel newFloor)
    {
      _floor = newFloor;
      _ReloadDiagram(newFloor);
    }

    private void _ClearDiagram()
    {
      CurrentNode = null;
      _deviceNodes.Clear();
      _links.Clear();
    }

    /// <summary>
    /// Maps each SystemID to an odd ZIndex: 2*i+1 for its position i, and 2*Count+1 for the current
    /// system. With three systems where the second is current: first 1, second 7, third 5. The even
    /// value below each number is left free for links.
    /// </summary>
    private Dictionary<int, int> _GetZIndexMap(SystemViewModel currentSystem)
    {
      var map = new Dictionary<int, int>();
      for (int i = 0; i < _contextVM.Systems.Count; ++i)
      {
        var system = _contextVM.Systems[i];
        var index = system.SystemID == currentSystem.SystemID ? _contextVM.Systems.Count : i;
        index = index * 2 + 1; // увеличим для возможности вставлять элемент текущей системы последним
        map.Add(system.SystemID, index);
      }
      return map;
    }

    private void _RefreshZIndex(SystemViewModel currentSystem)
    {
      var map = _GetZIndexMap(currentSystem);
      foreach (var item in DeviceNodes)
      {
        // Nodes whose system is not in the context's Systems keep their previous ZIndex.
        var systemId = item.Device.System.SystemID;
        if (map.ContainsKey(systemId))
        {
          item.ZIndex = map[systemId];
        }
      }
      // связь отображается на графе до устройства
      foreach (var link in Links)
      {
        // Runs after the node loop so it reads fresh node values; links whose source is not a
        // NodeViewModel keep their ZIndex.
        if (link.SourceNode is Syncfusion.UI.Xaml.Diagram.NodeViewModel source)
        {
          link.ZIndex = source.ZIndex - 1;
        }
      }
    }

    private void _RefreshAnnotations()
    {
      foreach (var item in DeviceNodes)
      {
        item.RefreshAnnotations();
        // при включении (например), изменится размер 
        item.RefreshSize();
      }
    }

    /// <summary>
    /// Order matters: nodes must exist before any link is built, because link creation looks up
    /// target nodes, and ZIndex comes last so it also covers the newly created links.
    /// </summary>
    protected virtual void _ReloadDiagram(FloorViewModel floor)
    {
      Debug.WriteLine($"{nameof(BaseDiagramViewModel)}: _ReloadDiagram()");
      _ClearDiagram();
      if (floor != null)
      {
        var devices = _contextVM.Devices.Where(d => d.FloorID == floor.FloorID);
        _AddNodes(devices);
        _RefreshMultiFloorLinks(); // после добавления хотя бы одного
        var childDevices = _contextVM.ChildDevices.Where(d => d.FloorID == floor.FloorID);
        foreach (var child in childDevices)
        {
          // Safe to repeat for children already handled inside _AddNodes, since each call first
          // removes that child's existing field link.
          _ReloadChildDeviceLink(child);
        }
        _ReloadNetworkLinks();
        _RefreshZIndex(_contextVM.CurrentSystem);
      }
    }

    /// <summary>
    /// Asks the context for the same device's presence on other floors and hands the result to
    /// every node on the diagram.
    /// </summary>
    private void _RefreshMultiFloorLinks()
    {
      foreach (BaseDeviceNodeViewModel node in DeviceNodes)
      {
        var otherFloorDevices = _contextVM.GetOtherFloorDevices(node.Device);
        node.SetOtherFloorDevices(otherFloorDevices);
      }
    }

    /// <summary>
    /// Creates all nodes first and adds them in one AddRange, then builds links for just this
    /// batch.
    /// </summary>
    private void _AddNodes(IEnumerable<DeviceViewModel> devices)
    {
      Debug.Assert(devices != null);
      var newNodes = new List<BaseDeviceNodeViewModel>();
      foreach (var device in devices)
      {
        var node = CreateDeviceNodeVM(device);
        newNodes.Add(node);
      }
      // Must precede _ReloadLinks, which searches DeviceNodes for each child's network device
      // node.
      _deviceNodes.AddRange(newNodes);
      _ReloadLinks(devices);
    }

    private void _RemoveNodes(IEnumerable<DeviceViewModel> devices)
    {
      Debug.Assert(devices != null);
      // Matches nodes by their Device reference, so only nodes built for the given device objects
      // are removed.
      var removeList = _deviceNodes.Where(n => devices.Contains(n.Device)).ToList();
      _deviceNodes.RemoveRange(removeList);
      _ReloadDiagram(_floor); // возможно множество связей пропали
    }

    /// <summary>
    /// Only children in this batch get their field link rebuilt; other links stay as they are.
    /// </summary>
    protected virtual void _ReloadLinks(IEnumerable<DeviceViewModel> devices)
    {
      Debug.Assert(devices != null);
      // добавляем устройства в той же сеть только для тех устройств, что добавлены
      var childDevices = devices.Where(d => d is ChildDeviceViewModel).Select(d => d as ChildDeviceViewModel);
      foreach (var child in childDevices)
      {
        _ReloadChildDeviceLink(child);
      }

      // если добавились новые сетевые устройства, то перерисовываем связи для всех
      var newNetworks = devices.Count(d => d is NetworkDeviceViewModel);
      if (newNetworks > 0)
      {
        _ReloadNetworkLinks();
      }
    }

    /// <summary>
    /// Keeps at most one field link per child device: removes any existing one, then creates a new
    /// link only if the child's network device has a node on this diagram.
    /// </summary>
    protected void _ReloadChildDeviceLink(ChildDeviceViewModel childDevice)
    {
      Debug.Assert(childDevice != null);
      // найдем и удалим связь для этого устройства (0 или 1 элемент) и создадим новую
      var linksFound = _links.Where(c => (string)c.SourceNodeID == FloorDiagramControlHelper.GetNodeID(childDevice) && c.LinkType == LinkType.Field).ToList();
      _links.RemoveRange(linksFound);
      // добавляем устройства с подключением к сетевому устройству
      if (childDevice.NetworkDeviceID != null)
      {
        // Turns the integer NetworkDeviceID into the string node ID used to match DeviceNodes.
        var nodeID = FloorDiagramControlHelper.GetNetworkDeviceNodeID(childDevice.NetworkDeviceID.Value);
        // поиск элемента в деревьях - ID это string, Value это int
        var deviceFounds = DeviceNodes.Where(n => (string)n.ID == nodeID).ToList();
        if (deviceFounds.Count() > 0)
        {
          var link = CreateChildDeviceLinkVM(childDevice, nodeID);
          _links.Add(link);
        }
      }
    }
    /// <summary>
    /// Removes every Network-type link and recreates them from all of the context's NetworkLinks;
    /// which links apply to this floor is left to CreateNetworkDeviceLinkVM.
    /// </summary>
    private void _ReloadNetworkLinks()
    {
      // удалим все связи между сетевыми устройствами
      var linksFound = _links.Where(c => c.LinkType == LinkType.Network).ToList();
      _links.RemoveRange(linksFound);
      // создадим их все заново
      foreach (var item in _contextVM.NetworkLinks)
      {
        var link = CreateNetworkDeviceLinkVM(item);
        if (link != null) // у виджетов не будет связи
        {
          _links.Add(link);
        }
      }
    }
  }
}
