/*
 * Lets the user pick a folder for local data logs. The button opens a directory picker that starts
 * at the Personal folder, and the chosen path is written to the SettingsViewModel's
 * LogDirectoryPath. The label and tooltip are localized after InitializeComponent has created
 * them.
 */
using GalraDor.TaurusConfigurator.Shared.View;
using static GalraDor.TaurusConfigurator.WPF.GettextHelper;
using GalraDor.TaurusConfigurator.WPF.Services;
using GalraDor.TaurusConfigurator.WPF.ViewModel;
using System;
#pragma warning disable CS0105 // Using directive appeared previously in this namespace
using System.Text;
using System.Windows;
using System.Windows.Controls;
#pragma warning restore CS0105 // Using directive appeared previously in this namespace

namespace GalraDor.TaurusConfigurator.WPF.View.Settings
{
    /// <summary>
    /// Interaction logic for LogsPathSelectorControl.xaml
    /// </summary>
    public partial class LogsPathSelectorControl : AdaptableUserControl
    {
        public LogsPathSelectorControl()
            : base(false)
        {
            InitializeComponent();

            ApplyLocalization();
        }

        protected override void ApplyLocalization()
        {
            filePathLabel.Text = Catalog.GetString("Local data log file destination:");

            filePathButton.ToolTip = Catalog.GetString("Select file path");
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // If DataContext is not a SettingsViewModel, the click does nothing and no picker
            // opens.
            if (DataContext is SettingsViewModel viewModel)
            {
                var dialog = DialogHelper.CreateSelectDirectoryDialog(Environment.SpecialFolder.Personal);
                var parentWindow = DialogHelper.TryGetActiveWindow();

                // ShowDialog returns a nullable bool, and only true updates the path; cancelling
                // the picker keeps the previous value.
                if (dialog.ShowDialog(parentWindow) == true)
                {
                    viewModel.LogDirectoryPath = dialog.SelectedPath;
                }
            }
        }
    }
}
