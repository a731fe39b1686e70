/*
 * Base class and factory for synchronized audio-visual child devices. The base only asserts, in
 * debug builds, that the identifier is of this device type, and otherwise inherits all defaults
 * from ChildDeviceModel_Output. CreateDevice validates the device type and maps the
 * WallSounderModule subtype to a WallSounderModel. Any other subtype is wrapped in an
 * UnknownChildDeviceModel that keeps the identifier.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using GalraDor.TaurusConfigurator.Data.DataTypes;
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GettextHelper;

namespace GalraDor.TaurusConfigurator.Data.Models.ChildDevices.AudioVisual_Synchronized
{
	public abstract class ChildDeviceModel_AudioVisual_Synchronized : ChildDeviceModel_Output
	{
		#region Constructors

		public ChildDeviceModel_AudioVisual_Synchronized(int systemID, int childDeviceID, DeviceIdentifier identifier) :
			base(systemID, childDeviceID, identifier)
		{
			Debug.Assert(identifier.GetDeviceType() == DeviceType.AudioVisual_Synchronized);
		}

		public ChildDeviceModel_AudioVisual_Synchronized(ChildDeviceModel_AudioVisual_Synchronized source) : base(source)
		{
		}

		protected ChildDeviceModel_AudioVisual_Synchronized(byte expanderNumber, byte deviceNumber) :
			base(expanderNumber, deviceNumber)
		{
		}

		#endregion
	}

	internal static class ChildDeviceModel_AudioVisual_Synchronized_Helper
	{
		#region Internal Methods

		internal static ChildDeviceModel CreateDevice(DeviceIdentifier identifier, byte expanderNumber, byte deviceNumber)
		{
			if ((identifier.GetDeviceType() != DeviceType.AudioVisual_Synchronized))
				throw new ArgumentException(Catalog.GetString("Invalid child device identifier"));

			// The operational subtype is cast to this family's enum; a value with no named member
			// still reaches the default branch.
			DeviceSubtype_AudioVisual_Synchronized deviceSubtype = (DeviceSubtype_AudioVisual_Synchronized)identifier.GetDeviceSubtype_Operational();

			switch (deviceSubtype)
			{
				case DeviceSubtype_AudioVisual_Synchronized.WallSounderModule:
					// Built through WallSounderModel's internal constructor, which takes only the
					// expander and device numbers.
					return new WallSounderModel(expanderNumber, deviceNumber);

				default:
					return new UnknownChildDeviceModel(identifier, expanderNumber, deviceNumber);
			}
		}

		/// <summary>
		/// Returns a new empty list on each call.
		/// </summary>
		internal static IEnumerable<DeviceIdentifier> GetAvailableDevices()
		{
			List<DeviceIdentifier> deviceTypeIdentifiers = new List<DeviceIdentifier>();
			return deviceTypeIdentifiers;
		}

		#endregion
	}
}
