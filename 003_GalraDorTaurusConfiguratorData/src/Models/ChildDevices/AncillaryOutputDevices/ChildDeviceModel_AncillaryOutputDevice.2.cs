/*
 * Supplies the base for ancillary output child devices, plus a helper that creates their models
 * from an identifier. Unlike the input variants, it overrides the default alarm LED setting
 * (OnExpanderAck) rather than an alarm setting. Its LED flag and tamper defaults match theirs, and
 * IsTamperEnabled again maps onto WallTamperEnabled alone. CreateDevice validates the device type,
 * and every identifier that passes becomes an UnknownChildDeviceModel.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using GalraDor.TaurusConfigurator.Data.DataTypes;
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes.ChildDevices;
using static GalraDor.TaurusConfigurator.Data.GettextHelper;

namespace GalraDor.TaurusConfigurator.Data.Models.ChildDevices.AncillaryOutputDevices
{
	public abstract class ChildDeviceModel_AncillaryOutputDevice : ChildDeviceModel_Output
	{
		#region Protected Properties (overrides)

		protected override AlarmLedSettings DEFAULT_ALARM_LED_CONFIGURATION
		{
			get
			{
				return AlarmLedSettings.OnExpanderAck;
			}
		}

		protected override LedSettingsFlags DEFAULT_OTHER_LED_CONFIGURATION
		{
			get
			{
				return LedSettingsFlags.FaultEnabled | LedSettingsFlags.TamperRelationEnabled;
			}
		}

		protected override TamperSettingsFlags DEFAULT_TAMPER_CONFIGURATION
		{
			get
			{
				return TamperSettingsFlags.WallTamperEnabled;
			}
		}

		#endregion

		#region Public Properties (overrides)

		/// <summary>
		/// Example: with only WallTamperEnabled set, the getter returns true; assigning false masks
		/// that bit out of TamperConfiguration, and the getter then returns false.
		/// </summary>
		public override bool IsTamperEnabled
		{
			get
			{
				return TamperConfiguration.HasFlag(TamperSettingsFlags.WallTamperEnabled);
			}
			set
			{
				if (value == true)
					TamperConfiguration |= TamperSettingsFlags.WallTamperEnabled;
				else
					TamperConfiguration &= ~TamperSettingsFlags.WallTamperEnabled;
			}
		}

		#endregion

		#region Constructors

		public ChildDeviceModel_AncillaryOutputDevice(int systemID, int childDeviceID, DeviceIdentifier identifier) :
			base(systemID, childDeviceID, identifier)
		{
			// Debug.Assert is active only in debug builds; release builds skip this device-type
			// check.
			Debug.Assert(identifier.GetDeviceType() == DeviceType.AncillaryOutputDevice);
		}

		public ChildDeviceModel_AncillaryOutputDevice(ChildDeviceModel_AncillaryOutputDevice source) : base(source)
		{
		}

		protected ChildDeviceModel_AncillaryOutputDevice(byte expanderNumber, byte deviceNumber) :
			base(expanderNumber, deviceNumber)
		{
		}

		#endregion
	}

	internal static class ChildDeviceModel_AncillaryOutputDevice_Helper
	{
		#region Internal Methods

		internal static ChildDeviceModel CreateDevice(DeviceIdentifier identifier, byte expanderNumber, byte deviceNumber)
		{
			// Checked before the cast, so the subtype is interpreted as
			// DeviceSubtype_AncillaryOutputDevice only for identifiers of this type.
			if (identifier.GetDeviceType() != DeviceType.AncillaryOutputDevice)
				throw new ArgumentException(Catalog.GetString("Invalid child device identifier"));

			DeviceSubtype_AncillaryOutputDevice deviceSubtype = (DeviceSubtype_AncillaryOutputDevice)identifier.GetDeviceSubtype_Operational();

			switch (deviceSubtype)
			{
				default:
					return new UnknownChildDeviceModel(identifier, expanderNumber, deviceNumber);
			}
		}

		/// <summary>
		/// Returns a fresh empty list on each call.
		/// </summary>
		internal static IEnumerable<DeviceIdentifier> GetAvailableDevices()
		{
			List<DeviceIdentifier> deviceTypeIdentifiers = new List<DeviceIdentifier>();
			return deviceTypeIdentifiers;
		}

		#endregion
	}
}
