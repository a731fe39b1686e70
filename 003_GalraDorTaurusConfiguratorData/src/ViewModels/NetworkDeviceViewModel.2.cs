/*
 * Presents a network device by wrapping a NetworkDeviceModel with typed properties and status view
 * models, which _Initialize creates from the same model. Changes raised by those child view models
 * are re-raised as changes of this object's dependent properties, such as SelectorString,
 * Consistency and the two link qualities. Consistency is derived from the system's discovery flag
 * and the programming and redundancy-alignment flags. OverwriteModelProperties copies another
 * model in while keeping this device's identity, and ReplaceModel swaps the model and properties
 * objects.
 */
using GalraDor.TaurusConfigurator.Data.DataTypes;
using GalraDor.TaurusConfigurator.Data.Models;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes;
using GalraDor.TaurusConfigurator.Data.ViewModels.DataTypes;
using System.ComponentModel;
using System.Diagnostics;

namespace GalraDor.TaurusConfigurator.Data.ViewModels
{
    /// <summary>
    /// A view model object representing a network device.
    /// </summary>
    public class NetworkDeviceViewModel : DeviceViewModel
    {
        /// <summary>
        /// The cast relies on base.Properties holding a NetworkDevicePropertiesViewModel, which
        /// _Initialize and ReplaceModel set.
        /// </summary>
        public new NetworkDevicePropertiesViewModel Properties { get => (NetworkDevicePropertiesViewModel)base.Properties; internal set => base.Properties = value; }
        protected override void Properties_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.Properties_PropertyChanged(sender, e);

            // Each listed property change is mapped to the dependent property it affects.
            // ExpanderNumber affects SelectorString, and the routing table and both "need" flags
            // affect Consistency.
            switch (e.PropertyName)
            {
                case nameof(NetworkDevicePropertiesViewModel.ExpanderNumber):         OnPropertyChanged(nameof(SelectorString));     break;
                case nameof(NetworkDevicePropertiesViewModel.RoutingTable):           OnPropertyChanged(nameof(Consistency));        break;
                case nameof(NetworkDevicePropertiesViewModel.NeedProgramming):        OnPropertyChanged(nameof(Consistency));        break;
                case nameof(NetworkDevicePropertiesViewModel.NeedRedundancyAlignment):OnPropertyChanged(nameof(Consistency));        break;
            }
        }
        public new NetworkDeviceStatusViewModel Status { get => (NetworkDeviceStatusViewModel)base.Status; internal set => base.Status = value; }
        /// <summary>
        /// Link-quality changes are re-raised under the same names, because this object exposes
        /// those values through its own properties.
        /// </summary>
        protected override void Status_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case nameof(NetworkDeviceStatusViewModel.LinkQuality_PrimaryPath):    OnPropertyChanged(nameof(LinkQuality_PrimaryPath));   break;
                case nameof(NetworkDeviceStatusViewModel.LinkQuality_BackupPath):     OnPropertyChanged(nameof(LinkQuality_BackupPath));    break;
                default:                                                              base.Properties_PropertyChanged(sender, e); break;
            }
        }

        /// <summary>
        /// The setter's null check is a Debug.Assert, so it only runs in debug builds.
        /// </summary>
        public new NetworkDeviceModel       Model                     { get => (NetworkDeviceModel      )_model;                private set { Debug.Assert(value != null); _model = value; } }
        public int                          NetworkDeviceID           { get => Properties.NetworkDeviceID; }
        public byte?                        ExpanderNumber            { get => Properties.ExpanderNumber;  }
        public bool                         NeedProgramming           { get => Properties.NeedProgramming; }
        public bool                         NeedRedundancyAlignment   { get => Properties.NeedRedundancyAlignment; }
        public bool                         ConnectWithPasspartout    { get => Properties.ConnectWithPasspartout; set => Properties.ConnectWithPasspartout = value; }
        public override DeviceConsistency   Consistency
        {
            get
            {
                // The checks run in priority order: discovery, then programming, then redundancy
                // alignment. For example, with NeedDiscovery false, NeedProgramming true and no
                // unique ID, the result is ToBeUpdatedWithoutSN, whatever NeedRedundancyAlignment
                // holds.
                if (System.NeedDiscovery)        return HasUniqueID ? DeviceConsistency.ToBeDiscoveredWithSN      : DeviceConsistency.ToBeDiscoveredWithoutSN;
                else if (NeedProgramming)        return HasUniqueID ? DeviceConsistency.ToBeUpdatedWithSN         : DeviceConsistency.ToBeUpdatedWithoutSN;
                else if (NeedRedundancyAlignment) return              DeviceConsistency.ToBeRedundancyAligned;
                else                              return              DeviceConsistency.Consistent;
            }
        }

        /// <summary>
        /// Both values are read live from Status, and Status_PropertyChanged raises their
        /// notifications.
        /// </summary>
        public LinkQuality LinkQuality_PrimaryPath  { get => Status.LinkQuality_PrimaryPath; }
        public LinkQuality LinkQuality_BackupPath   { get => Status.LinkQuality_BackupPath;  }


        // Constructor
        
        internal NetworkDeviceViewModel(SystemViewModel system, NetworkDeviceModel model)
          : base(system, model)
        { }
        internal NetworkDeviceViewModel(NetworkDeviceViewModel source)
          : base(source)
        { }


        // Methods

        protected override void _Initialize(DeviceModel model)
        {
            Debug.Assert(model != null);

            // The cast throws if the model passed in is not a NetworkDeviceModel.
            var nw_model = (NetworkDeviceModel)model;
            
            Properties   = new NetworkDevicePropertiesViewModel(nw_model);
            Status       = new NetworkDeviceStatusViewModel    (nw_model);
        }
        protected override void OnSetData()
        {
            base.OnSetData();

            // The type pattern skips the assignment when _model is null or of another type.
            if (_model is NetworkDeviceModel nw_model)
            {
                Properties.OtherUniqueIDString = UniqueIDHelper.ToString(nw_model.OtherUniqueID);
            }
        }

        public void OverwriteModelProperties(NetworkDeviceModel otherModel)
        {
            Debug.Assert(otherModel != null);

            // Identity fields are saved before CopyTo and restored afterwards, so the copy keeps
            // this device's system, device ID and floor.
            int  savedSysId = Model.SystemID;
            int  savedDevId = Model.NetworkDeviceID;
            int? savedFlrId = Model.FloorID;
            bool savedNeedProgramming = Model.NeedProgramming;

            otherModel.CopyTo(Model);
            // The unique ID is pushed to the properties view model so that it shows the copied
            // value.
            Properties.UniqueID = Model.UniqueID;

            Model.SystemID        = savedSysId;
            Model.NetworkDeviceID = savedDevId;
            Model.FloorID         = savedFlrId;

            // NeedProgramming is not restored and keeps the copied value. Notifications are raised
            // only when that value actually changed.
            if (Model.NeedProgramming != savedNeedProgramming)
            {
                OnPropertyChanged(nameof(NeedProgramming));
                OnPropertyChanged(nameof(Consistency));
            }
        }
        /// <summary>
        /// Status is not replaced and keeps the model it was built from. SetStatusData therefore
        /// still reads the expander number and routing table from that earlier model.
        /// </summary>
        internal void ReplaceModel(NetworkDeviceModel newModel, NetworkDevicePropertiesViewModel newProperties)
        {
            Debug.Assert(newModel != null);
            Debug.Assert(newProperties != null);

            Model      = newModel;
            Properties = newProperties;
        }
    }
}
