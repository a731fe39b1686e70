/*
 * Concrete output-module model for the remote indicator, with no settings of its own. The public
 * constructor fixes the OutputModule_RemoteIndicator identifier, the internal one takes expander
 * and device numbers, and Clone builds a copy through the source constructor.
 */
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;

namespace GalraDor.TaurusConfigurator.Data.Models.ChildDevices.OutputModules
{
	public sealed class RemoteIndicatorModel : ChildDeviceModel_OutputModule
	{
		#region Constructors

		public RemoteIndicatorModel(int systemID, int childDeviceID) :
			base(systemID, childDeviceID, DeviceIdentifier.OutputModule_RemoteIndicator)
		{
		}

		public RemoteIndicatorModel(RemoteIndicatorModel source) : base(source)
		{
		}

		internal RemoteIndicatorModel(byte expanderNumber, byte deviceNumber) : base(expanderNumber, deviceNumber)
		{
		}

		#endregion

		#region ICloneable Interface Implementation

		public override DeviceModel Clone()
		{
			return new RemoteIndicatorModel(this);
		}

		#endregion
	}
}
