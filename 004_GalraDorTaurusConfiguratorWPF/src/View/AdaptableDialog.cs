/*
 * Base for modal tool-window dialogs. Each one opens centered on the active window, has no
 * minimize or maximize button, taskbar entry or icon, and can be resized by its grip. It closes
 * itself with a positive result when its window-aware view model raises RequestCloseWindow.
 */
using System.Windows;
using GalraDor.TaurusConfigurator.Services;
using GalraDor.TaurusConfigurator.Shared.View;
using GalraDor.TaurusConfigurator.WPF.ViewModel;

namespace GalraDor.TaurusConfigurator.WPF.View
{
    public class AdaptableDialog : AdaptableWindow
    {
        public AdaptableDialog()
        {
            this.Owner = Services.DialogHelper.TryGetActiveWindow();
            this.WindowStartupLocation = WindowStartupLocation.CenterOwner;

            this.WindowStyle = WindowStyle.ToolWindow;

            // Update call stack in AdaptableDialogFactory when changing this
            this.ShowMinimizeButton = false;
            this.ShowMaximizeButton = false;
            this.ShowInTaskbar = false;
            this.ShowIcon = false;
            this.UseNativeChrome = true;

            this.ResizeMode = ResizeMode.CanResizeWithGrip;

            // Moves the subscription from the old view model to the new one, so only the current
            // data context can close this dialog.
            this.DataContextChanged += (s, e) =>
            {
                if (e.OldValue is WindowAwareViewModel oldViewModel)
                    oldViewModel.RequestCloseWindow -= this.DataContext_RequestCloseWindow;

                if (e.NewValue is WindowAwareViewModel newViewModel)
                    newViewModel.RequestCloseWindow += this.DataContext_RequestCloseWindow;
            };
        }

        /// <summary>
        /// Close the window on dialog success
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DataContext_RequestCloseWindow(object sender, System.EventArgs e)
        {
            // Setting DialogResult is valid only when the window was opened with ShowDialog; it
            // reports success to the caller.
            this.DialogResult = true;
            this.Close();
        }
    }
}
