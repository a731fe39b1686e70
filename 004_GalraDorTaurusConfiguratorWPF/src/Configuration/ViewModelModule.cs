/*
 * Registers the application's view models with the Autofac container and gives each one of two
 * lifetimes. Most are SingleInstance, so every resolve in the application shares one object and
 * its state. The dialog-related view models use InstancePerMatchingLifetimeScope("dialog"): each
 * lifetime scope tagged "dialog" gets its own instance, which is released with that scope.
 * Resolving one of them with no such tagged scope above the caller makes Autofac throw.
 */
using Autofac;
using Autofac.Builder;
using GalraDor.TaurusConfigurator.Data.ViewModels;
using GalraDor.TaurusConfigurator.Shared.Services;
using GalraDor.TaurusConfigurator.WPF.View.Design.Controls;
using GalraDor.TaurusConfigurator.WPF.View.Status.Controls;
using GalraDor.TaurusConfigurator.WPF.ViewModel;
using GalraDor.TaurusConfigurator.WPF.ViewModel.Sites;
using GalraDor.TaurusConfigurator.WPF.ViewModel.Design;
using GalraDor.TaurusConfigurator.WPF.ViewModel.Status;
using GalraDor.TaurusConfigurator.WPF.ViewModel.Status.DeviceInfo;
using GalraDor.TaurusConfigurator.WPF.ViewModel.Status.DeviceValues;

namespace GalraDor.TaurusConfigurator.WPF.Configuration;

public class ViewModelModule : Module
{
    protected override void Load(ContainerBuilder builder)
    {
        builder.RegisterType<DataContextViewModel>()
               .SingleInstance();

        builder.RegisterType<MainViewModel>()
               .SingleInstance();

        builder.RegisterType<SiteEditorViewModel>()
               .SingleInstance();

        // The three As calls expose one singleton under all three types, so the channel provider
        // and the virtual address provider are the same object as DesignViewModel.
        // As<DesignViewModel> is listed because Autofac drops the type's own registration once any
        // As is given.
        builder.RegisterType<DesignViewModel>()
               .SingleInstance()
               .As<DesignViewModel>()
               .As<IChannelsProvider>()
               .As<IVirtualAddressesProvider>();

        builder.RegisterType<StatusViewModel>()
            .SingleInstance();

        builder.RegisterType<SettingsViewModel>()
            .SingleInstance();

        builder.RegisterType<DesignDiagramViewModel>()
            .SingleInstance();

        // Inside one "dialog" scope, every dependent gets the same wizard view model, and a new
        // dialog scope starts from a fresh one.
        builder.RegisterType<BuildSystemWizardViewModel>()
               .InstancePerMatchingLifetimeScope("dialog");

        builder.RegisterType<StatusDiagramViewModel>()
            .SingleInstance();

        builder.RegisterType<SystemEditorViewModel>()
               .InstancePerMatchingLifetimeScope("dialog");

        builder.RegisterType<FloorEditorViewModel>()
               .InstancePerMatchingLifetimeScope("dialog");

        builder.RegisterType<DeviceSelectorViewModel>()
               .InstancePerMatchingLifetimeScope("dialog");

        builder.RegisterType<NetworkDevicesLinkQualityViewModel>()
               .InstancePerMatchingLifetimeScope("dialog");
    }
}
