/*
 * Lists device families as single-bit values and decides, for each OEM variant, which family a
 * barcode may carry. IsCompatible compares with equality, so a restricted variant accepts only
 * exact single family values.
 */
namespace GalraDor.TaurusConfigurator.Data.DataTypes;

public enum DeviceFamily
{
    None_00 = 0b00000000,

    Taurus = 0b00000001,
    EvmeriaReach = 0b00000010,
    SydeniaReach = 0b00000100,
    SafeEscape = 0b00001000,
    Talmenex = 0b00010000,
}

public static class DeviceFamilyHelper
{
    /// <returns>
    /// Returns <code>TRUE</code> if the supplied <paramref name="family"/> is compatible with the <paramref name="oemVariant"/>.
    /// </returns>
    public static bool IsCompatible(this DeviceFamily family, OEMVariant oemVariant)
    {
        switch (oemVariant)
        {
            case OEMVariant.TauREX:
            case OEMVariant.TauREX_Torlanex:
            case OEMVariant.TauREX_Obvitia:
            case OEMVariant.TauREX_EldaTix:
            case OEMVariant.TauREX_Fusion:
            case OEMVariant.TauREX_PriroDor:
            case OEMVariant.TauREX_Lites:
                // These TauREX variants accept the Taurus family and nothing else.
                return family == DeviceFamily.Taurus;

            case OEMVariant.TauREX_Manufacturing:
                // Manufacturing, like Unrestricted, accepts every family, None_00 included.
                return true;

            case OEMVariant.ApollEX:
                return family == DeviceFamily.EvmeriaReach || family == DeviceFamily.SydeniaReach;

            case OEMVariant.SafeEscapEX:
                return family == DeviceFamily.SafeEscape;

            case OEMVariant.TalmenexEX:
                return family == DeviceFamily.Talmenex;

            case OEMVariant.Unrestricted:
                return true;

            default:
                // Any variant not listed above rejects every family.
                return false;
        }
    }
}
