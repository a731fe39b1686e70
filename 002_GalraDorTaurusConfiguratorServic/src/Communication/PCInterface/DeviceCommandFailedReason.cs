/*
 * Byte giving why a device command failed: unreachable (0) or queue full (1).
 */
namespace GalraDor.TaurusConfigurator.Services.Communication.PCInterface
{
    public enum DeviceCommandFailedReason : byte
    {
        DeviceUnreachable,
        QueueFull
    }
}
