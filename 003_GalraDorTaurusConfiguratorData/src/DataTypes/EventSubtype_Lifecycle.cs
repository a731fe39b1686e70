/*
 * Lifecycle subtype byte, equal to the low byte of EventIdentifier's Lifecycle_ codes, so
 * LinkQualityChanged, 0x0D, pairs with 0x060D.
 */
namespace GalraDor.TaurusConfigurator.Data.DataTypes
{
    public enum EventSubtype_Lifecycle : byte
    {
        None = 0x00,
        /// <summary>
        /// Named values run without gaps from 0x01 to 0x17. A new value at 0x18 also needs the code
        /// 0x0618 in EventIdentifier to keep the two enums aligned.
        /// </summary>
        ExpanderPowerOn = 0x01,
        ExpanderOnline = 0x02,
        ExpanderPartiallyOnline = 0x03,
        ExpanderOffline = 0x04,
        ExpanderReset = 0x05,
        ChildDevicePowerOn = 0x06,
        ChildDeviceReset = 0x07,
        PrimaryNetworkChannelModified = 0x08,
        SecondaryNetworkChannelModified = 0x09,
        PrimaryFieldChannelModified = 0x0A,
        SecondaryFieldChannelModified = 0x0B,
        DaylightSavingModeEntered = 0x0C,
        LinkQualityChanged = 0x0D,
        LedRedOn = 0x0E,
        LedAmberOn = 0x0F,
        LedGreenOn = 0x10,
        LedOff = 0x11,
        TestMode = 0x12,
        GeneralEventsHandler = 0x13,
        TestRunning = 0x14,
        TestNotExecuted = 0x15,
        TestRescheduled = 0x16,
        ExpanderPowerOnCausedByWatchdog = 0x17,
        _Reserved = 0xFF,
    }
}
