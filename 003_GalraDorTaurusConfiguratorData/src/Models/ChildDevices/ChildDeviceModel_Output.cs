/*
 * Abstract base for output child devices. Its constructors only pass their arguments on to
 * ChildDeviceModel, and it changes the alarm default.
 */
using System;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes.ChildDevices;
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;

namespace GalraDor.TaurusConfigurator.Data.Models.ChildDevices
{
	public abstract class ChildDeviceModel_Output : ChildDeviceModel
	{
		#region Constructors

		public ChildDeviceModel_Output(Int32 systemID, Int32 childDeviceID, DeviceIdentifier identifier) : base(systemID, childDeviceID, identifier)
		{
		}

		public ChildDeviceModel_Output(ChildDeviceModel_Output source) : base(source)
		{
		}

		protected ChildDeviceModel_Output(Byte expanderNumber, Byte deviceNumber) : base(expanderNumber, deviceNumber)
		{
		}

		#endregion


		#region Overridden Properties

		/// <summary>
		/// Only the alarm default is overridden, with Disabled. The alarm LED default stays
		/// whatever ChildDeviceModel defines.
		/// </summary>
		protected override Models.DataTypes.ChildDevices.AlarmSettingsFlags DEFAULT_ALARM_CONFIGURATION => Models.DataTypes.ChildDevices.AlarmSettingsFlags.Disabled;

		#endregion
	}
}
