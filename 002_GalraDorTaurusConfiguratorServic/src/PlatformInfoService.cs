/*
 * Reports the target platform as the fixed text "Windows 10".
 */
namespace GalraDor.TaurusConfigurator.Services
{
    public class PlatformInfoService : PlatformInfoServiceBase
    {
        public override string GetTargetNameAndVersion() => "Windows 10";
    }
}
