/*
 * Output-module model for a door holder, exposing its category B configuration as flags stored in
 * RawParameter06. CatBConfig casts that byte to and from DoorHolderCatBConfigFlags. IsCatBEnabled
 * reads and rewrites CatBConfig to test or toggle the IsCatBEnabled bit while keeping the other
 * bits.
 */
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Data.ViewModels.DataTypes.ChildDevices.OutputModules;

namespace GalraDor.TaurusConfigurator.Data.Models.ChildDevices.OutputModules
{
	public sealed class DoorHolderModel : ChildDeviceModel_OutputModule
	{
		#region Public Properties

		public DoorHolderCatBConfigFlags CatBConfig
		{
			get
			{
				return (DoorHolderCatBConfigFlags)RawParameter06;
			}
			set
			{
				// The cast to byte keeps only the low eight bits of the flags value, since
				// RawParameter06 holds a single byte.
				RawParameter06 = (byte)value;
			}
		}

		public bool IsCatBEnabled
		{
			get
			{
				return CatBConfig.HasFlag(DoorHolderCatBConfigFlags.IsCatBEnabled);
			}
			set
			{
				if (value == true)
					CatBConfig |= DoorHolderCatBConfigFlags.IsCatBEnabled;
				else
					CatBConfig &= ~DoorHolderCatBConfigFlags.IsCatBEnabled;
			}
		}

		#endregion

		#region Constructors

		public DoorHolderModel(int systemID, int childDeviceID) :
			base(systemID, childDeviceID, DeviceIdentifier.OutputModule_DoorHolder)
		{
			// Only this constructor writes CatBConfig; the copy and expander/device-number
			// constructors leave RawParameter06 as their base constructors set it.
			CatBConfig = DoorHolderCatBConfigFlags.None;
		}

		public DoorHolderModel(DoorHolderModel source) : base(source)
		{
		}

		internal DoorHolderModel(byte expanderNumber, byte deviceNumber) : base(expanderNumber, deviceNumber)
		{
		}

		#endregion

		#region ICloneable Interface Implementation

		public override DeviceModel Clone()
		{
			return new DoorHolderModel(this);
		}

		#endregion
	}
}
