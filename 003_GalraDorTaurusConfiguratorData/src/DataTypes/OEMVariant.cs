/*
 * 16-bit product variant code. Unrestricted is zero, so an unset OEMVariant field reads as
 * Unrestricted. Values above 0x0009 are unnamed.
 */
namespace GalraDor.TaurusConfigurator.Data.DataTypes
{
    public enum OEMVariant : ushort
    {
        Unrestricted = 0x0000,
        TauREX = 0x0001,
        ApollEX = 0x0002,
        SafeEscapEX = 0x0003,
        TauREX_Manufacturing = 0x0004,
        EvmeMex = 0x0005,
        TauREX_Torlanex = 0x0006,
        TauREX_Obvitia = 0x0007,
        TauREX_EldaTix = 0x0008,
        TauREX_Fusion = 0x0009,
    }
}
