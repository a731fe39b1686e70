/*
 * Defines the shared base for ancillary input child devices, plus a static helper that builds
 * concrete models from a device identifier. The base class overrides the LED, alarm and tamper
 * defaults it inherits from ChildDeviceModel_Input. It also maps the IsTamperEnabled switch onto
 * the single WallTamperEnabled bit of TamperConfiguration. The helper's CreateDevice checks the
 * identifier's device type and casts its operational subtype. It then returns a
 * WaterLeakageDetectorModel or an UnknownChildDeviceModel, built with the expander and device
 * numbers.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using GalraDor.TaurusConfigurator.Data.DataTypes;
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes.ChildDevices;
using static GalraDor.TaurusConfigurator.Data.GettextHelper;

namespace GalraDor.TaurusConfigurator.Data.Models.ChildDevices.AncillaryInputDevices
{
	public abstract class ChildDeviceModel_AncillaryInputDevice : ChildDeviceModel_Input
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
				return AlarmSettingsFlags.AlarmLatchEnabled;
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
		/// Only the WallTamperEnabled bit is read or written; any other bits in TamperConfiguration
		/// are left as they were when the setter ORs the bit in or masks it out.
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

		public ChildDeviceModel_AncillaryInputDevice(int systemID, int childDeviceID, DeviceIdentifier identifier) :
			base(systemID, childDeviceID, identifier)
		{
			// Debug.Assert is compiled only into debug builds, so in release builds the device
			// type is not checked here.
			Debug.Assert(identifier.GetDeviceType() == DeviceType.AncillaryInputDevice);
		}

		public ChildDeviceModel_AncillaryInputDevice(ChildDeviceModel_AncillaryInputDevice source) : base(source)
		{
		}

		/// <summary>
		/// Protected, so only derived models such as WaterLeakageDetectorModel can use this
		/// expander/device-number form; the helper reaches it through their internal constructors.
		/// </summary>
		protected ChildDeviceModel_AncillaryInputDevice(byte expanderNumber, byte deviceNumber) :
			base(expanderNumber, deviceNumber)
		{
		}

		#endregion
	}

	internal static class ChildDeviceModel_AncillaryInputDevice_Helper
	{
		#region Internal Methods

		internal static ChildDeviceModel CreateDevice(DeviceIdentifier identifier, byte expanderNumber, byte deviceNumber)
		{
			// Rejects identifiers of any other device type before the cast, so the subtype is
			// interpreted as DeviceSubtype_AncillaryInputDevice only for identifiers of this type.
			if (identifier.GetDeviceType() != DeviceType.AncillaryInputDevice)
				throw new ArgumentException(Catalog.GetString("Invalid child device identifier"));

			DeviceSubtype_AncillaryInputDevice deviceSubtype = (DeviceSubtype_AncillaryInputDevice)identifier.GetDeviceSubtype_Operational();

			// The water leakage detector gets its own model; any other identifier becomes an
			// UnknownChildDeviceModel.
			switch (deviceSubtype)
			{
				case DeviceSubtype_AncillaryInputDevice.WaterLeakageDetector:
					return new WaterLeakageDetectorModel(expanderNumber, deviceNumber);

				default:
					return new UnknownChildDeviceModel(identifier, expanderNumber, deviceNumber);
			}
		}

		/// <summary>
		/// Builds and returns a new empty list on each call, so enumerating it yields no
		/// identifiers.
		/// </summary>
		internal static IEnumerable<DeviceIdentifier> GetAvailableDevices()
		{
			List<DeviceIdentifier> deviceTypeIdentifiers = new List<DeviceIdentifier>();
			return deviceTypeIdentifiers;
		}

		#endregion
	}
}
