using System;
using System.Linq;
using GalraDor.TaurusConfigurator.Data.Models;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes;
using GalraDor.TaurusConfigurator.Data.ViewModels.DataTypes;
using CommunityToolkit.Mvvm.ComponentModel;

namespace GalraDor.TaurusConfigurator.Data.ViewModels
{
	/// <summary>
	/// The View Model type that provides indications of simplified status values for all type of devices.
	/// </summary>
	/// <remarks>
	/// Simplified status describe the state of the device by showing user friendly images on device icons.
	/// </remarks>
	public class DeviceStatusViewModel: ObservableObject
	{
		/// <summary>
		/// Gets or sets the last time a monitoring event (any type of) is successfully received from the device
		/// </summary>
		public DateTime LastEventTimestamp
		{
			get => this._lastEventTimestamp;
			protected set => SetProperty(ref this._lastEventTimestamp, value);
		}
		private DateTime _lastEventTimestamp;

		/// <summary>
		/// Gets the simplified link quality.
		/// </summary>
		public LinkQuality SimplifiedLinkQuality
		{
			get => this._simplifiedLinkQuality;
			protected set => SetProperty(ref this._simplifiedLinkQuality, value);
		}
		private LinkQuality _simplifiedLinkQuality;

		/// <summary>
		/// Gets or sets the last time the SimplifiedLinkQuality property is set.
		/// </summary>
		public DateTime LastLinkQualityTimestamp
		{
			get => this._lastLinkQualityTimestamp;
			set => SetProperty(ref this._lastLinkQualityTimestamp, value);
		}
		private DateTime _lastLinkQualityTimestamp;

		/// <summary>
		/// Gets simplified status value
		/// </summary>
		public SimplifiedDeviceStatus SimplifiedStatus
		{
			get => this._simplifiedStatus;
			protected set => SetProperty(ref this._simplifiedStatus, value);
		}
		private SimplifiedDeviceStatus _simplifiedStatus;

		/// <summary>
		/// Gets or sets the last time device sent any type of data successfully
		/// </summary>
		public DateTime LastDataTimestamp
		{
			get => this._lastDataTimestamp;
			set => SetProperty(ref this._lastDataTimestamp, value);
		}
		private DateTime _lastDataTimestamp;

		/// <summary>
		/// Gets or sets the "current epoch" value of the device
		/// </summary>
		public int LastEpoch
		{
			get => this._lastEpoch;
			set => SetProperty(ref this._lastEpoch, value);
		}
		private int _lastEpoch;

		/// <summary>
		/// Initializes a new instance of the <see cref="DeviceStatusViewModel"/> class.
		/// </summary>
		public DeviceStatusViewModel()
		{
			// Both indications start as Unknown until the first monitoring data arrives.
			this.SimplifiedStatus = SimplifiedDeviceStatus.Unknown;
			this.SimplifiedLinkQuality = LinkQuality.Unknown;
		}
	}
}
