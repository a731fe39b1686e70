/*
 * Fire detector subtype byte, equal to the low byte of the FireDetector_ and
 * FireDetector_AudioVisual_ identifiers, so MultiCriteria, 0x03, pairs with 0x030003 and 0x0A0003.
 */
namespace GalraDor.TaurusConfigurator.Data.DataTypes.Devices
{
    public enum DeviceSubtype_FireDetector : byte
    {
        Unknown = 0x00,
        Optical = 0x01,
        Thermal_Link = 0x02,
        MultiCriteria = 0x03,
        MultiCriteriaWithCO = 0x04,

        //Old types.
        Thermal_RoR = 0x05,
        Thermal_Static = 0x06,
        Thermal_HT = 0x07
    }
}
