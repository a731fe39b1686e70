/*
 * Battery LED mode. SeparatedIndications and CommonIndications use bits 2 and 3, apart from the
 * alarm LED bits 4–5.
 */
namespace GalraDor.TaurusConfigurator.Data.Models.DataTypes.ChildDevices
{
    /// <summary>
    /// Taurus: Table 13.5 - Batteries LED settings
    /// </summary>
    public enum BatteriesLedSettings : byte
    {
        Disabled = 0x00,
        SeparatedIndications = 0b00000100,
        CommonIndications = 0b00001000,
    }
}
