/*
 * Cloud subtype byte, equal to the low byte of EventIdentifier's codes 0x0900 to 0x0902.
 */
namespace GalraDor.TaurusConfigurator.Data.DataTypes
{
    public enum EventSubtype_SmartEvacuationLight_Cloud : byte
    {
        None = 0x00,
        ConnectionLost = 0x01,
        ConfigurationFault = 0x02,
        _Reserved = 0xFF,
    }
}
