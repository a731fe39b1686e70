/*
 * Hosts the device replacer control in a dialog. The dialog closes with a true DialogResult when
 * the control's DeviceReplacerViewModel raises RequestCloseWindow. The DataContextChanged handler
 * moves that subscription from the old view model to the new one, so only the current view model
 * can close the dialog.
 */
using System;
using System.Windows;
using GalraDor.TaurusConfigurator.WPF.ViewModel.Design;

namespace GalraDor.TaurusConfigurator.WPF.View.Design
{
    /// <summary>
    /// Interaction logic for DeviceReplacerDialog.xaml
    /// </summary>
    public partial class DeviceReplacerDialog : AdaptableDialog
    {
        public DeviceReplacerDialog()
        {
            InitializeComponent();
            ApplyLocalization();

            replacerControl.DataContextChanged += (s, e) =>
            {
                DeviceReplacerViewModel? oldViewModel = e.OldValue as DeviceReplacerViewModel;
                if (oldViewModel != null)
                {
                    oldViewModel.RequestCloseWindow -= DeviceReplacer_RequestCloseWindow;
                }

                DeviceReplacerViewModel? newViewModel = e.NewValue as DeviceReplacerViewModel;
                if (newViewModel != null)
                {
                    newViewModel.RequestCloseWindow += DeviceReplacer_RequestCloseWindow;
                }
            };
        }

        private void DeviceReplacer_RequestCloseWindow(object? sender, EventArgs e)
        {
            // DialogResult is set before Close so ShowDialog returns true. The control's Cancel
            // button closes the window without setting it.
            DialogResult = true;
            Close();
        }

        protected override void ApplyLocalization()
        {
            Title = GettextHelper.Catalog.GetString("Replace device");
        }
    }
}
