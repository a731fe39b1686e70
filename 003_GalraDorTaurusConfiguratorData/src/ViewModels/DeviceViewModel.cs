/*
 * Editable view model over a device model, where most properties read and write the shared _model
 * directly and raise change notifications only when a value actually differs. UniqueID and its
 * text form UniqueIDString keep each other in step. The text is checked by UniqueIDHelper, and any
 * failure is stored in _validationErrors for binding. The constructor, CopyTo and SetData all end
 * by refreshing UniqueIDString from the model, so the text does not lag behind the number after
 * bulk updates. CopyTo and Equals serve edit tracking by copying and comparing the model, the
 * system and the icon size.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using GalaSoft.MvvmLight;
using GalraDor.TaurusConfigurator.Data.Models;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes;
using GalraDor.TaurusConfigurator.Data.DataTypes;
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Data.ViewModels;
using GalraDor.TaurusConfigurator.Data.ViewModels.DataTypes;

namespace GalraDor.TaurusConfigurator.Data.ViewModels
{
   public abstract class DeviceViewModel : ValidableObject, ITrackableViewModel<DeviceViewModel>, IEquatable<DeviceViewModel>
   {
      #region Fields
      /// <summary>
      /// Backing store for nearly every property; it must be assigned before any model-backed
      /// member is read or written.
      /// </summary>
      protected DeviceModel _model;
      public const double DEFAULT_ICON_WIDTH = 32.0;
      public const double DEFAULT_ICON_HEIGHT = 32.0;
      private string _UniqueIDString;
      private double _iconWidth;
      private double _iconHeight;
      private bool _isInMultipleSelection;
      private SimplifiedDeviceStatus _simplifiedStatus;
      private LinkQuality _simplifiedLinkQuality;
      #endregion Fields

      #region Properties
      /// <summary>
      /// Its change notification is raised again whenever UniqueID changes.
      /// </summary>
      public abstract DeviceConsistency Consistency { get; }
      #endregion Properties

      #region Methods
      /// <summary>
      /// Returns true for a valid string. On success the entry is removed, and ErrorsChanged is
      /// raised only if an error had been recorded, so repeated valid input raises nothing. On
      /// failure the entry is replaced and ErrorsChanged is raised every time.
      /// </summary>
      private bool ValidateUniqueIDString()
      {
         bool res;
         string propName = "UniqueIDString";

         res = UniqueIDHelper.IsValidString(UniqueIDString);
         if (res)
         {
            if (_validationErrors.ContainsKey(propName))
            {
               _validationErrors.Remove(propName);
               RaiseErrorsChanged(propName);
            }
         }
         else
         {
            _validationErrors[propName] =
               new List<string>
               {
                  "Invalid UniqueID"
               }as IList<string>;
            RaiseErrorsChanged(propName);
         }

         return res;
      }

      /// <summary>
      /// Clears every recorded error before rechecking the serial, so only UniqueIDString errors
      /// remain afterwards. It returns HasErrors, so true signals invalid data, which is the
      /// reverse sense of ValidateUniqueIDString.
      /// </summary>
      public override bool Validate()
      {
         _validationErrors.Clear();

         ValidateUniqueIDString();

         return HasErrors;
      }

      public SystemViewModel       System { get; internal set; }
      public int?                  FloorID { get { return _model.FloorID; } set { if (_model.FloorID != value) { _model.FloorID = value; RaisePropertyChanged("FloorID"); } } }
      public DeviceAddress         Address { get { return _model.Address; } }
      public DeviceIdentifier      Identifier { get { return _model.Identifier; } }
      /// <summary>
      /// Setting the number always rewrites the text form, even when the number is unchanged; the
      /// nested string setter stops as soon as it sees the text it already holds, which ends the
      /// round trip.
      /// </summary>
      public ulong                 UniqueID { get { return _model.UniqueID; } set { if (_model.UniqueID != value) { _model.UniqueID = value; RaisePropertyChanged("UniqueID"); RaisePropertyChanged("HasUniqueID"); RaisePropertyChanged("Consistency"); RaisePropertyChanged("IsManufacturingDevice"); } UniqueIDString = UniqueIDHelper.ToString(_model.UniqueID); } }
      /// <summary>
      /// Normalises the text, then validates it. A valid string is parsed into UniqueID; an invalid
      /// one stays visible with an error while the model keeps its previous number.
      /// </summary>
      public string                UniqueIDString { get { return _UniqueIDString; } set { if (value == "00000000") value = string.Empty; if (_UniqueIDString != value) { _UniqueIDString = value; RaisePropertyChanged("UniqueIDString"); if (ValidateUniqueIDString()) { UniqueID = UniqueIDHelper.FromString(_UniqueIDString); } RaisePropertyChanged("IsManufacturingDevice"); } } }
      /// <summary>
      /// True when bits 34 to 39 of the serial are all set: 0xFC00000000 shifted right by 34 gives
      /// 63, and 63 masked with 63 stays 63.
      /// </summary>
      public bool                  IsManufacturingDevice { get { return ((_model.UniqueID >> 34) & 63ul) == 63ul; } }
      public bool                  HasUniqueID { get { return _model.UniqueID != 0; } }
      public ProductionLot         ProductionLot { get { return _model.ProductionLot; } set { if (_model.ProductionLot != value) { _model.ProductionLot = value; RaisePropertyChanged("ProductionLot"); } } }
      public ushort                VirtualAddress { get { return _model.VirtualAddress; } set { if (_model.VirtualAddress != value) { _model.VirtualAddress = value; RaisePropertyChanged("VirtualAddress"); RaisePropertyChanged("HasValidVirtualAddressValue"); } } }
      public bool                  HasValidVirtualAddressValue { get { return _model.HasValidVirtualAddressValue; } }
      public ushort                ? FCPZoneNumber { get { return _model.FCPZoneNumber; } set { if (_model.FCPZoneNumber != value) { _model.FCPZoneNumber = value; RaisePropertyChanged("FCPZoneNumber"); } } }
      public string                Comment { get { return _model.Comment; } set { if (_model.Comment != value) { _model.Comment = value; RaisePropertyChanged("Comment"); } } }
      public double                OffsetX { get { return _model.OffsetX; } set { if (_model.OffsetX != value) { _model.OffsetX = value; RaisePropertyChanged("OffsetX"); } } }
      public double                OffsetY { get { return _model.OffsetY; } set { if (_model.OffsetY != value) { _model.OffsetY = value; RaisePropertyChanged("OffsetY"); } } }
      public double                IconWidth { get { return _iconWidth; } set { Set("IconWidth", ref _iconWidth, value); } }
      public double                IconHeight { get { return _iconHeight; } set { Set("IconHeight", ref _iconHeight, value); } }
      public bool                  IsInMultipleSelection { get { return _isInMultipleSelection; } set { Set("IsInMultipleSelection", ref _isInMultipleSelection, value); } }
      public SimplifiedDeviceStatus   SimplifiedStatus { get { return _simplifiedStatus; } protected set { Set("SimplifiedStatus", ref _simplifiedStatus, value); } }
      public LinkQuality           SimplifiedLinkQuality { get { return _simplifiedLinkQuality; } protected set { Set("SimplifiedLinkQuality", ref _simplifiedLinkQuality, value); } }
      #endregion Properties

      #region Constructors & Destructor
      /// <summary>
      /// _model is assigned before UniqueIDString because that setter validates the text and may
      /// write UniqueID back into the model.
      /// </summary>
      internal DeviceViewModel(SystemViewModel system, DeviceModel model)
      {
         Debug.Assert(system != null);
         Debug.Assert(model != null);

         System = system;
         _model = model;
         UniqueIDString = UniqueIDHelper.ToString(_model.UniqueID);
         IconWidth = DEFAULT_ICON_WIDTH;
         IconHeight = DEFAULT_ICON_HEIGHT;
         SimplifiedStatus = SimplifiedDeviceStatus.Unknown;
         SimplifiedLinkQuality = LinkQuality.Unknown;
      }

      /// <summary>
      /// Copies only the system and the icon size; _model stays unset here, so a derived
      /// constructor must supply it before any model-backed property is touched.
      /// </summary>
      protected DeviceViewModel(DeviceViewModel source)
      {
         Debug.Assert(source != null);
         
         System = source.System;
         IconWidth = source.IconWidth;
         IconHeight = source.IconHeight;
      }
      #endregion Constructors & Destructor
      
      #region IEquatable
      /// <summary>
      /// The model is copied first and the text second, so the target's string matches the copied
      /// serial rather than its old one. The empty property name at the end tells bindings that
      /// every property may have changed.
      /// </summary>
      public void CopyTo(DeviceViewModel target)
      {
         Debug.Assert(target != null);

         target.System = System;
         _model.CopyTo(target._model);
         target.UniqueIDString = UniqueIDString;
         target.VirtualAddress = VirtualAddress;
         target.IconWidth = IconWidth;
         target.IconHeight = IconHeight;

         target.RaisePropertyChanged(string.Empty);
      }

      /// <summary>
      /// Equality ignores selection, status and link quality, and a null argument is not supported.
      /// </summary>
      public bool Equals(DeviceViewModel other)
      {
         Debug.Assert(other!= null);

         return (_model.Equals(other._model) && System.Equals(other.System)
                 && (IconWidth == other.IconWidth) && (IconHeight == other.IconHeight)
                 );
      }
      #endregion IEquatable

      #region MobileToolbox Methods
      /// <summary>
      /// The model decodes the raw bytes itself. The serial text is refreshed afterwards because
      /// the model changed without passing through UniqueID, and "SetData" is raised as a signal
      /// name rather than a property name.
      /// </summary>
      public void SetData(byte[] indexData,
                          byte[] detailsData = null)
      {
         Debug.Assert(indexData != null);

         _model.SetData(indexData, detailsData);
         UniqueIDString = UniqueIDHelper.ToString(_model.UniqueID);
         RaisePropertyChanged("SetData");
      }
      #endregion MobileToolbox Methods
   }
}
