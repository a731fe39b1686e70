/*
 * Reports name-and-version strings for the target and the running platform.
 */
namespace GalraDor.TaurusConfigurator.Services
{
    public interface IPlatformInfoService
    {
        string GetTargetNameAndVersion();
        string GetCurrentNameAndVersion();
    }
}
