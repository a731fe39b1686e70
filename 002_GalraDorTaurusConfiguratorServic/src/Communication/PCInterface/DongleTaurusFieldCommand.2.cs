/*
 * Numbers the dongle field commands as bytes 1 to 5, keeping value 0 reserved.
 */
namespace GalraDor.TaurusConfigurator.Services.Communication.PCInterface
{
	public enum DongleTaurusFieldCommand : byte
	{
		_Reserved_0 = 0,
		NetworkDeviceConnect = 1,
		NetworkDeviceDisconnect = 2,
		ForwardCommand = 3,
		AbortAction = 4,
		GetActionStatus = 5,
	}
}
