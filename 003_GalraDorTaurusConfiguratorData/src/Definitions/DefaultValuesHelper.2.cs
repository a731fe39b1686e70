/*
 * Adjusts model defaults according to the OEM variant. The two OverwriteDefaultParameters
 * overloads only set particular flags on matching models and leave everything else as it was.
 * GetDefaultVegaCoordinatorCompatibilityMode picks a coordinator compatibility mode from the
 * device identifier and the variant.
 */
using System.Diagnostics;
using GalraDor.TaurusConfigurator.Data.DataTypes;
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Data.Models;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes.NetworkDevices;
using GalraDor.TaurusConfigurator.Data.Models.NetworkDevices;

namespace GalraDor.TaurusConfigurator.Data.Definitions;

public static class DefaultValuesHelper
{
    public static void OverwriteDefaultParameters(this NetworkDeviceModel model, OEMVariant oemVariant)
    {
        // The assertion is active only in debug builds.
        Debug.Assert(model != null);

        // Only a coordinator model under TauREX or Torlanex gets legacy behavior; other models and
        // variants pass through unchanged.
        if (oemVariant is OEMVariant.TauREX or OEMVariant.TauREX_Torlanex)
            if (model is VegaCoordinatorModel coordinatorModel)
                coordinatorModel.UseLegacyBehavior = true;

        // Under Fusion, only a Mark2 translator model is switched to backward ID mode.
        if (oemVariant is OEMVariant.TauREX_Fusion)
            if (model is VegaTranslatorMark2Model mark2Model)
                mark2Model.UseBackwardIDMode = true;
    }

    public static void OverwriteDefaultParameters(this ChildDeviceModel model, OEMVariant oemVariant)
    {
        Debug.Assert(model != null);

        switch (oemVariant)
        {
            // Fusion is the only variant that changes child defaults, and it turns the fault LED
            // off.
            case OEMVariant.TauREX_Fusion:
                model.IsFaultLedEnabled = false;
                break;
        }
    }

    public static VegaCoordinatorCompatibilityMode GetDefaultVegaCoordinatorCompatibilityMode(DeviceIdentifier identifier, OEMVariant oemVariant)
    {
        // Callers must pass a Vega coordinator identifier; in release builds any other identifier
        // falls to the default branch and gets Disabled.
        Debug.Assert(identifier.IsCoordinator_Vega());

        switch (identifier)
        {
            case DeviceIdentifier.NetworkDevice_EvacuationHub_Vega:
            // The evacuation hub and the first translator share the Mark1 legacy mode.
            case DeviceIdentifier.NetworkDevice_VegaTranslator:
                // Only the TauREX and Torlanex variants get a legacy mode, as OverwriteDefaultParameters
                // sets it, and which mode depends on the coordinator generation.
                if (oemVariant is OEMVariant.TauREX or OEMVariant.TauREX_Torlanex)
                    return VegaCoordinatorCompatibilityMode.LegacyBehavior_Mark1;

                return VegaCoordinatorCompatibilityMode.Disabled;

            // The Mark2 translator gets the Mark2 legacy mode under the same two variants.
            case DeviceIdentifier.NetworkDevice_VegaTranslatorMark2:
                if (oemVariant is OEMVariant.TauREX or OEMVariant.TauREX_Torlanex)
                    return VegaCoordinatorCompatibilityMode.LegacyBehavior_Mark2;

                return VegaCoordinatorCompatibilityMode.Disabled;

            default:
                return VegaCoordinatorCompatibilityMode.Disabled;
        }
    }
}
