namespace GalraDor.TaurusConfigurator.Services;

/// <summary>
/// Provides informations related with OS or Runtime environment.
/// </summary>
public interface IPlatformInfoService
{
    string GetTargetNameAndVersion();

    string GetCurrentNameAndVersion();
}
