using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes;
using GalraDor.TaurusConfigurator.Data.ViewModels;
using GalraDor.TaurusConfigurator.Data.ViewModels.DataTypes;
using System.Collections.Generic;
using System.Linq;

namespace GalraDor.TaurusConfigurator.WPF.ViewModel.Status
{
  /// <summary>
  /// This class is used to provide the monitor items for the status of devices 
  /// and network links. The class is initialized using a status view model so it
  /// is possible to get the items for the current state of the status or for the 
  /// initial status depending on the local flag used in the GetItems method.
  /// </summary>
  public class StatusMonitorViewModel : EventsMonitorViewModel, IStatusMonitorViewModel
  {
    #region Private fields

    /// <summary>
    /// The network devices wich are included in the status of the system.
    /// </summary>
    private readonly IEnumerable<NetworkDeviceViewModel> _networkDevices;

    /// <summary>
    /// The child devices wich are included in the status of the system.
    /// </summary>
    private readonly IEnumerable<ChildDeviceViewModel> _childDevices;

    /// <summary>
    /// The links between the network devices.
    /// </summary>
    private readonly IEnumerable<NetworkDeviceLinkViewModel> _networkDeviceLinks;

    #endregion

    /// <summary>
    /// Initializes a new instance of the StatusMonitorViewModel.
    /// </summary>
    public StatusMonitorViewModel(
      StatusViewModel statusVM,
      SystemViewModel system,
      NetworkDeviceViewModel device)
      : base(statusVM, system, device)
    {
      // The query is deferred, so it is re-evaluated on every enumeration; programming state read
      // later is always current. The cast assumes every device the helper classifies as a network
      // device is a NetworkDeviceViewModel.
      _networkDevices = _Devices.Where(d => DeviceIdentifierHelper.IsNetworkDevice(d.Identifier))
                                .Select(d => (NetworkDeviceViewModel)d)
                                .OrderBy(d => d.ExpanderNumber);

      // Child devices are listed grouped by expander, then by device number within that expander,
      // which is the order GetItems reports them in.
      _childDevices = _Devices.Where(d => DeviceIdentifierHelper.IsChildDevice(d.Identifier))
                              .Select(d => (ChildDeviceViewModel)d)
                              .OrderBy(d => d.ExpanderNumber)
                              .ThenBy(d => d.DeviceNumber);

      // Only the monitor of expander 1 collects links; every other expander gets an empty link
      // list. A missing expander number counts as 0 and also gets no links.
      if ((Device.ExpanderNumber ?? 0) == 1)
      {
        // A link is kept when either end belongs to this system, so links to devices outside it
        // are still included.
        var networkDeviceIDs = _networkDevices.Select(d => d.NetworkDeviceID);
        _networkDeviceLinks = _StatusVM.NetworkLinks
                            .Where(l => networkDeviceIDs.Contains(l.SourceNetworkDeviceID)
                                     || networkDeviceIDs.Contains(l.TargetNetworkDeviceID));
      }
      else
      {
        // An empty list instead of null lets callers enumerate the links without a check.
        _networkDeviceLinks = new List<NetworkDeviceLinkViewModel>();
      }
    }

    #region IStatusMonitorViewModel implementation

    /// <summary>
    /// Gets all items of the status view monitor.
    /// </summary>
    /// <param name="local">Flag to indicate if the local configuration should be used.</param>
    /// <returns>All items of the event monitor.</returns>
    public IList<DeviceStatusMonitorItem> GetItems(bool local)
    {
      // Network devices are added before child devices, so the result keeps that order. With no
      // programmed device the list is empty, never null.
      var result = new List<DeviceStatusMonitorItem>();

      foreach (var device in _networkDevices)
      {
        // Only programmed items should be included. 
        if (device.Consistency == DeviceConsistency.Programmed)
        {
          var item = new NetworkDeviceStatusMonitorItem(device, local);
          result.Add(item);
        }
      }
      foreach (var device in _childDevices)
      {
        // Only programmed items should be included.
        if (device.Consistency == DeviceConsistency.Programmed)
        {
          var item = new ChildDeviceStatusMonitorItem(device, local);
          result.Add(item);
        }
      }

      return result;
    }

    /// <summary>
    /// Gets a flag indicating that all devices have been programmed.
    /// </summary>
    public bool AllDevicesProgrammed
    {
      get
      {
        // Both sequences are deferred queries, so each Count enumerates them again against the
        // current consistency values.
        var countProgrammed1 = _networkDevices.Count(d => d.Consistency == DeviceConsistency.Programmed);
        if (countProgrammed1 != _networkDevices.Count())
          return false;

        // Without any devices both counts are zero, so the property returns true.
        var countProgrammed2 = _childDevices.Count(d => d.Consistency == DeviceConsistency.Programmed);
        if (countProgrammed2 != _childDevices.Count())
          return false;

        return true;
      }
    }

    /// <summary>
    /// Tries to update the link quality values of the network device links that corresponds with
    /// the given network device according to its load path link quality. The link quality value 
    /// stored for the link between two network devices should be the highest link quality value 
    /// of both sides (A and B sides) and the load paths of targets (and sources).
    /// </summary>
    /// <param name="networkDevice">The network device</param>
    public void TryUpdateNetworkDeviceLinkQualityValues(NetworkDeviceViewModel networkDevice)
    {
      // Throws when the expander number is null. Expander 1 and below is skipped, so only devices
      // with a number of 2 or more update links.
      byte expanderNumber = networkDevice.ExpanderNumber.Value;
      if (expanderNumber > 1)
      {
        // Entry 0 of the routing table is taken as the load path; HopA is the primary hop and HopB
        // the backup hop.
        var loadPath = networkDevice.Properties.RoutingTable[0];

        if (loadPath.HopA is not null)
        {
          // 1st candidate for network link quality value is the network device primary path quality 
          // value and the one of its target device.
          var sourceNetworkDevice = _StatusVM.GetNetworkDevice(loadPath.HopA.Value);
          // The link is looked up from this device towards the hop device, and its value is
          // overwritten, not merged with any earlier value.
          var sourcelink = _StatusVM.GetNetworkDeviceLink(networkDevice.NetworkDeviceID, sourceNetworkDevice.NetworkDeviceID);

          var linkQualityNetworkPath = networkDevice.Status.LinkQuality_PrimaryPath;
          var linkQualityLoadPath = GetLinkQualityLoadPathValueOfDeviceLink(networkDevice, sourceNetworkDevice);
          // Example: a primary path quality of Unknown and a load path quality read from the hop
          // device give the hop device value, because the maximum of the available values is used.
          sourcelink.LinkQuality = LinkQualityHelper.GetMaxAvailableValue(linkQualityNetworkPath, linkQualityLoadPath);
        }

        if (loadPath.HopB is not null)
        {
          // 2nd candidate for network link quality value is the network device backup path quality 
          // value and the one of its target device.
          var targetNetworkDevice = _StatusVM.GetNetworkDevice(loadPath.HopB.Value);
          var targetlink = _StatusVM.GetNetworkDeviceLink(networkDevice.NetworkDeviceID, targetNetworkDevice.NetworkDeviceID);

          // The backup side uses the backup path quality of this device, matched against the
          // routing of the hop device in the same way.
          var linkQualityNetworkPath = networkDevice.Status.LinkQuality_BackupPath;
          var linkQualityLoadPath = GetLinkQualityLoadPathValueOfDeviceLink(networkDevice, targetNetworkDevice);
          targetlink.LinkQuality = LinkQualityHelper.GetMaxAvailableValue(linkQualityNetworkPath, linkQualityLoadPath);
        }
      }
    }

    /// <summary>
    /// Restores the unknown value for the link qualities of all network device links.
    /// </summary>
    public void RestoreUnknownNetworkDeviceLinkQualityValues()
    {
      // This resets every link of the status view model, including the links left out of this
      // monitor's own list.
      foreach (var link in _StatusVM.NetworkLinks)
      {
        link.LinkQuality = LinkQuality.Unknown;
      }
    }

    /// <summary>
    /// Gets the link quality value of the link between the source and target by back-tracking 
    /// each hop a first look at the primary path and if the load path flows through th primary
    /// path that link quality value is used. If not the back tracking continues on the 
    /// backup path.
    /// </summary>
    /// <param name="sourceDevice">Source device</param>
    /// <param name="targetDevice">Target device</param>
    /// <returns>Link quality of the load path</returns>
    internal static LinkQuality GetLinkQualityLoadPathValueOfDeviceLink(
      NetworkDeviceViewModel sourceDevice, 
      NetworkDeviceViewModel targetDevice)
    {
      // Only an expander target carries a routing table that can point back at the source; any
      // other target yields Unknown.
      if (DeviceIdentifierHelper.IsExpander(targetDevice.Identifier))
      {
        byte? numberA = targetDevice.Properties.RoutingTable[0].HopA;
        byte? numberB = targetDevice.Properties.RoutingTable[0].HopB;

        // HopA and HopB are both checked because either may be absent.
        if (numberA is not null && numberA.Value == sourceDevice.ExpanderNumber.Value)
        {
          return targetDevice.Status.LinkQuality_PrimaryPath;
        }
        else if (numberB is not null && numberB.Value == sourceDevice.ExpanderNumber.Value)
        {
          return targetDevice.Status.LinkQuality_BackupPath;
        }
        else
        {
          return LinkQuality.Unknown;
        }
      }
      else
      {
        return LinkQuality.Unknown;
      }
    }

    #endregion
  }
}
