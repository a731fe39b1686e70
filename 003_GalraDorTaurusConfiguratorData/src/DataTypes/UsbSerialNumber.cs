using System;
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;

namespace GalraDor.TaurusConfigurator.Data.DataTypes;

/// <summary>
/// A USB serial is 12 characters: 4 hex characters of device identifier followed by the 8-character
/// unique ID.
/// </summary>
public class UsbSerialNumber
{
    public DeviceIdentifier DeviceIdentifier { get; private set; }
    public ulong UniqueID { get; private set; }

    /// <summary>
    /// Only used by the parsers, which fill both properties before returning.
    /// </summary>
    private UsbSerialNumber()
    {
        DeviceIdentifier = DeviceIdentifier.None_00;
        UniqueID = 0;
    }

    public UsbSerialNumber(DeviceIdentifier deviceIdentifier, ulong uniqueID)
    {
        DeviceIdentifier = deviceIdentifier;
        UniqueID = uniqueID;
    }

    /// <summary>
    /// Parses usb serial number string
    /// </summary>
    public static UsbSerialNumber? FromString(string serialNumberString)
    {
        var sn = new UsbSerialNumber();

        // A wrong length returns null, but a bad unique-ID character still throws from FromString.
        if (serialNumberString.Length != 12) return null;

        //First 4 letters represent device identifier
        string identifier = serialNumberString.Substring(0, 4);
        if (!DeviceIdentifierHelper.TryGetIdentifier(identifier, out var dIdentifier)) return null;

        sn.DeviceIdentifier = dIdentifier;

        //Last 8 letters represent unique ID
        string uniqueID = serialNumberString.Substring(4);
        ulong uid = UniqueIDHelper.FromString(uniqueID);
        sn.UniqueID = uid;

        return sn;
    }

    /// <summary>
    /// Accepts only network devices whose subtype is not known, and maps them to
    /// NetworkDevice_Unknown.
    /// </summary>
    public static UsbSerialNumber? FromUnknownString(string serialNumberString)
    {
        var sn = new UsbSerialNumber();

        if (serialNumberString.Length != 12) return null;

        //First 2 letters represent device type
        string deviceTypeString = serialNumberString.Substring(0, 2);
        // Non-hex characters throw here instead of returning null.
        DeviceType deviceType = (DeviceType)Convert.ToByte(deviceTypeString, 16);

        if (deviceType == DeviceType.NetworkDevice)
        {
            //Second 2 letters represent device subtype
            string deviceSubtypeString = serialNumberString.Substring(2, 2);
            byte deviceSubtype = Convert.ToByte(deviceSubtypeString, 16);
            // A subtype that is already known is rejected; FromString handles those serials.
            if (DeviceIdentifierHelper.TryGetIdentifier(deviceType, deviceSubtype, out _)) return null;

            sn.DeviceIdentifier = DeviceIdentifier.NetworkDevice_Unknown;
        }
        else
        {
            return null;
        }

        // The same unique-ID parsing as FromString; bad characters throw.
        string uniqueID = serialNumberString.Substring(4);
        ulong uid = UniqueIDHelper.FromString(uniqueID);
        sn.UniqueID = uid;

        return sn;
    }

    /// <summary>
    /// Return usb serial number string
    /// </summary>
    /// <returns>Composed string using device identifier and unique ID. E.g.: "230155XSRN64"</returns>
    public override string ToString() => $"{DeviceIdentifierHelper.ToHexString(DeviceIdentifier)}{UniqueIDHelper.ToString(UniqueID)}";

    /// <summary>
    /// Return usb serial number string
    /// </summary>
    /// <returns>Composed string using device identifier and unique ID. E.g.: "230155XSRN64"</returns>
    public static string ToString(DeviceIdentifier deviceIdentifier, ulong uniqueID) => $"{DeviceIdentifierHelper.ToHexString(deviceIdentifier)}{UniqueIDHelper.ToString(uniqueID)}";
}
