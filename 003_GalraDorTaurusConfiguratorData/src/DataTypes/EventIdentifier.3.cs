/*
 * Encodes each event as a 16-bit value whose high byte is an EventType and whose low byte is a
 * subtype within that type, and converts between the two forms. GetEventType and GetEventSubtype
 * split a value by shifting and masking. TryGetIdentifier and GetIdentifier search every enum
 * member for a matching type and subtype pair; on no match the first returns false with None_00
 * and the second throws. IsAlarm and IsFault classify by the type byte alone.
 */
using System;
using GalraDor.TaurusConfigurator.Data;
using GalraDor.TaurusConfigurator.Data.GettextHelper;

namespace GalraDor.TaurusConfigurator.Data.DataTypes;

public enum EventIdentifier : ushort
{
    #region None (0x00)

    /// <summary>
    /// Type None with subtype 0 gives 0, the value TryGetIdentifier hands back on failure.
    /// </summary>
    None_00 = ((ushort)EventType.None << 8) + 0x00,

    #endregion

    #region Child Device Alarm (0x10)
    
    AlarmDevice = ((ushort)EventType.ChildDeviceAlarm << 8) + 0x00,

    #endregion

    #region Child Device Fault (0x11)

    FaultDevice = ((ushort)EventType.ChildDeviceFault << 8) + 0x00,
    /// <summary>
    /// ChildDeviceFault is 0x11, so this value is 0x1100 + 0x01 = 0x1101.
    /// </summary>
    LowBattery = ((ushort)EventType.ChildDeviceFault << 8) + 0x01,
    DeviciceUnreachable = ((ushort)EventType.ChildDeviceFault << 8) + 0x02,
    SpuriousAlarmCandidate = ((ushort)EventType.ChildDeviceFault << 8) + 0x03,
    DaylightSynchronizationFailed = ((ushort)EventType.ChildDeviceFault << 8) + 0x04,
    CalibrationFailed = ((ushort)EventType.ChildDeviceFault << 8) + 0x05,
    Misconnection = ((ushort)EventType.ChildDeviceFault << 8) + 0x06,
    SensitivityCalibrationFailed = ((ushort)EventType.ChildDeviceFault << 8) + 0x07, // Only for FireDetectors
    ModuleRetentionFault = ((ushort)EventType.ChildDeviceFault << 8) + 0x08,
    DetectorAutocompensationFailed = ((ushort)EventType.ChildDeviceFault << 8) + 0x09, // Only for FireDetectors

    #endregion

    #region Commissioning (0x17)

    Boot = ((ushort)EventType.Commissioning << 8) + 0x00,
    Newaddress = ((ushort)EventType.Commissioning << 8) + 0x01,
    Addressrepetition = ((ushort)EventType.Commissioning << 8) + 0x02,
    SystemLooseFromCoordinator = ((ushort)EventType.Commissioning << 8) + 0x03,
    SystemLooseFromRepeater = ((ushort)EventType.Commissioning << 8) + 0x04,
    DeviceLooseFromCoordinator = ((ushort)EventType.Commissioning << 8) + 0x05,
    DeviceLooseFromRepeater = ((ushort)EventType.Commissioning << 8) + 0x06,
    ReactivatedDevice = ((ushort)EventType.Commissioning << 8) + 0x07,
	DeviceLooseFromEvmeria = ((ushort)EventType.Commissioning << 8) + 0x08,

	#endregion

	#region Lifecycle (0x20)
	
    DeviceDeactivated = ((ushort)EventType.Lifecycle << 8) + 0x00,
    DeviceReplaced = ((ushort)EventType.Lifecycle << 8) + 0x01,
    HumidityCalibrationErased = ((ushort)EventType.Lifecycle << 8) + 0x02,

    #endregion

    #region Expander Fault (0x40) Only for NetworkDevices
    
    Expander1Fault = ((ushort)EventType.ExpanderFault<<8) + 0x00,

    #endregion

    #region SmartEvacuationLight with Sounder (0x66)
    /// <summary>
    /// Type 0x66 with subtype 0, so GetEventType on this value returns SmartEvacuationLight_Cloud.
    /// </summary>
    LIGHT_LEFT = ((ushort)EventType.SmartEvacuationLight_Cloud << 8) + 0x00,

    #endregion

    #region SmartEvacuationLight without Sounder (0x67)
    /// <summary>
    /// Uses its own event type (0x67), so lookups by type and subtype tell it apart from
    /// LIGHT_LEFT.
    /// </summary>
    NO_LIGHT = (0x67 << 8) + 0x00
    #endregion

}

public static class EventIdentifierHelper
{
    /// <summary>
    /// Shifting right by 8 keeps the high byte, so 0x1101 gives 0x11, ChildDeviceFault. The result
    /// can be a byte with no EventType member, as with NO_LIGHT's 0x67.
    /// </summary>
    public static EventType GetEventType(this EventIdentifier id) => (EventType)(byte)((ushort)id >> 8);

    /// <summary>
    /// Masking with 0xFF keeps the low byte, so 0x1101 gives subtype 1.
    /// </summary>
    public static byte GetEventSubtype(this EventIdentifier id) => (byte)((ushort)id & 0xFF);

    /// <summary>
    /// Scans all members linearly on each call; every member has a distinct value, so at most one
    /// matches. Type None with subtype 0 returns true with None_00.
    /// </summary>
    public static bool TryGetIdentifier(EventType type, byte subtype, out EventIdentifier identifier)
    {
        foreach (EventIdentifier id in Enum.GetValues(typeof(EventIdentifier)))
        {
            if (id.GetEventType() == type && id.GetEventSubtype() == subtype)
            {
                identifier = id;
                return true;
            }
        }

        identifier = EventIdentifier.None_00;

        return false;
    }

    /// <summary>
    /// Same search as TryGetIdentifier, but an unmatched pair throws ArgumentOutOfRangeException
    /// with a localized message instead of returning None_00.
    /// </summary>
    public static EventIdentifier GetIdentifier(EventType type, byte subtype)
    {
        foreach (EventIdentifier id in Enum.GetValues(typeof(EventIdentifier)))
        {
            if (id.GetEventType() == type && id.GetEventSubtype() == subtype)
            {
                return id;
            }
        }

        throw new ArgumentOutOfRangeException(Catalog.GetString("Invalid event type/subtype"));
    }

    public static bool IsAlarm(this EventIdentifier identifier) => identifier.GetEventType() == EventType.ChildDeviceAlarm;

    /// <summary>
    /// Matches the same three types as EventTypeHelper.IsFault; of these, only ChildDeviceFault and
    /// ExpanderFault have members in this enum.
    /// </summary>
    public static bool IsFault(this EventIdentifier identifier)
    {
        switch (identifier.GetEventType())
        {
            case EventType.ChildDeviceFault:
            case EventType.ExpanderFault:
            case EventType.Tamper:
                return true;
        }

        return false;
    }
}
