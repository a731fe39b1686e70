/*
 * Reports the same fixed target name whatever machine this runs on.
 */
namespace GalraDor.TaurusConfigurator.Services
{
    public class PlatformInfoService : PlatformInfoServiceBase
    {
        public override string GetTargetNameAndVersion() => "Windows 7";
    }
}
