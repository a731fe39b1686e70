using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using GalraDor.TaurusConfigurator.Data.DataTypes;
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Data.Models;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes;
using GalraDor.TaurusConfigurator.Data.ViewModels.DataTypes;

namespace GalraDor.TaurusConfigurator.Data.ViewModels
{
	/// <summary>
	/// Wraps a DeviceModel that other view models also hold, so every setter writes straight
	/// through to that shared instance and only raises a change notification when the stored value
	/// actually differs.
	/// </summary>
	public class DevicePropertiesViewModel: ValidableObject, ITrackableViewModel<DevicePropertiesViewModel>, IEquatable<DevicePropertiesViewModel>, IDeviceProperties
	{
		/// <summary>
		/// A reference to the model instance.
		/// </summary>
		/// <remarks>
		/// We keep a private reference to the model instance stored in the Data Layer.
		/// <p>
		///  This model instance is also shared by other view model instances in the UI Layer
		///  such as those describing mobile systems and device boards.
		/// </p>
		/// <p>
		///  Notification of property changes in the model instance are handled by the
		///  property changes in the propertiees of this instance.
		/// </p>
		/// </remarks>
		private readonly DeviceModel _model;

		/// <summary>
		/// Local copy of the unique ID as string. Used for editing.
		/// </summary>
		private string _UniqueIDString;

		/// <summary>
		/// Records or clears the single "Invalid UniqueID" entry for UniqueIDString and raises
		/// ErrorsChanged only when the error set really changed; returns whether the text parsed as
		/// a unique ID.
		/// </summary>
		private bool ValidateUniqueIDString()
		{
			const string parameterName = nameof(UniqueIDString);
			var isValid = UniqueIDHelper.IsValidString(this.UniqueIDString);

			if (isValid)
			{
				// Removing and notifying only when an error exists avoids an ErrorsChanged event
				// on every valid keystroke.
				if (_validationErrors.ContainsKey(parameterName))
				{
					_validationErrors.Remove(parameterName);
					RaiseErrorsChanged(parameterName);
				}
			}
			else
			{
				this._validationErrors[parameterName] = new List<string> { "Invalid UniqueID" };
				this.RaiseErrorsChanged(parameterName);
			}

			return isValid;
		}
		
		/// <summary>
		/// Errors are cleared first so only the unique-ID rule can remain; the return value is
		/// HasErrors, so true means invalid, not valid.
		/// </summary>
		public override bool Validate()
		{
			// Clear all previous errors
			this._validationErrors.Clear();

			this.ValidateUniqueIDString();

			return this.HasErrors;
		}

		/// <summary>
		/// Gets the parent system identifier.
		/// </summary>
		public int SystemID => this._model.SystemID;

		/// <summary>
		/// Gets or sets the parent floor. null value denotes "unassigned floor".
		/// </summary>
		public int? FloorID
		{
			get => this._model.FloorID;

			set
			{
				if (this._model.FloorID != value)
				{
					this._model.FloorID = value;
					this.OnPropertyChanged();
				}
			}
		}

		/// <summary>
		/// Gets the address of the device.
		/// </summary>
		public DeviceAddress Address => this._model.Address;

		/// <summary>
		/// Gets the identifier of the device.
		/// </summary>
		/// <remarks>
		/// Once the Address is set for the device, it is no more possible to change
		/// the device identifier because we use the device identifier to calculate
		/// a proper index into the RepeaterReceiverStaus and RepeaterReceiverDetails
		/// tables, which have same number of records as nominal number of devices.
		/// </remarks>
		public DeviceIdentifier Identifier
		{
			get => this._model.Identifier;
			internal set
			{
				if (this._model.Identifier != value)
				{
					this._model.Identifier = value;
					this.OnPropertyChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets the unique id of the device.
		/// </summary>
		public ulong UniqueID
		{
			get => this._model.UniqueID;
			set
			{
				// The string form is refreshed even when the numeric value did not change, so text
				// that parsed to the current value is rewritten in its canonical form.
				if (this._model.UniqueID != value)
				{
					this._model.UniqueID = value;
					OnPropertyChanged();
					// HasUniqueID is derived from UniqueID and raises no notification of its own.
					OnPropertyChanged(nameof(HasUniqueID));
				}

				// This assignment re-enters the UniqueIDString setter, which calls back into this
				// setter only if the new text differs; the second pass finds an equal UniqueID and
				// an equal string, so the recursion stops.
				this.UniqueIDString = UniqueIDHelper.ToString(this._model.UniqueID);
			}
		}

		/// <summary>
		/// Gets or sets the string form of the UniqueID for the device.
		/// </summary>
		public string UniqueIDString
		{
			get => this._UniqueIDString;
			set
			{
				// Temporary workaround to show empty string instead of NULL value in TextBox of the DataGrid
				if (value == "00000000") value = string.Empty;

				// An empty string is stored as is and passed to validation, so whether a blank
				// entry clears UniqueID depends on UniqueIDHelper accepting it.
				if (this._UniqueIDString != value)
				{
					this._UniqueIDString = value;
					this.OnPropertyChanged();
					// UniqueID is written back only for text that validates; invalid text stays in
					// the edit field while the model keeps its last good value.
					if (this.ValidateUniqueIDString())
					{
						this.UniqueID = UniqueIDHelper.FromString(this._UniqueIDString);
					}
				}
			}
		}

		/// <summary>
		/// Gets whether or not the UniqueID is not zero.
		/// </summary>
		public bool HasUniqueID => UniqueID != 0;

		/// <summary>
		/// Gets the production lot of the device.
		/// </summary>
		public ProductionLot ProductionLot
		{
			get => this._model.ProductionLot;
			set
			{
				// Reference comparison: assigning an equal but distinct ProductionLot instance
				// still replaces it and notifies.
				if (!ReferenceEquals(this._model.ProductionLot, value))
				{
					this._model.ProductionLot = value;
					this.OnPropertyChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets fire control panel zone number that this device belongs to.
		/// </summary>
		public ushort? FCPZoneNumber
		{
			get => this._model.FCPZoneNumber;
			set
			{
				if (this._model.FCPZoneNumber != value)
				{
					this._model.FCPZoneNumber = value;
					this.OnPropertyChanged();
				}
			}
		}

		public ushort VirtualAddress
		{
			get => this._model.VirtualAddress;
			set
			{
				if (this._model.VirtualAddress != value)
				{
					this._model.VirtualAddress = value;
					OnPropertyChanged();
					// HasValidVirtualAddressValue is computed by the model from VirtualAddress, so
					// it must be re-announced whenever the address changes.
					OnPropertyChanged(nameof(HasValidVirtualAddressValue));
				}
			}
		}

		public bool HasValidVirtualAddressValue => this._model.HasValidVirtualAddressValue;

		public string Comment
		{
			get => this._model.Comment;
			set
			{
				if (this._model.Comment != value)
				{
					this._model.Comment = value;
					this.OnPropertyChanged();
				}
			}
		}

		public double OffsetX
		{
			get => this._model.OffsetX;
			set
			{
				if (this._model.OffsetX != value)
				{
					this._model.OffsetX = value;
					this.OnPropertyChanged();
				}
			}
		}

		public double OffsetY
		{
			get => this._model.OffsetY;
			set
			{
				if (this._model.OffsetY != value)
				{
					this._model.OffsetY = value;
					this.OnPropertyChanged();
				}
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="DevicePropertiesViewModel"/> class.
		/// </summary>
		/// <param name="model">
		/// A reference to the device model instance.
		/// It cannot be null.
		/// </param>
		public DevicePropertiesViewModel(DeviceModel model)
		{
			Debug.Assert(model != null);

			this._model = model;

			// Seeds the edit string from the model; this runs validation, so a model holding an
			// unparseable ID starts with an error entry.
			this.UniqueIDString = UniqueIDHelper.ToString(this._model.UniqueID);
		}

		#region ITrackableViewModel members
		// Serves the purpose of updating actual view with new device version
		public virtual void CopyTo(DevicePropertiesViewModel target)
		{
			Debug.Assert(target != null);

			// The backing field is copied directly to skip the setter's write-back, because the
			// model copy already carries the matching UniqueID; the text is then re-validated and
			// listeners are told about every property explicitly.
			this._model.CopyTo(target._model);
			target._UniqueIDString = this._UniqueIDString;
			target.ValidateUniqueIDString();

			target.OnPropertyChanged(nameof(SystemID));
			target.OnPropertyChanged(nameof(FloorID));
			target.OnPropertyChanged(nameof(Address));
			target.OnPropertyChanged(nameof(Identifier));
			target.OnPropertyChanged(nameof(UniqueID));
			target.OnPropertyChanged(nameof(UniqueIDString));
			target.OnPropertyChanged(nameof(ProductionLot));
			target.OnPropertyChanged(nameof(FCPZoneNumber));
			target.OnPropertyChanged(nameof(VirtualAddress));
			target.OnPropertyChanged(nameof(HasValidVirtualAddressValue));
			target.OnPropertyChanged(nameof(Comment));
			target.OnPropertyChanged(nameof(OffsetX));
			target.OnPropertyChanged(nameof(OffsetY));
		}

		public virtual bool Equals(DevicePropertiesViewModel other)
		{
			Debug.Assert(other != null);

			return this._model.Equals(other._model);
		}

		public virtual DevicePropertiesViewModel Clone()
		{
			// The clone gets its own model copy, so edits to it do not reach the shared model.
			var model = this._model.Clone();
			var newProperties = new DevicePropertiesViewModel(model);
			return newProperties;
		}
		#endregion
	}
}
