/*
 * Abstract base for child devices that are both input and output. Its constructors only pass their
 * arguments on to ChildDeviceModel, and it overrides the alarm LED default and the alarm default.
 */
using System;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes.ChildDevices;
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;

namespace GalraDor.TaurusConfigurator.Data.Models.ChildDevices
{
	public abstract class ChildDeviceModel_InputOutput : ChildDeviceModel
	{
		#region Constructors

		public ChildDeviceModel_InputOutput(Int32 systemID, Int32 childDeviceID, DeviceIdentifier identifier) : base(systemID, childDeviceID, identifier)
		{
		}

		public ChildDeviceModel_InputOutput(ChildDeviceModel_InputOutput source) : base(source)
		{
		}

		protected ChildDeviceModel_InputOutput(Byte expanderNumber, Byte deviceNumber) : base(expanderNumber, deviceNumber)
		{
		}
		#endregion


		#region Overridden Properties

		/// <summary>
		/// These are the same defaults as ChildDeviceModel_Input: OnExpanderAck for the alarm LED
		/// and AlarmLatchEnabled for alarms. ChildDeviceModel_Output instead turns alarms off.
		/// </summary>
		protected override Models.DataTypes.ChildDevices.AlarmLedSettings DEFAULT_ALARM_LED_CONFIGURATION => Models.DataTypes.ChildDevices.AlarmLedSettings.OnExpanderAck;
		protected override Models.DataTypes.ChildDevices.AlarmSettingsFlags DEFAULT_ALARM_CONFIGURATION => Models.DataTypes.ChildDevices.AlarmSettingsFlags.AlarmLatchEnabled;

		#endregion
	}
}
