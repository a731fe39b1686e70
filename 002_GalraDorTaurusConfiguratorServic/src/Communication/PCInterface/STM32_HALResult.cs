/*
 * Status byte in the HAL's order: success, error, busy, timeout.
 */
namespace GalraDor.TaurusConfigurator.Services.Communication.PCInterface
{
    public enum STM32_HALResult : byte
    {
        Success = 0x00,
        Error = 0x01,
        Busy = 0x02,
        Timeout = 0x03,
    }
}
