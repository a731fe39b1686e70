/*
 * File selection page of the FCP wizard. A button opens a settings-file dialog and writes the
 * chosen path into the FCPSettingsWizardViewModel found in DataContext.
 */
using GalraDor.TaurusConfigurator.Localization;
using GalraDor.TaurusConfigurator.Shared.View;
using GalraDor.TaurusConfigurator.WPF.ViewModel;
using Microsoft.Win32;
using System;
using System.Windows;

namespace GalraDor.TaurusConfigurator.WPF.Services.FCP
{
    public partial class ImportFCPFileSettingsControl : AdaptableUserControl
    {
        public ImportFCPFileSettingsControl() : base(false)
        {
            this.InitializeComponent();
            this.ApplyLocalization();
        }

        protected override void ApplyLocalization()
        {
            filePathLabel.Content = GettextHelper.Catalog.GetString("File path:");
            filePathButton.ToolTip = GettextHelper.Catalog.GetString("Select file path");
        }

        /// <summary>
        /// Does nothing when DataContext is not the wizard view model. The dialog starts in the
        /// user's Personal folder and is owned by the active window. Because ShowDialog returns
        /// bool?, only an explicit true stores the path, and cancelling keeps the previous
        /// FilePath.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            var viewModel = DataContext as FCPSettingsWizardViewModel;
            if (viewModel != null)
            {
                var path = Environment.GetFolderPath(Environment.SpecialFolder.Personal);

                var dialog = DialogHelper.CreateOpenFCPSettingsFileDialog(path);
                Window window = DialogHelper.TryGetActiveWindow();

                if(dialog.ShowDialog(window) == true)
                {
                    viewModel.FilePath = dialog.FileName;
                }
            }

        }
    }
}
