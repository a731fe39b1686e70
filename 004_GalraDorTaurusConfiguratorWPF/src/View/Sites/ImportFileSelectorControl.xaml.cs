/*
 * Lets the user choose a site file to import. The button opens an open-file dialog in the user's
 * documents folder and stores the chosen path in the import wizard's view model. Nothing happens
 * when the DataContext is not an ImportSiteWizardViewModel.
 */
using GalraDor.TaurusConfigurator.Shared.View;
using GalraDor.TaurusConfigurator.WPF.Services;
using GalraDor.TaurusConfigurator.WPF.ViewModel.Sites;
using System;
using System.Windows;
using static GalraDor.TaurusConfigurator.WPF.GettextHelper;

namespace GalraDor.TaurusConfigurator.WPF.View.Sites
{
	/// <summary>
	/// Interaction logic for ImportFileSelectorControl.xaml
	/// </summary>
	public partial class ImportFileSelectorControl : AdaptableUserControl
	{
		public ImportFileSelectorControl() : base(false)
		{
			InitializeComponent();
			ApplyLocalization();
		}

		protected override void ApplyLocalization()
		{
			filePathLabel.Content = Catalog.GetString("File path:");
			filePathButton.ToolTip = Catalog.GetString("Select file path");
		}

		private void Button_Click(object sender, RoutedEventArgs e)
		{
			var vm = DataContext as ImportSiteWizardViewModel;

			if (vm != null)
			{
				// Unlike the export selector, the dialog always starts in the Personal folder
				// rather than at the current FilePath.
				string initialDirPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);

				var dialog = DialogHelper.CreateOpenSiteFileDialog(initialDirPath);
				var owner = DialogHelper.TryGetActiveWindow();
				// Cancelling leaves FilePath as it was.
				if(dialog.ShowDialog(owner) == true)
				{
					vm.FilePath = dialog.FileName;
				}
			}
		}
	}
}
