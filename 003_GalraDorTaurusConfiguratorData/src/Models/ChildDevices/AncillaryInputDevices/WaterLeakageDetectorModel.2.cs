/*
 * Concrete ancillary input model for the water leakage detector. The public constructor fixes the
 * identifier to AncillaryInputDevice_WaterLeakageDetector, the internal one is what the ancillary
 * input helper calls with expander and device numbers, and Clone copies through the source
 * constructor.
 */
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;

namespace GalraDor.TaurusConfigurator.Data.Models.ChildDevices.AncillaryInputDevices
{
	public sealed class WaterLeakageDetectorModel : ChildDeviceModel_AncillaryInputDevice
	{
		#region Constructors

		public WaterLeakageDetectorModel(int systemID, int childDeviceID) :
			base(systemID, childDeviceID, DeviceIdentifier.AncillaryInputDevice_WaterLeakageDetector)
		{
		}

		public WaterLeakageDetectorModel(WaterLeakageDetectorModel source) : base(source)
		{
		}

		internal WaterLeakageDetectorModel(byte expanderNumber, byte deviceNumber) : base(expanderNumber, deviceNumber)
		{
		}

		#endregion

		#region ICloneable Interface Implementation

		public override DeviceModel Clone()
		{
			return new WaterLeakageDetectorModel(this);
		}

		#endregion
	}
}
