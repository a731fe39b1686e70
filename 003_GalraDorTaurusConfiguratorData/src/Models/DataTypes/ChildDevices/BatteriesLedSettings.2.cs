/*
 * Battery LED modes as plain values 0, 0x04 and 0x08, which use only bits 2 and 3.
 */
namespace GalraDor.TaurusConfigurator.Data.Models.DataTypes.ChildDevices
{
    public enum BatteriesLedSettings : byte
    {
        Disabled = 0x00,
        SeparatedIndications = 0x04,
        CommonIndications = 0x08
    }
}
