/*
 * Bit flags that report what a system check found missing, with six single-bit conditions that can
 * be combined. For example, NeedDiscovery | NoChildDevices is 1 + 16 = 17.
 */
using System;

namespace GalraDor.TaurusConfigurator.Data.DataTypes
{
	[Flags]
	public enum SystemValidationResult_Evmeria : byte
	{
		/// <summary>
		/// Success is zero, so HasFlag(Success) is true for every value; test for success by
		/// equality with zero instead.
		/// </summary>
		Success = (0 << 0),
		NeedDiscovery = 1 << 0,
		NeedProgramming_NetworkDevice = 1 << 1,
		NeedLink_ChildDevice = 1 << 2,
		NeedProgramming_ChildDevice = 1 << 3,
		NoChildDevices = 1 << 4,
		InvalidBaseSoundersSequence = 1 << 5,

		// Other names of the same values, as the callers write them.
		Succeeded = Success,
		NoDiscovery = NeedDiscovery,
		NetworkNeedProgramming = NeedProgramming_NetworkDevice,
		DeviceNeedLinking = NeedLink_ChildDevice,
		DeviceNeedProgramming = NeedProgramming_ChildDevice,
		NoAssociatedDevice = NoChildDevices,
		WrongVirtualAddress = InvalidBaseSoundersSequence
	}
}
