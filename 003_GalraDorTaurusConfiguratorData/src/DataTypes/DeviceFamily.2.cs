using System;

namespace GalraDor.TaurusConfigurator.Data.DataTypes
{
	/// <summary>
	/// It is used to map Customer Code.
	/// </summary>
	public enum DeviceFamily : Byte
	{
		/// <summary>
		/// 0x00 and 0xFF bound the range and mean no family.
		/// </summary>
		None_00 = 0x00,
		Taurus = 0x01,
		EvmeriaReach = 0x02,
		SydeniaReach = 0x03,
		SafeEscape = 0x04,
		Talmenex = 0x05,
		None_FF = 0xFF
	}
}
