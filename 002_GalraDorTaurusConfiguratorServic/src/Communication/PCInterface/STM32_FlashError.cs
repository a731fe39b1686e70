/*
 * Bit flags for flash error conditions reported by an STM32 microcontroller. Because the enum is
 * marked Flags, one uint can carry several errors at once: 0x00000006 means Programming and
 * WriteProtection together. No member is zero, so a cleared value holds no named flag.
 */
using System;

namespace GalraDor.TaurusConfigurator.Services.Communication.PCInterface
{
    /// <summary>
    ///  
    ///    @arg @ref FLASH_ERROR_RD       FLASH Read Protection error flag (PCROP)
    ///    @arg @ref FLASH_ERROR_WRP      FLASH Write Protection error flag
    ///    @arg @ref FLASH_ERROR_PROGRAM  FLASH Programming error flag
    ///    @arg @ref FLASH_ERROR_OPERATION FLASH Operation error flag
	/// 
	/// 
	/// FLASH_FLAG_SR_ERRORS
    /// </summary>
    [Flags]
    public enum STM32_FlashError : uint
    {
        /// <summary>
        /// Each of bits 0 to 11 is used exactly once, so test a flag with a bitwise AND or HasFlag
        /// rather than with equality.
        /// </summary>
        Operation = 0x00000001U,  /*!< FLASH Operation error flag */
        Programming = 0x00000002U,  /*!< FLASH Programming error flag */
        WriteProtection = 0x00000004U,  /*!< FLASH Write protected error flag */
        ProgrammingAlignment = 0x00000008U, /*!< FLASH Programming Type miss alignment */
        Size = 0x00000010U, /*!< FLASH Size error flag */
        ProgrammingSequence = 0x00000020U,  /*!< FLASH Programming sequence error flag */
        FastProgrammingDataMiss = 0x00000040U,  /*!< FLASH Fast Programming Data miss error flag */
        FastProgramming = 0x00000080U,  /*!< FLASH Fast Programming error flag */
        ReadProtection = 0x00000100U,  /*!< FLASH Read Protection error flag (PCROP) */
        OptionValidityr = 0x00000200U,  /*!< FLASH Option validity error flag */
        TwoECCErrorsDetected = 0x00000400U,  /*!< Two ECC errors have been detected */
        /// <summary>
        /// This is the highest named bit, 0x800; a value with any higher bit set prints as a bare
        /// number.
        /// </summary>
        BootNotProgrammed = 0x00000800U   /*!< Last boot failed because of ECC failure: next boot will be done
	                                        on backup bank */
    }
}
