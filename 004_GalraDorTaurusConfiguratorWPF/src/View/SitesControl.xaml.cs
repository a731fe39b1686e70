/*
 * Sites panel that turns requests raised by the site editor view model into modal import and
 * export wizards. The scope constructor resolves the view model, hides the cloud controls and
 * subscribes to its request events. A handler opens a child "dialog" lifetime scope, resolves a
 * wizard in it, makes the main window its owner and shows it modally, so the scope is disposed
 * when the dialog closes. Export gives the wizard an XML exporter, upload a JSON one.
 */
using System;
using System.Diagnostics;
using System.Windows;
using GalraDor.TaurusConfigurator.Data.ViewModels.ImportExport;
using GalraDor.TaurusConfigurator.Shared.View;
using GalraDor.TaurusConfigurator.WPF.ViewModel.Sites;
using GalraDor.TaurusConfigurator.WPF.View.Sites;
using Autofac;
using Syncfusion.Windows.Shared;

namespace GalraDor.TaurusConfigurator.WPF.View
{
    public partial class SitesControl : AdaptableUserControl
    {
        // -------
        // Fields.
        // -------
        readonly ILifetimeScope _iocScope;
        /// <summary>
        /// Resolved from the container and set only by the scope constructor.
        /// </summary>
        readonly SiteEditorViewModel _siteEditorVM;

        // ------------
        // Constructor.
        // ------------
        public SitesControl() : base(true)
        {
            InitializeComponent();
            ApplyLocalization();
        }

        /// <summary>
        /// Chains to the parameterless constructor so the markup and translations are in place
        /// before the named controls below are touched.
        /// </summary>
        public SitesControl(ILifetimeScope iocScope) : this()
        {
            Debug.Assert(iocScope != null);
            _iocScope = iocScope;
            _siteEditorVM = iocScope.Resolve<SiteEditorViewModel>();

            cloudSeparator.Visibility = Visibility.Collapsed;
            downloadSiteFromCloudButton.Visibility = Visibility.Collapsed;
            uploadSiteToCloudButton.Visibility = Visibility.Collapsed;
            // These subscriptions happen only in this constructor, which is also the only place
            // that sets _iocScope, so the handlers always have a scope to use.
            _siteEditorVM.RequestImportSite += OnRequestImportSite;
            _siteEditorVM.RequestExportSite += OnRequestExportSite;
            _siteEditorVM.RequestDownloadSiteFromCloud += OnRequestDownloadSiteFromCloud;
            _siteEditorVM.RequestUploadSiteToCloud += OnRequestUploadSiteToCloud;
        }

        // ------------------------
        // Private methods.
        // ------------------------

        void OnRequestImportSite(object sender, EventArgs e)
        {
            // Tagging the scope "dialog" lets registrations matched to that tag get their own
            // instances for this wizard; ShowDialog blocks, so the using block ends only after the
            // wizard closes.
            using (ILifetimeScope dialogScope = _iocScope.BeginLifetimeScope("dialog"))
            {
                ImportSiteWizard importSiteWizard = dialogScope.Resolve<ImportSiteWizard>();

                // Transitively assign ownership when displaying.
                importSiteWizard.Owner = Application.Current.MainWindow;
                importSiteWizard.ShowDialog();
            }
        }

        void OnRequestExportSite(object sender, EventArgs e)
        {
            using (ILifetimeScope dialogScope = _iocScope.BeginLifetimeScope("dialog"))
            {
                ExportSiteWizard exportSiteWizard = dialogScope.Resolve<ExportSiteWizard>();

                // Transitively assign ownership when displaying.
                exportSiteWizard.Owner = Application.Current.MainWindow;
                // The exporter comes from the same dialog scope as the wizard, so both share its
                // lifetime; this handler picks the XML format.
                exportSiteWizard.setDatabaseExporter(dialogScope.Resolve<DatabaseXMLExporter>());
                exportSiteWizard.ShowDialog();
            }
        }

        void OnRequestDownloadSiteFromCloud(object sender, EventArgs e)
        {
        }

        void OnRequestUploadSiteToCloud(object sender, EventArgs e)
        {
            using (ILifetimeScope dialogScope = _iocScope.BeginLifetimeScope("dialog"))
            {
                ExportSiteWizard exportSiteWizard = dialogScope.Resolve<ExportSiteWizard>();

                // Transitively assign ownership when displaying.
                exportSiteWizard.Owner = Application.Current.MainWindow;
                // Same wizard as the export handler, but given the JSON exporter instead.
                exportSiteWizard.setDatabaseExporter(dialogScope.Resolve<DatabaseJSONExporter>());
                exportSiteWizard.ShowDialog();
            }
        }

        protected override void AdaptUIToInteractionMode(InteractionMode interactionMode)
        {
            // Here only the bottom bar's icon size depends on the interaction mode.
            BottomBarHelper.SetIconSize(bottomBar, interactionMode);
        }

        protected override void ApplyLocalization()
        {
            addSiteButton.ToolTip = GettextHelper.Catalog.GetString("Add site");
            removeSiteButton.ToolTip = GettextHelper.Catalog.GetString("Remove site");

            importSiteButton.ToolTip = GettextHelper.Catalog.GetString("Import site");
            exportSiteButton.ToolTip = GettextHelper.Catalog.GetString("Export site");


            // These tooltips are set in both constructors, even when the scope constructor then
            // collapses the buttons.
            downloadSiteFromCloudButton.ToolTip = GettextHelper.Catalog.GetString("Download site from cloud");
            uploadSiteToCloudButton.ToolTip = GettextHelper.Catalog.GetString("Upload site to cloud");
        }
    }
}
