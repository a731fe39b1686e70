/*
 * Concrete model for the wall sounder module, a synchronized audio-visual output. It widens the
 * default tamper configuration to wall tamper plus intrusion tamper, and IsTamperEnabled treats
 * those two bits as one switch. Clone copies through the source constructor.
 */
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes.ChildDevices;
using System.Diagnostics;

namespace GalraDor.TaurusConfigurator.Data.Models.ChildDevices.AudioVisual_Synchronized
{
	public sealed class WallSounderModel : ChildDeviceModel_AudioVisual_Synchronized
	{
		#region Protected Properties (overrides)

		protected override TamperSettingsFlags DEFAULT_TAMPER_CONFIGURATION
		{
			get
			{
				return TamperSettingsFlags.WallTamperEnabled | TamperSettingsFlags.IntrusionTamperEnabled;
			}
		}

		#endregion

		#region Public Properties (overrides)

		/// <summary>
		/// HasFlag with the combined value is true only when both bits are set. Example: with only
		/// WallTamperEnabled set, the getter returns false; assigning true adds
		/// IntrusionTamperEnabled, and assigning false clears both bits.
		/// </summary>
		public override bool IsTamperEnabled
		{
			get
			{
				return TamperConfiguration.HasFlag(TamperSettingsFlags.WallTamperEnabled | TamperSettingsFlags.IntrusionTamperEnabled);
			}
			set
			{
				if (value == true)
					TamperConfiguration |= TamperSettingsFlags.WallTamperEnabled | TamperSettingsFlags.IntrusionTamperEnabled;
				else
					TamperConfiguration &= ~(TamperSettingsFlags.WallTamperEnabled | TamperSettingsFlags.IntrusionTamperEnabled);
			}
		}

		#endregion

		#region Constructors

		public WallSounderModel(int systemID, int childDeviceID, DeviceIdentifier identifier) :
			base(systemID, childDeviceID, identifier)
		{
			// Accepts four WallSounderModule identifiers: the sounder and sounder-beacon, each in
			// plain and white. The check runs only in debug builds.
			Debug.Assert(
				identifier == DeviceIdentifier.AudioVisual_Synchronized_WallSounderModule_Sounder ||
				identifier == DeviceIdentifier.AudioVisual_Synchronized_WallSounderModule_SounderBeacon ||
				identifier == DeviceIdentifier.AudioVisual_Synchronized_WallSounderModule_Sounder_White ||
				identifier == DeviceIdentifier.AudioVisual_Synchronized_WallSounderModule_SounderBeacon_White);
		}

		public WallSounderModel(WallSounderModel source) : base(source)
		{
		}

		internal WallSounderModel(byte expanderNumber, byte deviceNumber) : base(expanderNumber, deviceNumber)
		{
		}

		#endregion

		#region ICloneable Interface Implementation

		public override DeviceModel Clone()
		{
			return new WallSounderModel(this);
		}

		#endregion
	}
}
