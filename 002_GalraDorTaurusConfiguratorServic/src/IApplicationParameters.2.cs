/*
 * Read-only application settings: a frequency band and an internal-release flag.
 */
using GalraDor.TaurusConfigurator.Data.DataTypes;

namespace GalraDor.TaurusConfigurator.Services
{
    public interface IApplicationParameters
    {
        FrequencyBand FrequencyBand { get; }
        bool InternalRelease { get; }
    }

}
