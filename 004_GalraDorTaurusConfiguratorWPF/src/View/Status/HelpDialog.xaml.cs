/*
 * Dialog window that hosts the help content and sets its translated title after
 * InitializeComponent has built the layout.
 */
using Autofac;

using GalraDor.TaurusConfigurator.WPF.ViewModel;
using static GalraDor.TaurusConfigurator.WPF.GettextHelper;

namespace GalraDor.TaurusConfigurator.WPF.View.Status
{
    public partial class HelpDialog : AdaptableDialog
    {
        public HelpDialog()
        {
            this.InitializeComponent();
            this.ApplyLocalization();
        }

        #region Localization
        /// <summary>
        /// Applique la localisation.
        /// </summary>
        protected override void ApplyLocalization()
        {
            this.Title = Catalog.GetString("Help");
        }
        #endregion
    }
}
