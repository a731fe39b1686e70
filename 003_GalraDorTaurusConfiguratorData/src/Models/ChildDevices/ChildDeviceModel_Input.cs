/*
 * Abstract base for input child devices. Its three constructors only pass their arguments on to
 * ChildDeviceModel: by system and child-device IDs with an identifier, by copying another input
 * model, or by expander and device number. It overrides two base defaults, so input models start
 * with OnExpanderAck alarm LEDs and latched alarms.
 */
using System;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes.ChildDevices;
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;

namespace GalraDor.TaurusConfigurator.Data.Models.ChildDevices
{
	public abstract class ChildDeviceModel_Input : ChildDeviceModel
	{
		#region Constructors

		public ChildDeviceModel_Input(Int32 systemID, Int32 childDeviceID, DeviceIdentifier identifier) : base(systemID, childDeviceID, identifier)
		{
		}

		public ChildDeviceModel_Input(ChildDeviceModel_Input source) : base(source)
		{
		}

		/// <summary>
		/// Protected, so only subclasses can build a model from an expander and device number.
		/// </summary>
		protected ChildDeviceModel_Input(Byte expanderNumber, Byte deviceNumber) : base(expanderNumber, deviceNumber)
		{
		}

		#endregion


		#region Overridden Properties

		protected override Models.DataTypes.ChildDevices.AlarmLedSettings DEFAULT_ALARM_LED_CONFIGURATION => Models.DataTypes.ChildDevices.AlarmLedSettings.OnExpanderAck;
		protected override Models.DataTypes.ChildDevices.AlarmSettingsFlags DEFAULT_ALARM_CONFIGURATION => Models.DataTypes.ChildDevices.AlarmSettingsFlags.AlarmLatchEnabled;

		#endregion
	}
}
