/*
 * Shows and edits a site's details in a panel whose labels are localized at construction. When the
 * panel loads, it runs the SiteEditorViewModel's ReloadSummaries command with a null parameter.
 * Changes of interaction mode have no effect, because OnInteractionModeChanged is empty.
 */
using GalraDor.TaurusConfigurator.Shared.View;
using System.Windows;
using System.Windows.Controls;

#nullable enable

namespace GalraDor.TaurusConfigurator.WPF.View.Sites
{
    /// <summary>
    /// Interaction logic for SiteEditorControl.xaml
    /// </summary>
    public partial class SiteEditorControl : AdaptableUserControl
    {
        #region Constructor

        public SiteEditorControl() : base(false)
        {
            InitializeComponent();
            ApplyLocalization();
        }

        #endregion


        #region Event handling

        /// <summary>
        /// Loaded fires each time the control enters a visual tree, so the summaries are reloaded
        /// every time the panel is shown again. This requires DataContext to be a
        /// SiteEditorViewModel by then.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            var siteEditorVM               = DataContext as ViewModel.Sites.SiteEditorViewModel;
            siteEditorVM.ReloadSummaries.Execute(null);
        }

        #endregion


        protected override void OnInteractionModeChanged()
        {
        }

        protected override void ApplyLocalization()
        {
            // Fetched once and reused as the name and contact labels in the site, creator and
            // mantainer groups.
            string nameLBL                  = GettextHelper.Catalog.GetString($"Name:");
            string contactsLBL              = GettextHelper.Catalog.GetString($"Contacts:");

            siteGB.Header                   = GettextHelper.Catalog.GetString($"Site:");
            nameTB.Text                     = nameLBL;
            descriptionTB.Text              = GettextHelper.Catalog.GetString($"Description:");
            creationTB.Text                 = GettextHelper.Catalog.GetString($"Creation:");
            lastModificationTB.Text         = GettextHelper.Catalog.GetString($"Last modification:");

            creatorGB.Header                = GettextHelper.Catalog.GetString($"Creator:");
            creatorNameTB.Text              = nameLBL;
            creatorContactTB.Text           = contactsLBL;
                                            
            mantainerGB.Header              = GettextHelper.Catalog.GetString($"Mantainer:");
            mantainerNameTB.Text            = nameLBL;
            mantainerContactsTB.Text        = contactsLBL;

            sysSummaryGB.Header             = GettextHelper.Catalog.GetString($"Systems summary:");

            reportSummaryGB.Header          = GettextHelper.Catalog.GetString($"Reports summary:");
            openReportButton.ToolTip        = GettextHelper.Catalog.GetString($"Open report");
            exportReportButton.ToolTip      = GettextHelper.Catalog.GetString($"Export report");
            removeReportButton.ToolTip      = GettextHelper.Catalog.GetString($"Remove report");

            applyButton.Content             = GettextHelper.Catalog.GetString($"Apply");
            cancelButton.Content            = GettextHelper.Catalog.GetString($"Cancel");
        }
    }
}
