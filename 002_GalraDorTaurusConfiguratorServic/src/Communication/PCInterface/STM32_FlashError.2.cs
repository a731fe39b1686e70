/*
 * Flash error flags packed into a 32-bit value, with each error taking one of the low twelve bits
 * so that several can combine; for example, 0x00000006 means Programming plus WriteProtection.
 */
using System;

namespace GalraDor.TaurusConfigurator.Services.Communication.PCInterface
{
	[Flags]
	public enum STM32_FlashError : uint
	{
		Operation = 0x00000001U,
		Programming = 0x00000002U,
		WriteProtection = 0x00000004U,
		ProgrammingAlignment = 0x00000008U,
		Size = 0x00000010U,
		ProgrammingSequence = 0x00000020U,
		FastProgrammingDataMiss = 0x00000040U,
		FastProgramming = 0x00000080U,
		ReadProtection = 0x00000100U,
		OptionValidityr = 0x00000200U,
		TwoECCErrorsDetected = 0x00000400U,
		BootNotProgrammed = 0x00000800U,
	}
}
