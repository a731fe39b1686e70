/*
 * Tamper subtype byte, equal to the low byte of EventIdentifier's Tamper_ codes. Child-device and
 * expander entries alternate from 0x01 to 0x08.
 */
namespace GalraDor.TaurusConfigurator.Data.DataTypes
{
    public enum EventSubtype_Tamper : byte
    {
        None = 0x00,
        ChildDeviceWallTamper = 0x01,
        ChildDeviceIntrusionTamper = 0x02,
        ExpanderWallTamper = 0x03,
        ExpanderIntrusionTamper = 0x04,
        ChildDeviceSubstituted = 0x05,
        ExpanderSubstituted = 0x06,
        ChildDeviceNotAuthorized = 0x07,
        ExpanderNotAuthorized = 0x08,
        _Reserved = 0xFF,
    }
}
