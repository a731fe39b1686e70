/*
 * Wraps a NetworkDeviceModel as an editable view model in which most properties read and write the
 * model directly and raise a change notification only when the value actually changes. A nested
 * routing table view forwards row access to the same model and raises notifications on the owner.
 * The redundancy properties only act when the model reports support. OtherUniqueID and its text
 * form OtherUniqueIDString keep each other in step, and the text is validated into the error
 * dictionary before it is converted back. Clone builds a fresh view model over a cloned model, and
 * CopyTo raises notifications on a target after the base copy.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;


using GalraDor.TaurusConfigurator.Data.Models;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes.NetworkDevices;
using GalraDor.TaurusConfigurator.Data.DataTypes;

namespace GalraDor.TaurusConfigurator.Data.ViewModels
{
   public class NetworkDevicePropertiesViewModel : DevicePropertiesViewModel, INetworkDeviceProperties
   {
      #region Nested Private Types

      #region RoutingTableViewModel
      /// <summary>
      /// Reads and writes rows in the owner's model table, so edits made through it change the same
      /// model the owner wraps; the owner is kept only to raise notifications under its own
      /// property names.
      /// </summary>
      public class RoutingTableViewModel : RoutingTableBase
      {
         #region Private Fields

         readonly NetworkDevicePropertiesViewModel _owner;
         readonly NetworkDeviceModel _model;

         #endregion

         #region Construction
         internal RoutingTableViewModel(NetworkDevicePropertiesViewModel owner)
         {
            Debug.Assert(owner != null);

            this._owner = owner;
            // This reads owner._model, so the owner must assign its _model field before it builds
            // this object, as the constructor does.
            this._model = owner._model;
         }
         #endregion

         #region IRoutingTable
         public override RoutingTableRow this[int index]
         {
            get
            {
               // Only the upper bound is asserted, so valid rows are 0 to 15.
               Debug.Assert((index < 16));

               return _model.RoutingTable[index];
            }
            set
            {
               Debug.Assert((index < 16));
               Debug.Assert(value != null);

               if (_model.RoutingTable[index] != value)
               {
                  _model.RoutingTable[index] = value;
                  // A row change also raises HasPathToCoordinator, because that value is computed
                  // from the table's rows.
                  _owner.OnPropertyChanged("RoutingTable");

                  _owner.OnPropertyChanged("HasPathToCoordinator");
               }
            }
         }

         public override bool HasPathToCoordinator
         {
            // This is computed by the model's table on each read and is not cached, so it always
            // matches the current rows.
            get { return _model.RoutingTable.HasPathToCoordinator; }
         }
         #endregion
      }
      #endregion
      #endregion

      #region Private Fields

      /// <summary>
      /// This is the single backing store for every model-backed property in this class and in the
      /// nested routing table.
      /// </summary>
      readonly NetworkDeviceModel _model;

      /// <summary>
      /// Only the view model holds this text, and the model never stores it. It keeps what was last
      /// typed even when that text is invalid, so invalid input can stay on screen next to its
      /// error while the model keeps the last valid id.
      /// </summary>
      string _OtherUniqueIDString;
      #endregion

      #region Private Methods

      /// <summary>
      /// Validate the unique identifier in string format
      /// </summary>
      bool ValidateOtherUniqueIDString()
      {
         bool result;
         string propertyName = "OtherUniqueIDString";

         // On success, the error entry is removed and ErrorsChanged is raised only if an entry
         // existed. On failure, the entry is replaced with a single message and ErrorsChanged is
         // raised every time.
         result = UniqueIDHelper.IsValidString(OtherUniqueIDString);

         if (result)
         {
            if (_validationErrors.ContainsKey(propertyName))
            {
               _validationErrors.Remove(propertyName);
               RaiseErrorsChanged(propertyName);
            }
         }
         else
         {
            _validationErrors[propertyName] = new List<string> { "Invalid OtherUniqueID" };
            RaiseErrorsChanged(propertyName);
         }

         return result;
      }
      #endregion

      #region Public Methods
      /// <summary>
      /// The base checks run first. The extra check can only add or remove the OtherUniqueIDString
      /// entry, and the value returned is HasErrors read after both checks, not the local result.
      /// </summary>
      public override bool Validate()
      {
         // First determine the base model validation result
         bool result = base.Validate();

         // Optionally determine the validation result based on this model.
         // Use only when the device supports redundancy.
         if (this.IsRedundancySupported && this.IsRedundancyEnabled)
         {
            // The unique id text is checked only when the device both supports redundancy and has
            // it enabled.
            ValidateOtherUniqueIDString();
         }

         return this.HasErrors;
      }
      #endregion

      #region INetworkDeviceProperties
      // Note:
      // We are exposing the model's network device id
      public new int NetworkDeviceID
      {
         get { return _model.NetworkDeviceID; }
      }

      /// <summary>
      /// A change also raises Address, so anything bound to Address reads it again after the
      /// expander number changes.
      /// </summary>
      public new byte? ExpanderNumber
      {
         // Returns the nullable model field, so reading this with no expander number gives null.
         get { return _model.ExpanderNumber; }
         set
         {
            if (_model.ExpanderNumber != value)
            {
               _model.ExpanderNumber = value;
               OnPropertyChanged("ExpanderNumber");

               OnPropertyChanged("Address");
            }
         }
      }

      public virtual ushort? FCPNumber
      {
         get
         {
            return _model.FCPNumber;
         }
         set
         {
            if (_model.FCPNumber != value)
            {
               _model.FCPNumber = value;
               OnPropertyChanged("FCPNumber");
            }
         }
      }

      public virtual ushort? FCPLoopNumber
      {
         get
         {
            return _model.FCPLoopNumber;
         }
         set
         {
            if (_model.FCPLoopNumber != value)
            {
               _model.FCPLoopNumber = value;
               OnPropertyChanged("FCPLoopNumber");
            }
         }
      }

      public new System.Version AppMCUFirmwareVersion
      {
         get { return _model.AppMCUFirmwareVersion; }
         set
         {
            if (_model.AppMCUFirmwareVersion != value)
            {
               _model.AppMCUFirmwareVersion = value;
               OnPropertyChanged("AppMCUFirmwareVersion");
            }
         }
      }

      public new System.Version DevFirmwareVersion
      {
         get { return _model.DevFirmwareVersion; }
         set
         {
            if (_model.DevFirmwareVersion != value)
            {
               _model.DevFirmwareVersion = value;
               OnPropertyChanged("DevFirmwareVersion");
            }
         }
      }

      /// <summary>
      /// This is set once in the constructor to a RoutingTableViewModel over this object's model;
      /// the private setter keeps callers from replacing it.
      /// </summary>
      public new IRoutingTable RoutingTable
      {
         get;
         private set;
      }

      public new bool NeedProgramming
      {
         get
         {
            return _model.NeedProgramming;
         }
         set
         {
            if (_model.NeedProgramming != value)
            {
               _model.NeedProgramming = value;
               OnPropertyChanged("NeedProgramming");
            }
         }
      }

      public bool NeedRedundancyAlignment
      {
         get
         {
            return _model.NeedRedundancyAlignment;
         }
         set
         {
            if (_model.NeedRedundancyAlignment != value)
            {
               _model.NeedRedundancyAlignment = value;
               OnPropertyChanged("NeedRedundancyAlignment");
            }
         }
      }

      public new RadioChannel FieldChannelA
      {
         get
         {
            return _model.FieldChannelA;
         }
         set
         {
            if (_model.FieldChannelA != value)
            {
               _model.FieldChannelA = value;
               OnPropertyChanged("FieldChannelA");
            }

            // The current channel is written on every assignment, even when FieldChannelA is
            // unchanged, and its own setter raises a notification only if it differed. For
            // example, with A already 3 and current 5, assigning 3 raises only
            // CurrentFieldChannelA.
            CurrentFieldChannelA = value;
         }
      }

      public new RadioChannel FieldChannelB
      {
         get
         {
            return _model.FieldChannelB;
         }
         set
         {
            if (_model.FieldChannelB != value)
            {
               _model.FieldChannelB = value;
               OnPropertyChanged("FieldChannelB");
            }

            // This follows the same rule as FieldChannelA: each assignment also copies the value
            // into CurrentFieldChannelB.
            CurrentFieldChannelB = value;
         }
      }

      public RadioChannel CurrentNetworkChannelA
      {
         get
         {
            return _model.CurrentNetworkChannelA;
         }
         set
         {
            if (_model.CurrentNetworkChannelA != value)
            {
               _model.CurrentNetworkChannelA = value;
               OnPropertyChanged("CurrentNetworkChannelA");
            }
         }
      }

      public RadioChannel CurrentNetworkChannelB
      {
         get
         {
            return _model.CurrentNetworkChannelB;
         }
         set
         {
            if (_model.CurrentNetworkChannelB != value)
            {
               _model.CurrentNetworkChannelB = value;
               OnPropertyChanged("CurrentNetworkChannelB");
            }
         }
      }

      public RadioChannel CurrentFieldChannelA
      {
         get
         {
            return _model.CurrentFieldChannelA;
         }
         set
         {
            if (_model.CurrentFieldChannelA != value)
            {
               _model.CurrentFieldChannelA = value;
               OnPropertyChanged("CurrentFieldChannelA");
            }
         }
      }

      public RadioChannel CurrentFieldChannelB
      {
         get
         {
            return _model.CurrentFieldChannelB;
         }
         set
         {
            if (_model.CurrentFieldChannelB != value)
            {
               _model.CurrentFieldChannelB = value;
               OnPropertyChanged("CurrentFieldChannelB");
            }
         }
      }

      public bool IsTamperEnabled
      {
         get
         {
            return _model.IsTamperEnabled;
         }
         set
         {
            if (_model.IsTamperEnabled != value)
            {
               _model.IsTamperEnabled = value;
               OnPropertyChanged("IsTamperEnabled");
            }
         }
      }

      /// <summary>
      /// This has no setter, so in this class its notification is raised only from CopyTo.
      /// </summary>
      public byte RawTamperConfiguration
      {
         get
         {
            return _model.RawTamperConfiguration;
         }
      }

      public virtual PSUSignalMode PSUMainsFault
      {
         get
         {
            return _model.PSUMainsFault;
         }
         set
         {
            if (_model.PSUMainsFault != value)
            {
               _model.PSUMainsFault = value;
               OnPropertyChanged("PSUMainsFault");
            }
         }
      }

      public virtual PSUSignalMode PSUBatteryFault
      {
         get
         {
            return _model.PSUBatteryFault;
         }
         set
         {
            if (_model.PSUBatteryFault != value)
            {
               _model.PSUBatteryFault = value;
               OnPropertyChanged("PSUBatteryFault");
            }
         }
      }

      public virtual PSUSignalMode PSUBatteryHighImpedance
      {
         get
         {
            return _model.PSUBatteryHighImpedance;
         }
         set
         {
            if (_model.PSUBatteryHighImpedance != value)
            {
               _model.PSUBatteryHighImpedance = value;
               OnPropertyChanged("PSUBatteryHighImpedance");
            }
         }
      }

      public virtual PSUSignalMode PSUBatteryChargerFault
      {
         get
         {
            return _model.PSUBatteryChargerFault;
         }
         set
         {
            if (_model.PSUBatteryChargerFault != value)
            {
               _model.PSUBatteryChargerFault = value;
               OnPropertyChanged("PSUBatteryChargerFault");
            }
         }
      }

      public new byte RawPSUConfiguration
      {
         get
         {
            return _model.RawPSUConfiguration;
         }
      }

      /// <summary>
      /// This read-only flag from the model gates every redundancy setter below; when it is false,
      /// their assignments are silently ignored.
      /// </summary>
      public bool IsRedundancySupported
      {
         get
         {
            return _model.IsRedundancySupported;
         }
      }

      public virtual bool IsRedundancyEnabled
      {
         get
         {
            return _model.IsRedundancyEnabled;
         }
         set
         {
            if (this.IsRedundancySupported)
            {
               if (_model.IsRedundancyEnabled != value)
               {
                  _model.IsRedundancyEnabled = value;
                  OnPropertyChanged("IsRedundancyEnabled");
                  // RedundancyMode is raised as well, since both properties are read from the
                  // model and a change to one can change the other.
                  OnPropertyChanged("RedundancyMode");
               }

               // This runs even when the value did not change. While redundancy is disabled, each
               // assignment resets the unique id text through its setter, where "00000000" becomes
               // the empty string, and sets the other virtual address to 65535.
               if (!_model.IsRedundancyEnabled)
               {
                  this.OtherUniqueIDString = "00000000";
                  this.OtherVirtualAddress = 65535;
               }
            }
         }
      }

      public RedundancyMode RedundancyMode
      {
         get
         {
            return _model.RedundancyMode;
         }
         set
         {
            if (this.IsRedundancySupported)
            {
               if (_model.RedundancyMode != value)
               {
                  _model.RedundancyMode = value;
                  OnPropertyChanged("RedundancyMode");
                  OnPropertyChanged("IsRedundancyEnabled");
               }

               // Choosing Disabled clears the unique id text, sets the other virtual address to 0
               // and clears NeedRedundancyAlignment. That flag is written on the model directly
               // with its own notification, so its setter's change check is skipped.
               if (_model.RedundancyMode == RedundancyMode.Disabled)
               {
                  this.OtherUniqueIDString = "00000000";
                  this.OtherVirtualAddress = 0;
                  _model.NeedRedundancyAlignment = false;
                  OnPropertyChanged("NeedRedundancyAlignment");
               }
            }
         }
      }

      public virtual ulong OtherUniqueID
      {
         get
         {
            return _model.OtherUniqueID;
         }
         set
         {
            if (this.IsRedundancySupported)
            {
               if (_model.OtherUniqueID != value)
               {
                  _model.OtherUniqueID = value;
                  OnPropertyChanged("OtherUniqueID");
                  OnPropertyChanged("HasOtherUniqueID");
               }

               // The text is rewritten from the model on every assignment. The string setter calls
               // back into this setter, so the two recurse until the formatted text equals the
               // stored text. If the formatting differs from what was typed, the formatted form
               // replaces it and is validated again.
               OtherUniqueIDString = UniqueIDHelper.ToString(_model.OtherUniqueID);
            }
         }
      }

      public virtual string OtherUniqueIDString
      {
         get { return _OtherUniqueIDString; }
         set
         {
            if (this.IsRedundancySupported)
            {
               // The all-zero text is stored as the empty string. This holds whether the value was
               // typed or came from the constructor, the redundancy setters or OtherUniqueID.
               if (value == "00000000")
                  value = string.Empty;

               if (_OtherUniqueIDString != value)
               {
                  _OtherUniqueIDString = value;
                  OnPropertyChanged("OtherUniqueIDString");

                  // OtherUniqueID changes only when the text is valid. Invalid text leaves the
                  // model with its last valid id and leaves an error entry behind.
                  if (ValidateOtherUniqueIDString())
                  {
                     OtherUniqueID = UniqueIDHelper.FromString(_OtherUniqueIDString);
                  }
               }
            }
         }
      }

      public bool HasOtherUniqueID
      {
         // This is derived from the getter and not stored; the OtherUniqueID setter raises its
         // notification.
         get { return OtherUniqueID != 0; }
      }

      public virtual ushort OtherVirtualAddress
      {
         get
         {
            return _model.OtherVirtualAddress;
         }
         set
         {
            if (this.IsRedundancySupported)
            {
               if (_model.OtherVirtualAddress != value)
               {
                  _model.OtherVirtualAddress = value;
                  OnPropertyChanged("OtherVirtualAddress");
                  // This is raised here because the model computes its value from the address that
                  // was just written.
                  OnPropertyChanged("HasValidOtherVirtualAddressValue");
               }
            }
         }
      }

      public bool HasValidOtherVirtualAddressValue
      {
         get
         {
            return _model.HasValidOtherVirtualAddressValue;
         }
      }

      public virtual bool CanEditRedundancy
      {
         get
         {
            // This always returns false in this class; it is virtual, so a derived class may
            // override it.
            return false;
         }
      }

      public bool ConnectWithPasspartout
      {
         get
         {
            return _model.ConnectWithPasspartout;
         }
         set
         {
            if (_model.ConnectWithPasspartout != value)
            {
               _model.ConnectWithPasspartout = value;
               OnPropertyChanged("ConnectWithPasspartout");
            }
         }
      }
      #endregion

      #region Construction
      public NetworkDevicePropertiesViewModel(NetworkDeviceModel model)
         : base(model)
      {
         Debug.Assert(model != null);
         // _model must be assigned before the next line, because the routing table wrapper copies
         // owner._model in its constructor.
         _model = model;

         this.RoutingTable = new RoutingTableViewModel(this);

         if (this.IsRedundancySupported)
         {
            // The text goes through the property setter, so validation runs and an error entry may
            // already be recorded at construction. Without redundancy support the text stays null.
            this.OtherUniqueIDString = UniqueIDHelper.ToString(_model.OtherUniqueID);
         }
      }
      #endregion

      #region ICloneable
      /// <summary>
      /// Whatever data the base copies, this override copies only the unique id text itself.
      /// Everything else it does is raise notifications on the target so that bindings read the
      /// values again.
      /// </summary>
      public override void CopyTo(DevicePropertiesViewModel target)
      {
         Debug.Assert(target != null);

         base.CopyTo(target);

         NetworkDevicePropertiesViewModel temp = target as NetworkDevicePropertiesViewModel;
         // A target of any other type gets only the base copy.
         if (temp != null)
         {
            // Base
            temp.OnPropertyChanged("NetworkDeviceID");
            temp.OnPropertyChanged("ExpanderNumber");
            temp.OnPropertyChanged("FCPNumber");
            temp.OnPropertyChanged("FCPLoopNumber");
            temp.OnPropertyChanged("AppMCUFirmwareVersion");
            temp.OnPropertyChanged("DevFirmwareVersion");
            temp.OnPropertyChanged("RoutingTable");
            temp.OnPropertyChanged("NeedProgramming");
            temp.OnPropertyChanged("FieldChannelA");
            temp.OnPropertyChanged("FieldChannelB");
            temp.OnPropertyChanged("CurrentNetworkChannelA");
            temp.OnPropertyChanged("CurrentNetworkChannelB");
            temp.OnPropertyChanged("CurrentFieldChannelA");
            temp.OnPropertyChanged("CurrentFieldChannelB");
            temp.OnPropertyChanged("IsTamperEnabled");
            temp.OnPropertyChanged("RawTamperConfiguration");
            temp.OnPropertyChanged("PSUMainsFault");
            temp.OnPropertyChanged("PSUBatteryFault");
            temp.OnPropertyChanged("PSUBatteryHighImpedance");
            temp.OnPropertyChanged("PSUBatteryChargerFault");
            temp.OnPropertyChanged("RawPSUConfiguration");
            temp.OnPropertyChanged("ConnectWithPasspartout");

            // this
            if (temp.IsRedundancySupported)
            {
               // The field is written directly, which skips the setter's zero mapping, validation
               // and conversion to OtherUniqueID.
               temp._OtherUniqueIDString = this._OtherUniqueIDString;
               temp.OnPropertyChanged("CanEditRedundancy");
               temp.OnPropertyChanged("IsRedundancyEnabled");
               temp.OnPropertyChanged("OtherUniqueID");
               temp.OnPropertyChanged("OtherUniqueIDString");
               temp.OnPropertyChanged("HasOtherUniqueID");
               temp.OnPropertyChanged("OtherVirtualAddress");
            }
         }
      }

      public override DevicePropertiesViewModel Clone()
      {
         // The model is cloned and cast back to NetworkDeviceModel, so the new view model shares
         // nothing with this one. Its constructor rebuilds the routing table wrapper and the text
         // from the cloned id, which drops any unconverted typed text.
         NetworkDeviceModel tempNetworkDevice = (NetworkDeviceModel)_model.Clone();

         NetworkDevicePropertiesViewModel result = new NetworkDevicePropertiesViewModel(tempNetworkDevice);

         return result;
      }
      #endregion
   }
}
