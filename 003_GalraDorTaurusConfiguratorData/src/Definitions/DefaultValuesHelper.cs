/*
 * Applies per-variant adjustments on top of a model's built-in defaults, as extension methods for
 * network and child device models. Most variants leave the model untouched. Only the Vega, Sirio
 * and Velox variants change network devices, and only TauREX_Fusion changes child devices.
 */
using System.Diagnostics;
using GalraDor.TaurusConfigurator.Data.DataTypes;
using GalraDor.TaurusConfigurator.Data.Models;
using GalraDor.TaurusConfigurator.Data.Models.NetworkDevices;

namespace GalraDor.TaurusConfigurator.Data.Definitions
{
    static class DefaultValuesHelper
    {
        public static void OverwriteDefaultParameters(this NetworkDeviceModel model, OEMVariant oemVariant)
        {
            Debug.Assert(model != null);
            switch (oemVariant)
            {
                case OEMVariant.TauREX:
                case OEMVariant.TauREX_Torlanex:
                case OEMVariant.TauREX_Obvitia:
                case OEMVariant.TauREX_EldaTix:
                case OEMVariant.TauREX_Fusion:
                case OEMVariant.ApollEX:
                case OEMVariant.SafeEscapEX:
                case OEMVariant.TalmenexEX:
                    break;
                case OEMVariant.Unrestricted:
                    break;
                case OEMVariant.TauREX_Manufacturing:
                    break;
                case OEMVariant.Vega:
                case OEMVariant.Sirio:
                case OEMVariant.Velox:
                    // The type pattern skips every network model that is not a
                    // VegaCoordinatorModel, and also a null model, so the other devices under
                    // these variants keep their defaults.
                    if (model is VegaCoordinatorModel vCo)
                    {
                        vCo.UseLegacyBehavior = false;
                    }
                    break;
                default:
                    break;
            }
        }
        public static void OverwriteDefaultParameters(this ChildDeviceModel model, OEMVariant oemVariant)
        {
            Debug.Assert(model != null);
            switch (oemVariant)
            {
                case OEMVariant.TauREX_Fusion:
                    // Under TauREX_Fusion every child device starts with its fault LED off. With
                    // the assert compiled out, a null model throws NullReferenceException here.
                    model.IsFaultLedEnabled = false;
                    break;
                default:
                    break;
            }
        }
    }
}
