/*
 * Lets the user pick where a site export is saved. The button opens a save dialog seeded from the
 * export wizard's view model and writes the chosen path back to it. Nothing happens unless the
 * DataContext is an ExportSiteWizardViewModel.
 */
using GalraDor.TaurusConfigurator.Shared.View;
using GalraDor.TaurusConfigurator.WPF.Services;
using GalraDor.TaurusConfigurator.WPF.ViewModel.Sites;
using System.IO;
using System.Windows;
using static GalraDor.TaurusConfigurator.WPF.GettextHelper;

namespace GalraDor.TaurusConfigurator.WPF.View.Sites
{
	/// <summary>
	/// Interaction logic for ExportFileSelectorControl.xaml
	/// </summary>
	public partial class ExportFileSelectorControl : AdaptableUserControl
	{
		public ExportFileSelectorControl() : base(false)
		{
			InitializeComponent();
			ApplyLocalization();
		}

		protected override void ApplyLocalization()
		{
			filePathLabel.Content = Catalog.GetString("File path:");
			authorLabel.Content= Catalog.GetString("Author: ");
			filePathButton.ToolTip = Catalog.GetString("Select file path");
		}

		private void Button_Click(object sender, RoutedEventArgs e)
		{
			var vm = DataContext as ExportSiteWizardViewModel;

			if (vm != null)
			{
				// Splitting the current path seeds the dialog. For example, C:\Sites\north.site
				// opens in C:\Sites with north.site prefilled.
				string initialDirPath = Path.GetDirectoryName(vm.FilePath);
				string initialFilePath = Path.GetFileName(vm.FilePath);
				var fileFilter = vm.FileFilter;

				var dialog = DialogHelper.CreateSaveSiteFileDialog(initialDirPath, initialFilePath, fileFilter);
				var owner = DialogHelper.TryGetActiveWindow();
				// Cancelling leaves FilePath unchanged.
				if (dialog.ShowDialog(owner) == true)
				{
					vm.FilePath = dialog.FileName;
				}
			}
		}
	}
}
