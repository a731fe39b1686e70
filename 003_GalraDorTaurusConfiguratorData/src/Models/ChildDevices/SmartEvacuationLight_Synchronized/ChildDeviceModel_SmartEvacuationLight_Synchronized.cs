/*
 * Model of the synchronized smart evacuation light, an input-output child device that stores its
 * normal and emergency dimming levels in the generic RawParameter01 and RawParameter02 slots. The
 * identifier-based constructor checks the device type and sets both levels to 100; the copy and
 * expander constructors do not set them here. Its defaults turn off alarm and tamper handling and
 * enable fault LED indication.
 */
using System;
using System.Diagnostics;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes.ChildDevices;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes.ChildDevices;
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;

namespace GalraDor.TaurusConfigurator.Data.Models.ChildDevices.SmartEvacuationLight_Synchronized
{
	public abstract class ChildDeviceModel_SmartEvacuationLight_Synchronized : ChildDeviceModel_InputOutput
	{
		#region Constructors

		public ChildDeviceModel_SmartEvacuationLight_Synchronized(Int32 systemID, Int32 childDeviceID, DeviceIdentifier identifier) : base(systemID, childDeviceID, identifier)
		{
			// This check runs only in debug builds; in a release build an identifier of another
			// device type is accepted without error.
			Debug.Assert(identifier.GetDeviceType() == DeviceType.SmartEvacuationLight_Synchronized);



			// Set default parameters

			this.DimmingPercentageNormal = 100;

			this.DimmingPercentageEmergency = 100;

		}

		public ChildDeviceModel_SmartEvacuationLight_Synchronized(ChildDeviceModel_SmartEvacuationLight_Synchronized source) : base(source)
		{
		}



		protected ChildDeviceModel_SmartEvacuationLight_Synchronized(Byte expanderNumber, Byte deviceNumber)

			: base(expanderNumber, deviceNumber)

		{

		}
		#endregion


		#region Overridden Properties

		protected override Models.DataTypes.ChildDevices.LedSettingsFlags DEFAULT_OTHER_LED_CONFIGURATION => Models.DataTypes.ChildDevices.LedSettingsFlags.FaultEnabled;


		/// <summary>
		/// Replaces the AlarmLatchEnabled default inherited from ChildDeviceModel_InputOutput.
		/// </summary>
		protected override Models.DataTypes.ChildDevices.AlarmSettingsFlags DEFAULT_ALARM_CONFIGURATION => Models.DataTypes.ChildDevices.AlarmSettingsFlags.Disabled;


		protected override Models.DataTypes.ChildDevices.TamperSettingsFlags DEFAULT_TAMPER_CONFIGURATION => Models.DataTypes.ChildDevices.TamperSettingsFlags.Disabled;

		public override Boolean IsTamperEnabled
		{

			get => this.TamperConfiguration.HasFlag(TamperSettingsFlags.WallTamperEnabled);

			set

			{

				// Sets or clears only the WallTamperEnabled bit and leaves every other
				// TamperConfiguration bit as it is.
				if (value)

					this.TamperConfiguration |= TamperSettingsFlags.WallTamperEnabled;

				else

					this.TamperConfiguration &= ~TamperSettingsFlags.WallTamperEnabled;

			}

		}

		#endregion


		#region Public Properties

		/// <summary>
		/// Any Byte from 0 to 255 is stored unchanged; nothing limits the value to 100.
		/// </summary>
		public Byte DimmingPercentageNormal {

			get => this.RawParameter01;

			set => this.RawParameter01 = value;

		}

		public Byte DimmingPercentageEmergency

		{

			get => this.RawParameter02;

			set => this.RawParameter02 = value;

		}

		#endregion
	}
}
