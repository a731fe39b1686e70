/*
 * Wraps a child device model for data binding: most setters write through to the model and raise a
 * change notification only when the value differs. Consistency is derived from NetworkDeviceID,
 * NeedLink, NeedUpdate and HasUniqueID, and it tells whether the device still has to be assigned
 * to a network device, linked or updated. Live status (status flags, last event time, link
 * quality, RSSI, analog channels and extended status bytes) is held only in this ViewModel and is
 * never copied into the model. SetStatusData, SetAnalogValues and SetExtendedStatus fill it in as
 * reports arrive. Setting Status or LinkQuality also refreshes SimplifiedStatus and
 * SimplifiedLinkQuality.
 */
using GalraDor.TaurusConfigurator.Data.DataTypes.ChildDeviceDictionary;
using GalraDor.TaurusConfigurator.Data.Models;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes;
using GalraDor.TaurusConfigurator.Data.ViewModels.ChildDevices;
using GalraDor.TaurusConfigurator.Data.ViewModels.DataTypes;
using GalraDor.TaurusConfigurator.Data.ViewModels.DataTypes.ChildDevices;
using GalaSoft.MvvmLight;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace GalraDor.TaurusConfigurator.Data.ViewModels
{
	/// <summary>
	/// Represents a single ViewModel containing information about a child device
	/// </summary>
	public abstract class ChildDeviceViewModel : DeviceViewModel
	{
		/// <summary>
		/// Casts the shared _model field to ChildDeviceModel; the setter rejects null only in debug
		/// builds, where Debug.Assert is active.
		/// </summary>
		public ChildDeviceModel Model
		{
			get
			{
				return (ChildDeviceModel)_model;
			}
			private set
			{
				Debug.Assert(value != null);
				_model = value;
			}
		}

		#region General Information

		/// <summary>
		/// The Network device ID of the child device this ViewModel represents (null if not assigned to a Network device)
		/// </summary>
		public Int32? NetworkDeviceID
		{
			get
			{
				return Model.NetworkDeviceID;
			}
			set
			{
				if (Model.NetworkDeviceID != value)
				{
					Model.NetworkDeviceID = value;
					RaisePropertyChanged(nameof(NetworkDeviceID));
					// Consistency is computed from NetworkDeviceID, so bindings to it must be told
					// to re-read as well.
					RaisePropertyChanged(nameof(Consistency));
				}
			}
		}

		/// <summary>
		/// The child device ID of the child device this ViewModel represents
		/// </summary>
		public Int32 ChildDeviceID => Model.ChildDeviceID;

		/// <summary>
		/// The expander on which the child device this ViewModel represents is installed (null if unknown)
		/// </summary>
		public byte? ExpanderNumber
		{
			get
			{
				return Model.ExpanderNumber;
			}
			set
			{
				if (Model.ExpanderNumber != value)
				{
					Model.ExpanderNumber = value;
					RaisePropertyChanged(nameof(ExpanderNumber));
				}
			}
		}

		/// <summary>
		/// Number of the device on expander (null if unknown)
		/// </summary>
		public byte? DeviceNumber
		{
			get
			{
				return Model.DeviceNumber;
			}
			set
			{
				if (Model.DeviceNumber != value)
				{
					Model.DeviceNumber = value;
					RaisePropertyChanged(nameof(DeviceNumber));
				}
			}
		}

		/// <summary>
		/// The link index of the child device this ViewModel represents
		/// </summary>
		public Byte LinkIndex
		{
			get
			{
				return Model.LinkIndex;
			}
			set
			{
				if (Model.LinkIndex != value)
				{
					Model.LinkIndex = value;
					RaisePropertyChanged(nameof(LinkIndex));
				}
			}
		}

		/// <summary>
		/// Firmware version of the child device
		/// </summary>
		public Version FirmwareVersion
		{
			get
			{
				return Model.FirmwareVersion;
			}
			set
			{
				if (Model.FirmwareVersion != value)
				{
					Model.FirmwareVersion = value;
					RaisePropertyChanged(nameof(FirmwareVersion));
				}
			}
		}

		/// <summary>
		/// Period of time between supervision messages in seconds
		/// </summary>
		public Byte SupervisionPeriod
		{
			get
			{
				return Model.SupervisionPeriod;
			}
			set
			{
				if (Model.SupervisionPeriod != value)
				{
					Model.SupervisionPeriod = value;
					RaisePropertyChanged(nameof(SupervisionPeriod));
				}
			}
		}

		/// <summary>
		/// Time after which the child device enters supervision fault after not receiving any response from Taurus in seconds
		/// </summary>
		public Byte LinkFaultTimeout
		{
			get
			{
				return Model.LinkFaultTimeout;
			}
			set
			{
				if (Model.LinkFaultTimeout != value)
				{
					Model.LinkFaultTimeout = value;
					RaisePropertyChanged(nameof(LinkFaultTimeout));
				}
			}
		}

		/// <summary>
		/// Indicates whether alarms will be indicated on the child device with its red led
		/// </summary>
		public Boolean IsAlarmLedEnabled
		{
			get
			{
				return Model.IsAlarmLedEnabled;
			}
			set
			{
				if (Model.IsAlarmLedEnabled != value)
				{
					Model.IsAlarmLedEnabled = value;
					RaisePropertyChanged(nameof(IsAlarmLedEnabled));
				}
			}
		}

		/// <summary>
		/// Indicates whether faults will be indicated on the child device with its yellow led
		/// </summary>
		public Boolean IsFaultLedEnabled
		{
			get
			{
				return Model.IsFaultLedEnabled;
			}
			set
			{
				if (Model.IsFaultLedEnabled != value)
				{
					Model.IsFaultLedEnabled = value;
					RaisePropertyChanged(nameof(IsFaultLedEnabled));
				}
			}
		}

		/// <summary>
		/// Indicates whether the child device's green led will light up when communicating with the system 
		/// </summary>
		public Boolean IsCommunicationLedEnabled
		{
			get
			{
				return Model.IsCommunicationLedEnabled;
			}
			set
			{
				if (Model.IsCommunicationLedEnabled != value)
				{
					Model.IsCommunicationLedEnabled = value;
					RaisePropertyChanged(nameof(IsCommunicationLedEnabled));
				}
			}
		}

		/// <summary>
		/// Child device's led configuration byte in its unprocessed form
		/// </summary>
		public Byte RawLedConfiguration => Model.RawLedConfiguration;

		/// <summary>
		/// Indicates whether a button or contact was detached or shorted
		/// </summary>
		public Boolean IsTamperEnabled
		{
			get
			{
				return Model.IsTamperEnabled;
			}
			set
			{
				if (Model.IsTamperEnabled != value)
				{
					Model.IsTamperEnabled = value;
					RaisePropertyChanged(nameof(IsTamperEnabled));
				}
			}
		}

		/// <summary>
		/// Child device's tamper configuration byte in its unprocessed form
		/// </summary>
		public Byte RawTamperConfiguration => Model.RawTamperConfiguration;

		/// <summary>
		/// Indicates whether any alarm condition will persist rather than ending immediately (Only for contact I/Os)
		/// </summary>
		public Boolean IsInputLatchEnabled
		{
			get
			{
				return Model.IsInputLatchEnabled;
			}
			set
			{
				if (Model.IsInputLatchEnabled != value)
				{
					Model.IsInputLatchEnabled = value;
					RaisePropertyChanged(nameof(IsInputLatchEnabled));
				}
			}
		}

		/// <summary>
		/// Child device's alarm configuration byte in its unprocessed form
		/// </summary>
		public Byte RawAlarmConfiguration => Model.RawAlarmConfiguration;

		/// <summary>
		/// Auto shutdown period in hours (Only for internal sirens and strobes)
		/// </summary>
		public Byte AutoShutdownPeriod
		{
			get
			{
				return Model.AutoShutdownPeriod;
			}
			set
			{
				if (Model.AutoShutdownPeriod != value)
				{
					Model.AutoShutdownPeriod = value;
					RaisePropertyChanged(nameof(AutoShutdownPeriod));
				}
			}
		}

		/// <summary>
		/// Device specific configurable parameters
		/// </summary>
		public Byte[] RawSpecificParameters => Model.RawSpecificParameters;

		/// <summary>
		/// Indicates whether this future child device needs to be linked
		/// </summary>
		public Boolean NeedLink
		{
			get
			{
				return Model.NeedLink;
			}
			set
			{
				if (Model.NeedLink != value)
				{
					Model.NeedLink = value;
					RaisePropertyChanged(nameof(NeedLink));
					// NeedLink feeds Consistency, so its binding is notified too.
					RaisePropertyChanged(nameof(Consistency));
				}
			}
		}

		/// <summary>
		/// Indicates whether this future child device needs to be updated
		/// </summary>
		public Boolean NeedUpdate
		{
			get
			{
				return Model.NeedUpdate;
			}
			set
			{
				if (Model.NeedUpdate != value)
				{
					Model.NeedUpdate = value;
					RaisePropertyChanged(nameof(NeedUpdate));
					// NeedUpdate feeds Consistency, so its binding is notified too.
					RaisePropertyChanged(nameof(Consistency));
				}
			}
		}
		#endregion

		#region Data
		/// <inheritdoc cref="DeviceViewModel.Consistency"/>
		public override DeviceConsistency Consistency
		{
			get
			{
				// The checks run in priority order, so an unassigned device reports a
				// to-be-associated state even if NeedLink or NeedUpdate is also set. For example,
				// NetworkDeviceID 7 with NeedLink false, NeedUpdate true and HasUniqueID true
				// gives ToBeUpdatedWithSN. Each state is split by whether the device has a unique
				// ID.
				if (NetworkDeviceID == null)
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

		public ChildDeviceStatus Status
		{
			get
			{
				return _status;
			}
			private set
			{
				Set(nameof(Status), ref _status, value);

				// SimplifiedStatus combines the new status with the current BatteryStatus, which
				// reads _ExtendedStatus[0]; that element must therefore exist before Status is
				// first set.
				SimplifiedStatus = ChildDeviceStatusHelper.GetSimplifiedStatus(value, BatteryStatus, this);
			}
		}
		private ChildDeviceStatus _status;

		/// <summary>
		/// The timestamp indicating when the child device characterized by this ViewModel last reported a status update
		/// </summary>
		public DateTime LastEventTimestamp
		{
			get
			{
				return _lastEventTimestamp;
			}
			private set
			{
				Set(nameof(LastEventTimestamp), ref _lastEventTimestamp, value);
			}
		}
		private DateTime _lastEventTimestamp;

		public LinkQuality LinkQuality
		{
			get
			{
				return _linkQuality;
			}
			private set
			{
				Set(nameof(LinkQuality), ref _linkQuality, value);

				// The simplified link quality simply mirrors the raw value.
				this.SimplifiedLinkQuality = value;
			}
		}
		private LinkQuality _linkQuality;

		/// <summary>
		/// The RSSI value reported by the child device characterized by this ViewModel's last status update
		/// </summary>
		public Byte RSSI
		{
			get
			{
				return _rssi;
			}
			private set
			{
				Set(nameof(RSSI), ref _rssi, value);
			}
		}
		private Byte _rssi;

		/// <summary>
		/// The status reported by a child device's analog channels
		/// </summary>
		/// <remarks>Elements 0-3 indicate voltages and element 4 indicates temperature</remarks>
		public IReadOnlyCollection<Byte> AnalogValues => _AnalogValues;
		/// <summary>
		/// The first extended status byte is read as battery flags, and the third byte is
		/// InternalStatus.
		/// </summary>
		public ChildDeviceBatteryStatusFlags BatteryStatus => (ChildDeviceBatteryStatusFlags)_ExtendedStatus[0];
		public Byte InternalStatus => _ExtendedStatus[2];
		/// <summary>
		/// Holds five bytes once constructed: four voltages and one temperature, per the
		/// AnalogValues remarks.
		/// </summary>
		protected Byte[] _AnalogValues;
		/// <summary>
		/// Starts as a one-byte array so that BatteryStatus can read element 0 while the
		/// constructors set Status, before the four-byte array is allocated; InternalStatus needs
		/// the later four-byte array.
		/// </summary>
		protected Byte[] _ExtendedStatus = new Byte[1];


		#endregion

		#region Constructors
		internal ChildDeviceViewModel(SystemViewModel system, ChildDeviceModel model) : base(system, model)
		{
			// Setting Status here already runs GetSimplifiedStatus, which at this point sees
			// battery flags of 0 from the zeroed one-byte initial array.
			Status = ChildDeviceStatus.Unknown;
			_AnalogValues = new Byte[5];
			_ExtendedStatus = new Byte[4];
			LinkQuality = LinkQuality.Unknown;
		}

		/// <summary>
		/// Creates an exact copy of a ChildDeviceViewModel
		/// </summary>
		/// <param name="source">The ViewModel of which a copy should made</param>
		/// <remarks>The copied ViewModel will not receive any status information</remarks>
		internal ChildDeviceViewModel(ChildDeviceViewModel source) : base(source)
		{
			Debug.Assert(source != null);

			// The model is copied through ChildDeviceModelHelper, so edits to the copy do not
			// reach the source model.
			this.Model = ChildDeviceModelHelper.CreateCopy(source.Model);

			this.System = source.System;
			this.UniqueIDString = source.UniqueIDString;

			Status = ChildDeviceStatus.Unknown; //Without status monitoring information, the new ViewModel's status will not be correct
			_AnalogValues = new Byte[5];        //Without status monitoring information, the new ViewModel's analog values will not be correct
			_ExtendedStatus = new Byte[4];      //Without status monitoring information, the new ViewModel's status will not be correct

			LinkQuality = LinkQuality.Unknown;
		}

		#endregion
		// Public methods

		/// <summary>
		/// Retrieves all dictionary entries that are available to this child device defined by its manufacturing number (if available) and associated sensor type
		/// </summary>
		/// <returns>All dictionary entries that are available to this child device</returns>
		public IEnumerable<ChildDeviceDictionaryEntry> GetDictionaryEntries() => Model.GetDictionaryEntries();

		/// <summary>
		/// Removes the associated network device ID as well as the network device location from the child device
		/// </summary>
		public void Unassign()
		{
			// Placement is cleared together with the assignment. Because a null NetworkDeviceID
			// takes priority in Consistency, the device reports a to-be-associated state now. Once
			// a network device is assigned again, the NeedLink set below makes it report a
			// to-be-linked state until NeedLink is cleared.
			NetworkDeviceID = null;
			ExpanderNumber = null;
			DeviceNumber = null;

			NeedLink = true;
		}

		// Event raisers
		protected virtual void RaiseAnalogValuesChanged()
		{
			// Callback for changed data
			RaisePropertyChanged("AnalogValues");
		}

		/// <summary>
		/// Only BatteryStatus is announced here; derived classes can override this to notify
		/// further values taken from the extended status bytes.
		/// </summary>
		protected virtual void RaiseExtendedStatusChanged()
		{
			// Callback for changed data
			RaisePropertyChanged("BatteryStatus");
		}

		// Update methods
		public void SetAnalogValues(Byte[] analogValues)
		{
			Debug.Assert(analogValues != null);
			Debug.Assert(analogValues.Length == 5);

			//Only react if the values are not equal to prevent infinite recustion
			if(!_AnalogValues.SequenceEqual(analogValues))
			{
                // Copies into the existing buffer instead of keeping the caller's array, so later
                // changes to that array cannot alter AnalogValues without going through this
                // method.
                Array.Copy(analogValues, _AnalogValues, 5);
                RaiseAnalogValuesChanged();
            }
		}

		public void SetExtendedStatus(Byte[] extendedStatus)
		{
			Debug.Assert(extendedStatus != null);
			Debug.Assert(extendedStatus.Length == 4);

            // There is no equality check here, so every call copies the four bytes and raises the
            // notification, even when the bytes are unchanged.
            Array.Copy(extendedStatus, _ExtendedStatus, 4);
            RaiseExtendedStatusChanged();
        }

		public void SetStatusData(ChildDeviceStatus status, DateTime lastEventTimestamp, LinkQuality linkQuality, Byte rssi)
		{
			// Status is set first, so the simplified status is recomputed before the link quality
			// is decided.
			this.Status = status;
			this.LastEventTimestamp = lastEventTimestamp;

			//If link fault is set the link quality field is undefined. Thus the link quality is deemed as unknown
			if(status.HasFlag(ChildDeviceStatus.LinkFault))
			{
				LinkQuality = LinkQuality.Unknown;
			}
			else
			{
				LinkQuality = linkQuality;
			}


			this.RSSI = rssi;

			// The Status setter only notifies when the value changes, so this extra notification
			// makes bindings re-read Status even when the same status is reported again.
			RaisePropertyChanged(nameof(Status));
		}

		/// <summary>
		/// Resets the status and link quality to unknown
		/// </summary>
		public void RestoreUnknownStatusData()
		{
			// Only these two values are reset; the timestamp, RSSI, analog values and extended
			// status keep their last reported contents.
			this.Status = ChildDeviceStatus.Unknown;
			this.LinkQuality = LinkQuality.Unknown;
		}

		/// <summary>
		/// Sets all analog values to zero to reflect that the data isn't know
		/// </summary>
		public void ClearAnalogValues()
		{
			// Zeroes the buffer in place, so AnalogValues shows zeros; a later SetAnalogValues
			// with non-zero values will then differ and notify.
			for (int k = 0; k < _AnalogValues.Length; k++)
			{
				_AnalogValues[k] = 0;
			}
			RaiseAnalogValuesChanged();
		}

		/// <summary>
		/// Sets the Tamper configuration to which it would be set when the device is loaded the first time
		/// </summary>
		public void RestoreDefaultTamperConfiguration() => Model.RestoreDefaultTamperConfiguration();

		/// <summary>
		/// Restores the LED configuration through the model, in the same way as the tamper
		/// configuration above.
		/// </summary>
		public void RestoreDefaultLedConfiguration() => Model.RestoreDefaultLedConfiguration();

		public void OverwriteModelProperties(ChildDeviceModel otherModel)
		{
			Debug.Assert(otherModel != null);

			// These identity and assignment values are saved before CopyTo and written back after
			// it, so the device keeps its own system, child device and network device IDs and its
			// floor. ExpanderNumber and DeviceNumber are not restored and keep whatever CopyTo
			// leaves in them.
			Int32 systemID = this.Model.SystemID;
			Int32 childDeviceID = this.Model.ChildDeviceID;
			Int32? networkDeviceID = this.Model.NetworkDeviceID;
			Int32? floorID = this.Model.FloorID;

			otherModel.CopyTo(this.Model); //The overload "CopyTo(ChildDeviceModel otherModel)" will not overwrite the UniqueID!

			// Keeps the ViewModel's UniqueID in step with the model's after the copy.
			this.UniqueID = this.Model.UniqueID;

			this.Model.OverwriteSystemID(systemID);
			this.Model.OverwriteChildDeviceID(childDeviceID);
			this.Model.NetworkDeviceID = networkDeviceID;
			this.Model.FloorID = floorID;
		}

		/// <summary>
		/// The base class reports no fault flags in InternalStatus; derived device types can
		/// override this with their own check.
		/// </summary>
		public virtual Boolean InternalStatusHasFaultFlags()
		{
			return false;
		}
	}
}
