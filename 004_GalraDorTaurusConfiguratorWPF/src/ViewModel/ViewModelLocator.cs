/*
 * Gives XAML a single object whose properties resolve view models and services from
 * CommonServiceLocator's ServiceLocator.Current on every get. Nothing is cached here, so whether
 * the same instance comes back each time depends on how the container registered the type.
 * ServiceLocator.Current must have its provider set before any property is read.
 */
using GalraDor.TaurusConfigurator.Services;
using GalraDor.TaurusConfigurator.Services.Communication;
using GalraDor.TaurusConfigurator.WPF.View.Design.Controls;
using GalraDor.TaurusConfigurator.WPF.View.Status.Controls;
using GalraDor.TaurusConfigurator.WPF.ViewModel.Design;
using GalraDor.TaurusConfigurator.WPF.ViewModel.Status;
using CommonServiceLocator;

namespace GalraDor.TaurusConfigurator.WPF.ViewModel
{
    public class ViewModelLocator
    {
        /// <summary>
        /// Empty, so creating this locator as a XAML resource has no side effects.
        /// </summary>
        public ViewModelLocator()
        {

        }

        public MainViewModel Main
        {
            get
            {
                // Each read asks the locator again instead of holding on to the result.
                return ServiceLocator.Current.GetInstance<MainViewModel>();
            }
        }

        public Sites.SiteEditorViewModel SiteEditor
        {
            get
            {
                return ServiceLocator.Current.GetInstance<Sites.SiteEditorViewModel>();
            }
        }

        public DesignViewModel Design
        {
            get
            {
                return ServiceLocator.Current.GetInstance<DesignViewModel>();
            }
        }

        public DesignDiagramViewModel DesignDiagram
        {
            get
            {
                return ServiceLocator.Current.GetInstance<DesignDiagramViewModel>();
            }
        }

        public DeviceSelectorViewModel DeviceSelector
        {
            get
            {
                return ServiceLocator.Current.GetInstance<DeviceSelectorViewModel>();
            }
        }

        public StatusViewModel Status
        {
            get
            {
                return ServiceLocator.Current.GetInstance<StatusViewModel>();
            }
        }

        public StatusDiagramViewModel StatusDiagram
        {
            get
            {
                return ServiceLocator.Current.GetInstance<StatusDiagramViewModel>();
            }
        }

        public SettingsViewModel Settings
        {
            get
            {
                return ServiceLocator.Current.GetInstance<SettingsViewModel>();
            }
        }

        public NetworkDevicesLinkQualityViewModel NetworkDevicesLinkQuality
        {
            get
            {
                return ServiceLocator.Current.GetInstance<NetworkDevicesLinkQualityViewModel>();
            }
        }

        /// <summary>
        /// Services as well as view models are exposed here, so bindings can reach them without a
        /// view model in between.
        /// </summary>
        public IPlatformInfoService PlatformInfo
        {
            get
            {
                return ServiceLocator.Current.GetInstance<IPlatformInfoService>();
            }
        }

        public ICommunicationService Communication
        {
            get
            {
                return ServiceLocator.Current.GetInstance<ICommunicationService>();
            }
        }

        /// <summary>
        /// Static and empty, so calling it releases nothing.
        /// </summary>
        public static void Cleanup()
        {
        }
    }
}
