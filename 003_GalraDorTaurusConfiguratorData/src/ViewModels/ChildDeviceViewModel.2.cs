/*
 * Represents a child device in a system. It builds child-specific properties and status view
 * models over one child device model and forwards their change notifications as its own derived
 * properties. It also reports whether the device still has to be associated, linked or updated.
 * Unassign and OverwriteModelProperties change the model while keeping the fields that tie it to
 * its system and network device.
 */
using GalraDor.TaurusConfigurator.Data.Models;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes;
using GalraDor.TaurusConfigurator.Data.ViewModels.DataTypes;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace GalraDor.TaurusConfigurator.Data.ViewModels
{
    public class ChildDeviceViewModel : DeviceViewModel
    {
        /// <summary>
        /// This hides the base property with the child type; _Initialize assigns a
        /// ChildDevicePropertiesViewModel, and the cast here relies on that.
        /// </summary>
        new public ChildDevicePropertiesViewModel Properties {
            get => (ChildDevicePropertiesViewModel)base.Properties;
            internal set => base.Properties = value;
        }

        protected override void Properties_PropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.Properties_PropertyChanged(sender, e);
            switch (e.PropertyName)
            {
                // Network device association status
                case nameof(ChildDevicePropertiesViewModel.NetworkDeviceID):
                case nameof(ChildDevicePropertiesViewModel.NeedLink):
                case nameof(ChildDevicePropertiesViewModel.NeedUpdate):
                    // These three values decide Consistency, which is computed on read, so a
                    // change to any of them is announced as a Consistency change.
                    OnPropertyChanged(nameof(Consistency));
                    break;

                case nameof(ChildDevicePropertiesViewModel.ExpanderNumber):
                case nameof(ChildDevicePropertiesViewModel.DeviceNumber):
                    // A change to either number is announced as a SelectorString change, so
                    // bindings to it refresh.
                    OnPropertyChanged(nameof(SelectorString));
                    break;
            }
        }

        new public ChildDeviceStatusViewModel Status {
            get => (ChildDeviceStatusViewModel)base.Status;
            internal set => base.Status = value;
        }

        protected override void Status_PropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.Status_PropertyChanged(sender, e);
            switch (e.PropertyName)
            {
                case nameof(ChildDeviceStatusViewModel.LinkQuality):
                    // LinkQuality is also exposed on this view model under the same name, so the
                    // status event is raised again here.
                    OnPropertyChanged(e.PropertyName);
                    break;
            }
        }

        new public ChildDeviceModel Model {
            get => (ChildDeviceModel)_model!;
            private set {
                Debug.Assert(value != null);
                _model = value;
            }
        }

        public int? NetworkDeviceID {
            get => Properties.NetworkDeviceID;
        }

        public int ChildDeviceID {
            get => Properties.ChildDeviceID;
        }

        public byte? ExpanderNumber {
            get => Properties.ExpanderNumber;
        }

        public byte? DeviceNumber {
            get => Properties.DeviceNumber;
        }

        public bool NeedLink {
            get => Properties.NeedLink;
        }

        public bool NeedUpdate {
            get => Properties.NeedUpdate;
        }

        /// <summary>
        /// The checks run in order and the first pending step wins: no network device, then a
        /// needed link, then a needed update, each split by HasUniqueID. For example,
        /// NetworkDeviceID 5, NeedLink false, NeedUpdate true and no unique ID give
        /// ToBeUpdatedWithoutSN.
        /// </summary>
        public override DeviceConsistency Consistency {
            get {
                if (!NetworkDeviceID.HasValue)
                {
                    if (HasUniqueID)
                        return DeviceConsistency.ToBeAssociatedWithSN;
                    else
                        return DeviceConsistency.ToBeAssociatedWithoutSN;
                }
                else if (NeedLink)
                {
                    if (HasUniqueID)
                        return DeviceConsistency.ToBeLinkedWithSN;
                    else
                        return DeviceConsistency.ToBeLinkedWithoutSN;
                }
                else if (NeedUpdate)
                {
                    if (HasUniqueID)
                        return DeviceConsistency.ToBeUpdatedWithSN;
                    else
                        return DeviceConsistency.ToBeUpdatedWithoutSN;
                }
                else
                    return DeviceConsistency.Consistent;
            }
        }

        /// <summary>
        /// Description of the LinkQuality (from status).
        /// </summary>
        public LinkQuality LinkQuality {
            get => Status.LinkQuality;
        }

        internal ChildDeviceViewModel(SystemViewModel system, ChildDeviceModel model) : base(system, model)
        {
        }
        internal ChildDeviceViewModel(ChildDeviceViewModel source) : base(source)
        {
        }

        protected override void _Initialize(DeviceModel model)
        {
            Debug.Assert(model != null);
            var childDeviceModel = (ChildDeviceModel)model;
            Properties = new ChildDevicePropertiesViewModel(childDeviceModel);
            // Both view models get the model passed in, so property edits land in that model.
            Status = new ChildDeviceStatusViewModel(childDeviceModel);
        }


        public IEnumerable<GalraDor.TaurusConfigurator.Data.DataTypes.ChildDeviceDictionary.ChildDeviceDictionaryEntry> GetDictionaryEntries() => Model.GetDictionaryEntries();

        public void Unassign()
        {
            // These changes go through the Properties setters, so each cleared value is announced.
            // Consistency becomes one of the ToBeAssociated values because NetworkDeviceID is now
            // null.
            Properties.NetworkDeviceID = null;
            Properties.ExpanderNumber = null;
            Properties.DeviceNumber = null;
            Properties.NeedLink = true;
        }

        public void RestoreDefaultTamperConfiguration() => Model.RestoreDefaultTamperConfiguration();

        public void RestoreDefaultLedConfiguration() => Model.RestoreDefaultLedConfiguration();

        public void OverwriteModelProperties(ChildDeviceModel otherModel)
        {
            Debug.Assert(otherModel != null);
            // The system, child device, network device and floor IDs are saved before the copy and
            // restored after it. The device thus keeps its place and associations and takes only
            // the other model's settings.
            int systemID = Model.SystemID;
            int childDeviceID = Model.ChildDeviceID;
            int? networkDeviceID = Model.NetworkDeviceID;
            int? floorID = Model.FloorID;
            otherModel.CopyTo(Model);
            // UniqueID is the one copied value set through the Properties view model; the other
            // copied values reach the model directly.
            Properties.UniqueID = Model.UniqueID;
            Model.SystemID = systemID;
            Model.ChildDeviceID = childDeviceID;
            Model.NetworkDeviceID = networkDeviceID;
            Model.FloorID = floorID;
        }

        /// <summary>
        /// Status values, their notifications and the fault check as the device view models of
        /// each device type read them; derived classes add the values they show.
        /// </summary>
        protected byte[] _AnalogValues => Status.AnalogValues.ToArray();

        /// <summary>
        /// Unlike _AnalogValues, which returns a new copy, this returns the status's own array, so
        /// writes through it change the status without a notification.
        /// </summary>
        protected byte[] _ExtendedStatus => Status.ExtendedStatus;

        public byte InternalStatus => Status.InternalStatus;

        protected virtual void RaiseAnalogValuesChanged() => OnPropertyChanged("AnalogValues");

        protected virtual void RaiseExtendedStatusChanged() => OnPropertyChanged("BatteryStatus");

        public virtual bool InternalStatusHasFaultFlags() => false;
    }
}
