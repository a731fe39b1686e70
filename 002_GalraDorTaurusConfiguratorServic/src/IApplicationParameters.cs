/*
 * Read-only application settings: the frequency band in use and whether this build is an internal
 * release.
 */
using GalraDor.TaurusConfigurator.Data.DataTypes;

namespace GalraDor.TaurusConfigurator.Services
{
    public interface IApplicationParameters
    {
        #region Properties

        FrequencyBand FrequencyBand { get; }
        bool InternalRelease { get; }

        #endregion
    }
}
