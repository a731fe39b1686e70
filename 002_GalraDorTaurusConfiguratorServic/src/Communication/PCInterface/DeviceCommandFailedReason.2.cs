/*
 * Byte-sized reasons a device command fails: unreachable device or full queue.
 */
namespace GalraDor.TaurusConfigurator.Services.Communication.PCInterface
{
	public enum DeviceCommandFailedReason : byte
	{
		DeviceUnreachable = 0,
		QueueFull = 1,
	}
}
