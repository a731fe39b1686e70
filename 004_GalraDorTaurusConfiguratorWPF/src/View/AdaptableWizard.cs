/*
 * Base for wizard windows: it uses the same owner, placement, chrome and resize settings as
 * AdaptableDialog, except that a minimize button is shown and it does not close itself on a
 * view-model request.
 */
using System.Windows;
using GalraDor.TaurusConfigurator.Services;
using GalraDor.TaurusConfigurator.Shared.View;

namespace GalraDor.TaurusConfigurator.WPF.View
{

    /// <summary>
    /// A wizard modal dialog
    /// </summary>
    public class AdaptableWizard : AdaptableWindow
    {
        public AdaptableWizard()
        {
            this.Owner = Services.DialogHelper.TryGetActiveWindow();
            this.WindowStartupLocation = WindowStartupLocation.CenterOwner;

            this.WindowStyle = WindowStyle.ToolWindow;

            // Update call stack in AdaptableDialogFactory when changing this
            this.ShowMinimizeButton = true;
            this.ShowMaximizeButton = false;
            this.ShowInTaskbar = false;
            this.ShowIcon = false;
            this.UseNativeChrome = true;

            this.ResizeMode = ResizeMode.CanResizeWithGrip;
        }
    }
}
