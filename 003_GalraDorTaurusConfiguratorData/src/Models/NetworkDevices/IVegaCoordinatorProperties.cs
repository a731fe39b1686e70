/*
 * Vega coordinator properties: a compatibility mode byte code and a separate settable
 * legacy-behaviour switch, which this interface does not link.
 */
using GalraDor.TaurusConfigurator.Data.Models.DataTypes.NetworkDevices;

namespace GalraDor.TaurusConfigurator.Data.Models.NetworkDevices
{
    public interface IVegaCoordinatorProperties : ICoordinatorProperties
    {
        #region Properties

        VegaCoordinatorCompatibilityMode CompatibilityMode { get; set; }

        bool UseLegacyBehavior { get; set; }

        #endregion
    }
}
