using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using GalraDor.TaurusConfigurator.Data.Models;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes;
using GalraDor.TaurusConfigurator.Data.DataTypes;
using System.Runtime.CompilerServices;
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Data.ViewModels.DataTypes;
using CommunityToolkit.Mvvm.ComponentModel;

namespace GalraDor.TaurusConfigurator.Data.ViewModels
{
	/// <summary>
	/// View Model class for Mobile Device Types
	/// </summary>
	/// <remarks>
	/// Note that we need to create a view model for each device type located in different
	/// locations of the building depending to the floor where they positioned.
	/// </remarks>
	public abstract class DeviceViewModel: ObservableObject, ITrackableViewModel<DeviceViewModel>, IEquatable<DeviceViewModel>
	{
		/// <summary>
		/// Default value of <see cref="IconWidth"/>
		/// </summary>
		public const double DEFAULT_ICON_WIDTH = 32.0;

		/// <summary>
		/// Default value of <see cref="IconHeight"/>
		/// </summary>
		public const double DEFAULT_ICON_HEIGHT = 32.0;

		#region Protected members
		/// <summary>
		/// A reference to the device model instance.
		/// </summary>
		/// <remarks>
		/// We keep a private reference to the device model instance which also shared
		/// by <see cref="DeviceViewModel"/> class instance.
		/// <p>
		///  Notification of property changes in the shared object is handled to the 
		///  property changes of <see cref="DeviceViewModel"/> instance.
		/// </p>
		/// </remarks>
		protected DeviceModel _model;
		#endregion

		#region Internally Editable
		/// <summary>
		/// May need to preserve consistency between properties...
		/// </summary>
		public abstract DeviceConsistency Consistency { get; }

		private DevicePropertiesViewModel _properties;

		/// <summary>
		/// Gets the properties view model of the device
		/// </summary>
		public DevicePropertiesViewModel Properties
		{
			get => this._properties;
			internal set
			{
				if (this._properties != value)
				{
					if (this._properties != null)
					{
						this._properties.PropertyChanged -= Properties_PropertyChanged;
					}
					this._properties = value;
					// A null value would throw here, so Properties must never be set to null.
					this._properties.PropertyChanged += Properties_PropertyChanged;
				}
			}
		}
		
		protected virtual void Properties_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Names raised by the properties view model are forwarded as they are, then dependent
			// names on this class are raised too; some of them, such as Consistency, are declared
			// only by derived types.
			this.OnPropertyChanged(e.PropertyName);

			// BUG677 Unique ID is relocated inside the properties page along with new properties.  
			// Notify the properties as the binding is not refreshing while new device selected. 

			switch (e.PropertyName)
			{
			case nameof(DevicePropertiesViewModel.UniqueID):
				this.OnPropertyChanged("Consistency");
				this.OnPropertyChanged("IsManufacturingDevice");
				break;

			case nameof(DevicePropertiesViewModel.UniqueIDString):
				this.OnPropertyChanged("SelectorString");
				this.OnPropertyChanged("IsManufacturingDevice");
				break;

			case nameof(DevicePropertiesViewModel.VirtualAddress):
				this.OnPropertyChanged("HasValidVirtualAddressValue");
				this.OnPropertyChanged("SelectorString");
				break;
			}
		}

		private DeviceStatusViewModel _status;

		/// <summary>
		/// Gets the status view model that provides simplified status indications
		/// </summary>
		public DeviceStatusViewModel Status
		{
			get => this._status;
			internal set
			{
				if (this._status != value)
				{
					if (this._status != null)
					{
						this._status.PropertyChanged -= Status_PropertyChanged;
					}
					this._status = value;
					// A null Status would throw here, as with Properties.
					this._status.PropertyChanged += Status_PropertyChanged;
				}
			}
		}

		protected virtual void Status_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			switch (e.PropertyName)
			{
			// Only the two simplified indications are forwarded because they are the only Status
			// values this class re-exposes.
			case nameof(Status.SimplifiedStatus):
			case nameof(Status.SimplifiedLinkQuality):
				OnPropertyChanged(e.PropertyName);
				break;
			}
		}
		#endregion

		#region Internally not editable but settable

		/// <summary>
		/// Gets the parent system
		/// </summary>
		public SystemViewModel System { get; internal set; }

		/// <summary>
		/// Gets the parent floor. Call will be delegated to ID property of the parent MobileSystem.
		/// </summary>
		public int? FloorID => this.Properties.FloorID;

		/// <summary>
		/// Gets the address of the device.
		/// </summary>
		public DeviceAddress Address => this.Properties.Address;

		/// <summary>
		/// Gets the identifier of the device.
		/// </summary>
		/// <remarks>
		/// Once the Address is set for the device, it is no more possible to change
		/// the device identifier because we use the device identifier to calculate
		/// a proper index into the RepeaterReceiverStaus and RepeaterReceiverDetails
		/// tables, which have same number of records as nominal number of devices.
		/// </remarks>
		public DeviceIdentifier Identifier => this.Properties.Identifier;

		/// <summary>
		/// Gets the unique id of the device
		/// </summary>
		public ulong UniqueID => this.Properties.UniqueID;

		/// <summary>
		/// Gets the string form of the UniqueID for the device
		/// </summary>
		public string UniqueIDString => this.Properties.UniqueIDString;

		/// <summary>
		/// Gets whether or not device is manufacturing device
		/// </summary>
		public bool IsManufacturingDevice
		{
			get
			{
				// Takes the six bits at positions 34 to 39; the device counts as manufacturing
				// only when all six are set. For example 0x3F << 34 qualifies, whereas 0x1F << 34
				// does not.
				var bits = (Properties.UniqueID >> 34) & ((ulong)0x3F);
				return bits == 0x3F;
			}
		}

		/// <summary>
		/// Gets whether or not there is a unique id for the device
		/// </summary>
		public bool HasUniqueID => this.Properties.HasUniqueID;

		public ushort VirtualAddress => Properties.VirtualAddress;

		public bool HasValidVirtualAddressValue => this.Properties.HasValidVirtualAddressValue;

		/// <summary>
		/// Gets the selector string. 
		/// </summary>
		/// <remarks>
		/// This string is used within combo boxes by operators do identift devices
		/// </remarks>
		public string SelectorString
		{
			get
			{
				// Example: address A, valid virtual address 12 and a unique ID give "12 (A) - <id
				// string>"; without them it is just "(A)".
				var selectString = "(" + Address + ")";
				if (HasValidVirtualAddressValue) selectString = VirtualAddress + " " + selectString;
				if (HasUniqueID) selectString += " - " + this.UniqueIDString;
				return selectString;
			}
		}
		
		public double OffsetX => Properties.OffsetX;
		
		public double OffsetY => Properties.OffsetY;

		#endregion

		#region Editable
		/// <summary>
		/// Gets the width of the icon that has been shown on the UI.
		/// </summary>
		public double IconWidth
		{
			get => this._iconWidth;
			set => SetProperty(ref this._iconWidth, value);
		}
		private double _iconWidth;

		/// <summary>
		/// Gets the height of the icon that has been shown on the UI.
		/// </summary>
		public double IconHeight
		{
			get => this._iconHeight;
			set => SetProperty(ref this._iconHeight, value);
		}
		private double _iconHeight;

		/// <summary>
		/// Gets whether or not this device is currently selected with shift+click or something else by user.
		/// </summary>
		public bool IsInMultipleSelection
		{
			get => this._isInMultipleSelection;
			set => SetProperty(ref this._isInMultipleSelection, value);
		}
		private bool _isInMultipleSelection;
		#endregion

		/// <summary>
		/// Gets the device status model that is updated while the system is monitoring.
		/// </summary>
		public SimplifiedDeviceStatus SimplifiedStatus => Status.SimplifiedStatus;

		/// <summary>
		/// Gets the device status model that is updated while the system is monitoring.
		/// </summary>
		public LinkQuality SimplifiedLinkQuality => Status.SimplifiedLinkQuality;

		/// <summary>
		/// The notification call of the device view models written for MvvmLight.
		/// </summary>
		protected void RaisePropertyChanged(string propertyName) => OnPropertyChanged(propertyName);

		#region Constructor
		/// <summary>
		/// Initializes a new instance of the <see cref="DeviceViewModel"/> class.
		/// </summary>
		/// <param name="model">
		/// A reference to the device model instance.
		/// It cannot be null.
		/// </param>
		protected DeviceViewModel(SystemViewModel system, DeviceModel model)
		{
			Debug.Assert(system != null);
			Debug.Assert(model != null);

			this.System = system;

			this._model = model;
			this._Initialize(this._model);

			this.IconWidth = DEFAULT_ICON_WIDTH;
			this.IconHeight = DEFAULT_ICON_HEIGHT;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="DeviceViewModel"/> class.
		/// </summary>
		/// <param name="source">A reference to source
		/// instance.
		/// It cannot be null.
		/// </param>
		/// <remarks>
		/// This is the "copy constructor".
		/// We create a deep copy of the source model.
		/// <p>
		///  This is required at least within the device selection dialog box.
		/// </p>
		/// </remarks>
		protected DeviceViewModel(DeviceViewModel source)
		{
			Debug.Assert(source != null);

			this.System = source.System;

			// The copy gets its own model clone, so edits in the copy never touch the source
			// device.
			this._model = source._model.Clone();
			this._Initialize(this._model);

			this.IconWidth = source.IconWidth;
			this.IconHeight = source.IconHeight;
		}

		/// <summary>
		/// A common initializer for constructors of <see cref="DeviceViewModel"/> class.
		/// </summary>
		/// <param name="model">A reference to a device model instance.</param>
		protected virtual void _Initialize(DeviceModel model)
		{
			Debug.Assert(model != null);

			// Properties is built from the _model field and not from the parameter; the
			// constructors always pass that same field.
			this.Properties = new DevicePropertiesViewModel(this._model);
			this.Status = new DeviceStatusViewModel();
		}
		#endregion

		#region ITrackableViewModel members
		// Serves the purpose of updating actual view with new device version
		public void CopyTo(DeviceViewModel target)
		{
			Debug.Assert(target != null);

			target.System = this.System;
			this.Properties.CopyTo(target.Properties);
			target.IconWidth = this.IconWidth;
			target.IconHeight = this.IconHeight;
		}

		public bool Equals(DeviceViewModel other)
		{
			Debug.Assert(other != null);

			return this.Properties.Equals(other.Properties)
				&& this.System.Equals(other.System)
				&& this.IconWidth == other.IconWidth
				&& this.IconHeight == other.IconHeight
				;
		}

		public DeviceViewModel Clone()
		{
			// The clone gets its own model copy and its own Properties and Status objects, so the
			// clone's edits never reach the original's model.
			DeviceViewModel newInstance = (DeviceViewModel)this.MemberwiseClone();
			newInstance._model = this._model.Clone();
			newInstance._properties = null;
			newInstance._status = null;
			newInstance._Initialize(newInstance._model);

			this.CopyTo(newInstance);

			return newInstance;
		}
		#endregion

		#region Operations
		public void SetData(byte[] indexData, byte[] detailsData = null)
		{
			Debug.Assert(indexData != null);

			this._model.SetData(indexData, detailsData);

			// The model is updated first so OnSetData reads the new UniqueID.
			this.OnSetData();

			// Raises the method name as a property-change signal that new raw data has been
			// applied.
			OnPropertyChanged(nameof(SetData));
		}

		protected virtual void OnSetData()
		{
			// The unique ID is pushed through the string setter so validation runs and the edit
			// text matches the freshly loaded model.
			this.Properties.UniqueIDString = UniqueIDHelper.ToString(_model.UniqueID);
		}

		public void OverwriteIdentifier(DeviceIdentifier identifier)
		{
			if (this.Identifier != identifier)
			{
				// The model is written directly, which bypasses the internal Identifier setter, so
				// Properties raises no notification of its own; only this object announces the
				// change.
				this._model.Identifier = identifier;
				this.OnPropertyChanged(nameof(Identifier));
			}
		}
		#endregion
	}
}
