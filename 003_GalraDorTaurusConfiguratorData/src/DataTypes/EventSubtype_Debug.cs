/*
 * Debug subtype byte, equal to the low byte of EventIdentifier's Debug_ codes, so
 * ExpanderWatchdogReset, 0x01, pairs with 0x0801.
 */
namespace GalraDor.TaurusConfigurator.Data.DataTypes
{
    public enum EventSubtype_Debug : byte
    {
        None = 0x00,
        ExpanderWatchdogReset = 0x01,
        ChildDeviceWatchdogReset = 0x02,
        ChildDeviceClockCompensationReset = 0x03,
        ChildDeviceOutputSynchronization = 0x04,
        OutputActivatedWithDelay = 0x05,
        LoopInterfaceCommunicationError = 0x06,
        _Reserved = 0xFF,
    }
}
