/*
 * Wraps a network device model for editing and live monitoring. Most configuration properties read
 * and write the model directly, and they raise a change notification only when the stored value
 * actually differs. Runtime data (status, last event time, per-path link quality and extended
 * status) lives in fields of this view model, not in the model. It arrives through SetStatusData
 * and is reset to unknown by both constructors and by RestoreUnknownStatusData. Consistency is
 * derived from the system's discovery flag and NeedProgramming, so anything that changes either of
 * them must raise Consistency. The nested routing table view model forwards row access to the
 * model's table and raises its notifications on the owning device.
 */
using System;
using System.Diagnostics;
using GalraDor.TaurusConfigurator.Data.Models;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes.NetworkDevices;
using GalraDor.TaurusConfigurator.Data.ViewModels.DataTypes;
using GalraDor.TaurusConfigurator.Data.ViewModels.NetworkDevices;
using GalraDor.TaurusConfigurator.Data.DataTypes;

namespace GalraDor.TaurusConfigurator.Data.ViewModels
{
  public abstract class NetworkDeviceViewModel : DeviceViewModel
  {
    /// <summary>
    /// Live runtime values, held only in this view model and never written to the model, so copying
    /// or overwriting the model does not carry them over.
    /// </summary>
    private NetworkDeviceStatus _status;
    private DateTime _lastEventTimestamp;
    private LinkQuality _linkQuality_PrimaryPath;
    private LinkQuality _linkQuality_BackupPath;
    private NetworkDeviceExtendedStatus _extendedStatus;

    #region M:Properties

    /// <summary>
    /// Typed view of the base class's model field. The private setter is used only by the copy
    /// constructor here, and it asserts a non-null value.
    /// </summary>
    public NetworkDeviceModel Model
    {
      get { return (NetworkDeviceModel)_model; }
      private set
      {
        Debug.Assert(value != null);
        _model = value;
      }
    }

    public int NetworkDeviceID => Model.NetworkDeviceID;

    /// <summary>
    /// Like most settings below, the setter writes the model and raises a notification only on a
    /// real change, so setting an equal value leaves bindings quiet.
    /// </summary>
    public byte? ExpanderNumber
    {
      get { return Model.ExpanderNumber; }
      set
      {
        if (Model.ExpanderNumber != value)
        {
          Model.ExpanderNumber = value;

          RaisePropertyChanged("ExpanderNumber");
        }
      }
    }

    public Version AppMCUFirmwareVersion
    {
      get { return Model.AppMCUFirmwareVersion; }
      set
      {
        if (Model.AppMCUFirmwareVersion != value)
        {
          Model.AppMCUFirmwareVersion = value;

          RaisePropertyChanged("AppMCUFirmwareVersion");
        }
      }
    }

    public Version DevFirmwareVersion
    {
      get { return Model.DevFirmwareVersion; }
      set
      {
        if (Model.DevFirmwareVersion != value)
        {
          Model.DevFirmwareVersion = value;

          RaisePropertyChanged("DevFirmwareVersion");
        }
      }
    }

    public DiagnosysSettings DiagnosysSettings
    {
      get { return Model.DiagnosysSettings; }
      set
      {
        if (Model.DiagnosysSettings != value)
        {
          Model.DiagnosysSettings = value;

          RaisePropertyChanged("DiagnosysSettings");
        }
      }
    }

    public bool ConnectWithPasspartout
    {
      get => Model.ConnectWithPasspartout;
      set
      {
        if (Model.ConnectWithPasspartout != value)
        {
          Model.ConnectWithPasspartout = value;

          RaisePropertyChanged("ConnectWithPasspartout");
        }
      }
    }

    #endregion

    #region M:Routing table

    public RoutingTableViewModel RoutingTable { get; private set; }

    #endregion

    #region M:Channels

    /// <summary>
    /// After the change check, the setter always writes the same value to CurrentFieldChannelA,
    /// even when the configured channel was unchanged. This keeps the current channel aligned with
    /// the configured one.
    /// </summary>
    public RadioChannel FieldChannelA
    {
      get { return Model.FieldChannelA; }
      set
      {
        if (Model.FieldChannelA != value)
        {
          Model.FieldChannelA = value;

          RaisePropertyChanged("FieldChannelA");
        }

        CurrentFieldChannelA = value;
      }
    }

    /// <summary>
    /// Same pattern as FieldChannelA: CurrentFieldChannelB is always set to the new value, whether
    /// or not FieldChannelB changed.
    /// </summary>
    public RadioChannel FieldChannelB
    {
      get { return Model.FieldChannelB; }
      set
      {
        if (Model.FieldChannelB != value)
        {
          Model.FieldChannelB = value;

          RaisePropertyChanged("FieldChannelB");
        }

        CurrentFieldChannelB = value;
      }
    }

    public RadioChannel CurrentNetworkChannelA
    {
      get { return Model.CurrentNetworkChannelA; }
      set
      {
        if (Model.CurrentNetworkChannelA != value)
        {
          Model.CurrentNetworkChannelA = value;

          RaisePropertyChanged("CurrentNetworkChannelA");
        }
      }
    }

    public RadioChannel CurrentNetworkChannelB
    {
      get { return Model.CurrentNetworkChannelB; }
      set
      {
        if (Model.CurrentNetworkChannelB != value)
        {
          Model.CurrentNetworkChannelB = value;

          RaisePropertyChanged("CurrentNetworkChannelB");
        }
      }
    }

    public RadioChannel CurrentFieldChannelA
    {
      get { return Model.CurrentFieldChannelA; }
      set
      {
        if (Model.CurrentFieldChannelA != value)
        {
          Model.CurrentFieldChannelA = value;

          RaisePropertyChanged("CurrentFieldChannelA");
        }
      }
    }

    public RadioChannel CurrentFieldChannelB
    {
      get { return Model.CurrentFieldChannelB; }
      set
      {
        if (Model.CurrentFieldChannelB != value)
        {
          Model.CurrentFieldChannelB = value;

          RaisePropertyChanged("CurrentFieldChannelB");
        }
      }
    }

    #endregion

    #region M:Tamper

    public bool IsTamperEnabled
    {
      get { return Model.IsTamperEnabled; }
      set
      {
        if (Model.IsTamperEnabled != value)
        {
          Model.IsTamperEnabled = value;

          RaisePropertyChanged("IsTamperEnabled");
        }
      }
    }

    /// <summary>
    /// Read-only raw byte from the model. No notification is raised for it in this class, so
    /// readers should re-read it after changing tamper settings.
    /// </summary>
    public byte RawTamperConfiguration => Model.RawTamperConfiguration;

    #endregion

    #region M:PSU

    /// <summary>
    /// The view model property is named PSUMainsFault and its notification uses that name, while
    /// the backing model member is PSUMainFault.
    /// </summary>
    public PSUSignalMode PSUMainsFault
    {
      get { return Model.PSUMainFault; }
      set
      {
        if (Model.PSUMainFault != value)
        {
          Model.PSUMainFault = value;

          RaisePropertyChanged("PSUMainsFault");
        }
      }
    }

    public PSUSignalMode PSUBatteryFault
    {
      get { return Model.PSUBatteryFault; }
      set
      {
        if (Model.PSUBatteryFault != value)
        {
          Model.PSUBatteryFault = value;

          RaisePropertyChanged("PSUBatteryFault");
        }
      }
    }

    public PSUSignalMode PSUBatteryHighImpedance
    {
      get { return Model.PSUBatteryHighImpedance; }
      set
      {
        if (Model.PSUBatteryHighImpedance != value)
        {
          Model.PSUBatteryHighImpedance = value;

          RaisePropertyChanged("PSUBatteryHighImpedance");
        }
      }
    }

    public PSUSignalMode PSUBatteryChargerFault
    {
      get { return Model.PSUBatteryChargerFault; }
      set
      {
        if (Model.PSUBatteryChargerFault != value)
        {
          Model.PSUBatteryChargerFault = value;

          RaisePropertyChanged("PSUBatteryChargerFault");
        }
      }
    }

    /// <summary>
    /// Read-only raw byte from the model, with no notification raised for it in this class when the
    /// PSU signal modes change.
    /// </summary>
    public byte RawPSUConfiguration => Model.RawPSUConfiguration;

    #endregion

    public bool NeedProgramming
    {
      get { return Model.NeedProgramming; }
      set
      {
        if (Model.NeedProgramming != value)
        {
          Model.NeedProgramming = value;
          RaisePropertyChanged("NeedProgramming");
          // Consistency is derived from NeedProgramming, so bindings on it must be told to refresh
          // as well.
          RaisePropertyChanged("Consistency");
        }
      }
    }

    /// <summary>
    /// Discovery takes priority over programming. For example, with NeedDiscovery true and
    /// NeedProgramming true, a device with a unique ID reports ToBeDiscoveredWithSN. Only when both
    /// flags are false is it Consistent.
    /// </summary>
    public override DeviceConsistency Consistency
    {
      get
      {
        if (System.NeedDiscovery)
        {
          if (HasUniqueID)
            return DeviceConsistency.ToBeDiscoveredWithSN;
          else
            return DeviceConsistency.ToBeDiscoveredWithoutSN;
        }
        if (NeedProgramming)
        {
          if (HasUniqueID)
            return DeviceConsistency.ToBeUpdatedWithSN;
          else
            return DeviceConsistency.ToBeUpdatedWithoutSN;
        }

        return DeviceConsistency.Consistent;
      }
    }

    /// <summary>
    /// Notify the Consistency property.
    /// </summary>
    public void NotifySystemConsistencyChanged() => RaisePropertyChanged("Consistency");

    #region M:Status data

    public NetworkDeviceStatus Status
    {
      get { return _status; }
      private set
      {
        // MVVM Light's Set raises the notification only when the value changes, but the simplified
        // status below is recomputed on every assignment.
        Set(() => Status, ref _status, value);

        // Update also the simplified status
        SimplifiedStatus = NetworkDeviceStatusHelper.GetSimplifiedStatus(value, ExtendedStatus);
      }
    }

    /// <summary>
    /// Set only from SetStatusData. RestoreUnknownStatusData does not clear it.
    /// </summary>
    public DateTime LastEventTimestamp
    {
      get { return _lastEventTimestamp; }
      private set => Set(() => LastEventTimestamp, ref _lastEventTimestamp, value);
    }

    public LinkQuality LinkQuality_PrimaryPath
    {
      get { return _linkQuality_PrimaryPath; }
      private set
      {
        // After either path changes, the simplified link quality is rebuilt from both paths. When
        // only one path is assigned, it combines the new value with the other path's previous
        // value.
        Set(() => LinkQuality_PrimaryPath, ref _linkQuality_PrimaryPath, value);

        UpdateSimplifiedLinkQuality();
      }
    }

    public LinkQuality LinkQuality_BackupPath
    {
      get { return _linkQuality_BackupPath; }
      private set
      {
        Set(() => LinkQuality_BackupPath, ref _linkQuality_BackupPath, value);

        UpdateSimplifiedLinkQuality();
      }
    }

    /// <summary>
    /// Changing this does not recompute the simplified status; that happens only when Status is
    /// assigned.
    /// </summary>
    public NetworkDeviceExtendedStatus ExtendedStatus
    {
      get { return _extendedStatus; }
      private set
      {
        if (_extendedStatus != value)
        {
          _extendedStatus = value;
          RaisePropertyChanged("ExtendedStatus");
        }
      }
    }

    #endregion

    internal NetworkDeviceViewModel(SystemViewModel system, NetworkDeviceModel model)
      : base(system, model)
    {
      // Both constructors create the routing table proxy and reset all runtime status to unknown
      // or normal, so a new or copied device never shows stale live data.
      RoutingTable = new RoutingTableViewModel(this);
      Status = NetworkDeviceStatus.Unknown;
      LinkQuality_PrimaryPath = LinkQuality.Unknown;
      LinkQuality_BackupPath = LinkQuality.Unknown;
      ExtendedStatus = NetworkDeviceExtendedStatus.Normal;
    }

    /// <summary>
    /// Copy constructor.
    /// </summary>
    internal NetworkDeviceViewModel(NetworkDeviceViewModel source)
      : base(source)
    {
      Debug.Assert(source != null);

      // The copy gets its own model from NetworkDeviceModelHelper.CreateCopy instead of pointing
      // at the source's model object.
      Model = NetworkDeviceModelHelper.CreateCopy(source.Model);
      UniqueIDString = source.UniqueIDString;
      RoutingTable = new RoutingTableViewModel(this);
      Status = NetworkDeviceStatus.Unknown;
      LinkQuality_PrimaryPath = LinkQuality.Unknown;
      LinkQuality_BackupPath = LinkQuality.Unknown;
      ExtendedStatus = NetworkDeviceExtendedStatus.Normal;
    }

    /// <summary>
    /// Status and timestamp are always applied. Link quality is updated only when ExpanderNumber is
    /// above 1, and it reads row 0 of the routing table. For example, for expander 3 with LinkFault
    /// set, both paths become Unknown. Without LinkFault, if HopA is set and HopB is null, the
    /// primary path takes the new value and the backup keeps its previous one. The extendedStatus
    /// argument is not used here.
    /// </summary>
    public void SetStatusData(NetworkDeviceStatus status, DateTime lastEventTimestamp,
      LinkQuality primaryPath, LinkQuality backupPath, NetworkDeviceExtendedStatus extendedStatus)
    {
      Status = status;
      LastEventTimestamp = lastEventTimestamp;

      if (ExpanderNumber > 1)
      {
        // An expander doesn't have a link quality if it is in link fault status
        if (status.HasFlag(NetworkDeviceStatus.LinkFault))
        {
          LinkQuality_PrimaryPath = LinkQuality.Unknown;
          LinkQuality_BackupPath = LinkQuality.Unknown;
        }
        else
        {
          if (RoutingTable[0].HopA != null)
            LinkQuality_PrimaryPath = primaryPath;
          if (RoutingTable[0].HopB != null)
            LinkQuality_BackupPath = backupPath;
        }
      }
    }

    private void UpdateSimplifiedLinkQuality()
    {
      // Recomputed from both path fields, so it depends on whichever values those fields hold at
      // the moment of the call.
      SimplifiedLinkQuality = LinkQualityHelper.GetMaxAvailableValue(LinkQuality_PrimaryPath, LinkQuality_BackupPath);
    }

    /// <summary>
    /// Resets the status and both link qualities. LastEventTimestamp and ExtendedStatus keep their
    /// current values.
    /// </summary>
    public void RestoreUnknownStatusData()
    {
      Status = NetworkDeviceStatus.Unknown;
      LinkQuality_PrimaryPath = LinkQuality.Unknown;
      LinkQuality_BackupPath = LinkQuality.Unknown;
    }

    /// <summary>
    /// Copy the properties of the other model in the model in this viewmodel.
    /// The system ID, the device ID and the floor ID of this viewmodel are not overwritten.
    /// </summary>
    /// <param name="otherModel">The other model. Mustn't be null.</param>
    public void OverwriteModelProperties(NetworkDeviceModel otherModel)
    {
      Debug.Assert(otherModel != null);

      // Save the destination model's device properties
      int systemID = Model.SystemID;
      // These identity values must be captured before CopyTo, because the copy overwrites them
      // with the other model's values.
      int networkDeviceID = Model.NetworkDeviceID;
      int? floorID = Model.FloorID;
      bool needProgramming = Model.NeedProgramming;

      // Copy the other model onto me
      otherModel.CopyTo(Model);

      // Update the unique ID that may be stored in the hardware unique ID string.
      UniqueID = Model.UniqueID;

      // Restore the destination model's device properties
      Model.OverwriteSystemID(systemID);
      // Restoring after the copy keeps this device's system, device and floor identity, while
      // every other property comes from otherModel.
      Model.OverwriteNetworkDeviceID(networkDeviceID);
      Model.FloorID = floorID;

      if (Model.NeedProgramming != needProgramming)
      {
        RaisePropertyChanged("NeedProgramming");
        RaisePropertyChanged("Consistency");
      }
    }

    /// <summary>
    /// Assigns the value and then raises ExtendedStatus again unconditionally, so listeners are
    /// notified even if the value was unchanged.
    /// </summary>
    public void SetExtendedStatus(NetworkDeviceExtendedStatus extendedStatus)
    {
      ExtendedStatus = extendedStatus;
      RaisePropertyChanged("ExtendedStatus");
    }

    #region C:RoutingTableViewModel

    /// <summary>
    /// A proxy with no storage of its own: every row read and write goes to the owner's model
    /// routing table.
    /// </summary>
    public class RoutingTableViewModel : RoutingTableBase
    {
      private readonly NetworkDeviceViewModel _ownerVM;

      /// <summary>
      /// Internal constructor.
      /// </summary>
      /// <param name="ownerVM">The owning network device.</param>
      internal RoutingTableViewModel(NetworkDeviceViewModel ownerVM)
      {
        Debug.Assert(ownerVM != null);

        _ownerVM = ownerVM;
      }

      public override RoutingTableRow this[int index]
      {
        get
        {
          // Only the upper bound of 16 rows is asserted, and only in debug builds.
          Debug.Assert(index < 16);
          return _ownerVM.Model.RoutingTable[index];
        }
        set
        {
          Debug.Assert(index < 16);
          Debug.Assert(value != null);

          // Change is detected by reference. Assigning the same row instance raises nothing, and
          // edits made inside an existing row object are not notified through this indexer.
          if (!ReferenceEquals(_ownerVM.Model.RoutingTable[index], value))
          {
            _ownerVM.Model.RoutingTable[index] = value;

            // Notifications are raised on the owning device, because its RoutingTable,
            // HasPathToCoordinator and Consistency are the properties that bindings observe.
            _ownerVM.RaisePropertyChanged("RoutingTable");
            _ownerVM.RaisePropertyChanged("HasPathToCoordinator");
            _ownerVM.RaisePropertyChanged("Consistency");
          }
        }
      }

      /// <summary>
      /// Computed by the model's routing table, and refreshed for bindings whenever a row is
      /// replaced through the indexer.
      /// </summary>
      public bool HasPathToCoordinator => _ownerVM.Model.RoutingTable.HasPathToCoordinator;
    }

    #endregion
  }
}
