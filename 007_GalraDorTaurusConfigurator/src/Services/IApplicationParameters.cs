/*
 * Holds application-wide settings; the shown views and channel helper reach it by casting
 * Application.Current to this interface.
 */
using GalraDor.TaurusConfigurator.Data.DataTypes;

namespace GalraDor.TaurusConfigurator.Services;

public interface IApplicationParameters
{
    FrequencyBand FrequencyBand { get; }
    bool InternalRelease { get; }
    bool UseAlternativeColors { get; }

    int LogSystemID { get; }
    string LogFilePath { get; }

    void RefreshLogFilePath(int systemID);
}
