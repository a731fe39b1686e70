/*
 * Base class and model factory for non-synchronized audio-visual child devices. The base adds
 * nothing beyond ChildDeviceModel_Output except a debug-only device-type assertion, so all its
 * defaults come from that parent. CreateDevice throws ArgumentException for identifiers of other
 * device types and wraps every other identifier in an UnknownChildDeviceModel. GetAvailableDevices
 * returns an empty list.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using GalraDor.TaurusConfigurator.Data.DataTypes;
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using static GalraDor.TaurusConfigurator.Data.GettextHelper;

namespace GalraDor.TaurusConfigurator.Data.Models.ChildDevices.AudioVisual_NonSynchronized
{
	public abstract class ChildDeviceModel_AudioVisual_NonSynchronized : ChildDeviceModel_Output
	{
		#region Constructors

		public ChildDeviceModel_AudioVisual_NonSynchronized(int systemID, int childDeviceID, DeviceIdentifier identifier) :
			base(systemID, childDeviceID, identifier)
		{
			Debug.Assert(identifier.GetDeviceType() == DeviceType.AudioVisual_NonSynchronized);
		}

		public ChildDeviceModel_AudioVisual_NonSynchronized(ChildDeviceModel_AudioVisual_NonSynchronized source) : base(source)
		{
		}

		/// <summary>
		/// Protected, so derived models must expose the expander/device-number form to the helper
		/// themselves.
		/// </summary>
		protected ChildDeviceModel_AudioVisual_NonSynchronized(byte expanderNumber, byte deviceNumber) :
			base(expanderNumber, deviceNumber)
		{
		}

		#endregion
	}

	internal static class ChildDeviceModel_AudioVisual_NonSynchronized_Helper
	{
		#region Internal Methods

		internal static ChildDeviceModel CreateDevice(DeviceIdentifier identifier, byte expanderNumber, byte deviceNumber)
		{
			if (identifier.GetDeviceType() != DeviceType.AudioVisual_NonSynchronized)
				throw new ArgumentException(Catalog.GetString("Invalid child device identifier"));

			DeviceSubtype_AudioVisual_NonSynchronized deviceSubtype = (DeviceSubtype_AudioVisual_NonSynchronized)identifier.GetDeviceSubtype_Operational();

			// No subtype is mapped to its own model here, so every call reaches the default
			// branch.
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
