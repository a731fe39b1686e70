/*
 * Concrete child-device model with no type-specific parameters. It can be built by copying any
 * ChildDeviceModel, from an identifier plus expander and device number, or from system and
 * child-device IDs. Clone returns a new instance through the copy constructor.
 */
using System;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes.ChildDevices;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes.ChildDevices;
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;

namespace GalraDor.TaurusConfigurator.Data.Models.ChildDevices
{
	public class UnknownChildDeviceModel : ChildDeviceModel
	{
		#region Constructors

		public UnknownChildDeviceModel(ChildDeviceModel source) : base(source)

		{

		}

		public UnknownChildDeviceModel(DeviceIdentifier identifier, Byte expanderNumber, Byte deviceNumber)

			: base(expanderNumber, deviceNumber)

		{

			// The expander-based base constructor takes no identifier, so the identifier is
			// assigned afterwards.
			this.Identifier = identifier;

		}

		public UnknownChildDeviceModel(Int32 systemID, Int32 childDeviceID, DeviceIdentifier identifier): base(systemID, childDeviceID, identifier)

		{

		}
		#endregion


		#region Overridden Properties

		protected override GalraDor.TaurusConfigurator.Data.Models.DataTypes.ChildDevices.TamperSettingsFlags DEFAULT_TAMPER_CONFIGURATION => TamperSettingsFlags.Disabled;


		protected override GalraDor.TaurusConfigurator.Data.Models.DataTypes.ChildDevices.AlarmSettingsFlags DEFAULT_ALARM_CONFIGURATION => AlarmSettingsFlags.AlarmLatchEnabled;


		/// <summary>
		/// A plain stored flag, not derived from TamperConfiguration bits as in the synchronized
		/// evacuation light model.
		/// </summary>
		public override Boolean IsTamperEnabled { get; set; }

		#endregion


		#region Overridden Methods

		public override DeviceModel Clone() => new UnknownChildDeviceModel(this);
		#endregion
	}
}
