/*
 * Resolves the dispatcher and platform-info services once from CommonServiceLocator on first use
 * of the class and exposes them statically, so the locator must be configured before then.
 */
using OSVersionExtension;

namespace GalraDor.TaurusConfigurator.Services
{
    public static class PlatformServices
    {
        static PlatformServices()
        {
            Dispatcher = CommonServiceLocator.ServiceLocator.Current.GetInstance<IDispatcherService>();
            PlatformInfo = CommonServiceLocator.ServiceLocator.Current.GetInstance<IPlatformInfoService>();
        }

        public static IDispatcherService Dispatcher { get; private set; }

        public static IPlatformInfoService PlatformInfo { get; private set; }
    }
}
