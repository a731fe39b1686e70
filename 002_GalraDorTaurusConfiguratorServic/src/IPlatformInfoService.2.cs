/*
 * Read-only contract that returns two name-and-version strings, one for the target and one for the
 * current item.
 */
using GalraDor.TaurusConfigurator.Constants;
using GalraDor.TaurusConfigurator.Data.DataTypes;
using System.Data.SQLite;
using System.Windows;

namespace GalraDor.TaurusConfigurator.Services
{
    public interface IPlatformInfoService
    {
        string GetTargetNameAndVersion();
        string GetCurrentNameAndVersion();
    }

}
