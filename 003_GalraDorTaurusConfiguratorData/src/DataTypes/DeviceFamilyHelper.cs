/*
 * Decides which device families a product variant accepts. BarcodeData.FromString uses this test
 * to refuse a label whose family token fails it.
 */
namespace GalraDor.TaurusConfigurator.Data.DataTypes
{
    /// <summary>
    /// Helper methods for <see cref="DeviceFamily"/>
    /// </summary>
    public static class DeviceFamilyHelper
    {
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
                    // Every TauREX variant except manufacturing accepts only the Taurus family.
                    return family == DeviceFamily.Taurus;
                case OEMVariant.TauREX_Manufacturing:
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
                    // Variants not listed, such as Vega, Sirio and Velox, accept no family, so
                    // BarcodeData.FromString refuses any barcode carrying a family token for them.
                    return false;
            }
        }
    }
}
