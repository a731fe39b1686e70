/*
 * Provides the base for ancillary input/output child devices and a helper that turns an identifier
 * into a model. The defaults match the ancillary input base, except that alarms default to
 * AlarmSettingsFlags.Disabled. IsTamperEnabled toggles only the WallTamperEnabled bit. The helper
 * validates the device type and has no subtype cases, so it returns an UnknownChildDeviceModel for
 * every identifier that passes the check.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using GalraDor.TaurusConfigurator.Data.DataTypes;
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes.ChildDevices;
using static GalraDor.TaurusConfigurator.Data.GettextHelper;

namespace GalraDor.TaurusConfigurator.Data.Models.ChildDevices.AncillaryInputOutputDevices
{
	public abstract class ChildDeviceModel_AncillaryInputOutputDevice : ChildDeviceModel_InputOutput
	{
		#region Protected Properties (overrides)

		protected override LedSettingsFlags DEFAULT_OTHER_LED_CONFIGURATION
		{
			get
			{
				return LedSettingsFlags.FaultEnabled | LedSettingsFlags.TamperRelationEnabled;
			}
		}

		protected override AlarmSettingsFlags DEFAULT_ALARM_CONFIGURATION
		{
			get
			{
				// Unlike the ancillary input base, which enables alarm latching by default, this
				// family starts with alarms disabled.
				return AlarmSettingsFlags.Disabled;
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

		public ChildDeviceModel_AncillaryInputOutputDevice(int systemID, int childDeviceID, DeviceIdentifier identifier) :
			base(systemID, childDeviceID, identifier)
		{
			Debug.Assert(identifier.GetDeviceType() == DeviceType.AncillaryInputOutputDevice);
		}

		public ChildDeviceModel_AncillaryInputOutputDevice(ChildDeviceModel_AncillaryInputOutputDevice source) : base(source)
		{
		}

		/// <summary>
		/// Public here, whereas the matching constructor in the ancillary input and ancillary
		/// output bases is protected.
		/// </summary>
		public ChildDeviceModel_AncillaryInputOutputDevice(byte expanderNumber, byte deviceNumber) :
			base(expanderNumber, deviceNumber)
		{
		}

		#endregion
	}

	internal static class ChildDeviceModel_AncillaryInputOutputDevice_Helper
	{
		#region Internal Methods

		internal static ChildDeviceModel CreateDevice(DeviceIdentifier identifier, byte expanderNumber, byte deviceNumber)
		{
			// An identifier of another device type throws ArgumentException with a localized
			// message instead of being wrapped as an unknown device.
			if (identifier.GetDeviceType() != DeviceType.AncillaryInputOutputDevice)
				throw new ArgumentException(Catalog.GetString("Invalid child device identifier"));

			DeviceSubtype_AncillaryInputOutputDevice deviceSubtype = (DeviceSubtype_AncillaryInputOutputDevice)identifier.GetDeviceSubtype_Operational();

			// With only a default branch, any subtype value, named or not, yields an
			// UnknownChildDeviceModel that carries the original identifier.
			switch (deviceSubtype)
			{
				default:
					return new UnknownChildDeviceModel(identifier, expanderNumber, deviceNumber);
			}
		}

		internal static IEnumerable<DeviceIdentifier> GetAvailableDevices()
		{
			List<DeviceIdentifier> deviceTypeIdentifiers = new List<DeviceIdentifier>();
			return deviceTypeIdentifiers;
		}

		#endregion
	}
}
