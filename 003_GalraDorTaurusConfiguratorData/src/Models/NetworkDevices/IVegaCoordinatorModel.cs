/*
 * Extends the coordinator contract with a compatibility flag byte and a separate legacy behaviour
 * switch, both settable.
 */
using GalraDor.TaurusConfigurator.Data.Models.DataTypes.NetworkDevices;

namespace GalraDor.TaurusConfigurator.Data.Models.NetworkDevices
{
    public interface IVegaCoordinatorModel : ICoordinatorModel
    {
        // Taurus: Table 15.2 – VEGA Coordinator Legacy mode
        VegaCoordinatorCompatibilityMode CompatibilityMode { get; set; }

        // Taurus: Table 15.4 – VEGA Coordinator compatibility parameters
        bool UseLegacyBehavior { get; set; }
    }
}
