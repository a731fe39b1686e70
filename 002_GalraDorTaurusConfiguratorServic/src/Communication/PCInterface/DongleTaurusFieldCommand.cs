/*
 * Value 0x00 is reserved, so NetworkDeviceConnect is 0x01 and GetActionStatus is 0x05.
 */
namespace GalraDor.TaurusConfigurator.Services.Communication.PCInterface
{
   public enum DongleTaurusFieldCommand : byte
    {
        _Reserved_0 = 0x00,
        NetworkDeviceConnect,
        NetworkDeviceDisconnect,
        ForwardCommand,
        AbortAction,
        GetActionStatus,
    };
}
