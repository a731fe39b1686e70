/*
 * Registers the application's WPF windows, tab controls, dialogs and wizards with Autofac. The
 * four tab controls have no lifetime call, and MainWindow is a single shared instance. Every
 * dialog and wizard is InstancePerLifetimeScope. Repeated resolves within one scope therefore
 * return the same object, while a new child scope gets a fresh one.
 */
using GalraDor.TaurusConfigurator.WPF.View;
using GalraDor.TaurusConfigurator.WPF.View.Design;
using GalraDor.TaurusConfigurator.WPF.View.Sites;
using GalraDor.TaurusConfigurator.WPF.View.Status;
using GalraDor.TaurusConfigurator.WPF.Services.FCP;
using Autofac;

namespace GalraDor.TaurusConfigurator.WPF.Configuration;

public class ViewModule : Module
{
    protected override void Load(ContainerBuilder builder)
    {
        // With no lifetime given, Autofac's default of one instance per dependency applies, so
        // each resolve builds a new control.
        builder.RegisterType<SitesControl>();
        builder.RegisterType<DesignControl>();
        builder.RegisterType<StatusControl>();
        builder.RegisterType<SettingsControl>();

        // One window for the whole container lifetime.
        builder.RegisterType<MainWindow>()
               .SingleInstance();

        // When resolved from the root container, a per-lifetime-scope registration behaves like a
        // singleton, so a second request for the same dialog returns the same window object unless
        // a child scope is used.
        builder.RegisterType<SystemsDialog>()
               .InstancePerLifetimeScope();

        builder.RegisterType<SystemSelectorDialog>()
               .InstancePerLifetimeScope();

        builder.RegisterType<FloorsDialog>()
               .InstancePerLifetimeScope();

        builder.RegisterType<QRCodeSelectionDialog>()
               .InstancePerLifetimeScope();

        builder.RegisterType<QRCodeCameraDialog>()
               .InstancePerLifetimeScope();

        builder.RegisterType<QRCodeScannerDialog>()
               .InstancePerLifetimeScope();

        builder.RegisterType<DeviceBehaviorSelectorDialog>()
               .InstancePerLifetimeScope();

        builder.RegisterType<DeviceSelectorDialog>()
               .InstancePerLifetimeScope();

        builder.RegisterType<DevicePropertiesEditorDialog>()
               .InstancePerLifetimeScope();

        builder.RegisterType<ReplaceDeviceWizard>()
               .InstancePerLifetimeScope();

        builder.RegisterType<DeviceInfoDialog>()
               .InstancePerLifetimeScope();

        builder.RegisterType<DeviceValuesDialog>()
               .InstancePerLifetimeScope();

        builder.RegisterType<BuildSystemWizard>()
               .InstancePerLifetimeScope();

        builder.RegisterType<EditReportWizard>()
               .InstancePerLifetimeScope();

        builder.RegisterType<MaintenanceReportWizard>()
               .InstancePerLifetimeScope();

        builder.RegisterType<ImportSiteWizard>()
               .InstancePerLifetimeScope();

        builder.RegisterType<ExportSiteWizard>()
               .InstancePerLifetimeScope();

        builder.RegisterType<FCPSettingsWizard>()
               .InstancePerLifetimeScope();
    }
}
