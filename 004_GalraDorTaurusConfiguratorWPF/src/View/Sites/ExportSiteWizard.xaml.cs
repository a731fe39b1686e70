/*
 * Hosts the export-site wizard. The constructor builds the view model from a DataContextViewModel
 * resolved from the IoC scope, and setDatabaseExporter supplies the exporter along with its file
 * extension and filter. Entering the operation page loads the exporter with the selected site,
 * systems, author, notes and application metadata, then awaits the export to the chosen file.
 * While that runs, the busy flag blocks closing. Afterwards the page shows either the success text
 * or the exception message and enables Finish.
 */
using GalraDor.TaurusConfigurator.Data.ViewModels;
using GalraDor.TaurusConfigurator.Data.ViewModels.ImportExport;
using GalraDor.TaurusConfigurator.WPF.Services;
using GalraDor.TaurusConfigurator.WPF.ViewModel.Sites;
using Autofac;
using Microsoft.Win32;
using Syncfusion.Windows.Tools.Controls;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Autofac.Core;
using Syncfusion.Windows.Tools.Controls;
using static GalraDor.TaurusConfigurator.WPF.GettextHelper;

namespace GalraDor.TaurusConfigurator.WPF.View.Sites
{
	/// <summary>
	/// Interaction logic for ExportSiteWizard.xaml
	/// </summary>
	public partial class ExportSiteWizard : AdaptableWizard
	{
		/// <summary>
		/// The view model lives in DataContext, so the XAML bindings and this property see the same
		/// object. It is null if DataContext holds anything else.
		/// </summary>
		public ExportSiteWizardViewModel ViewModel
		{
			get { return DataContext as ExportSiteWizardViewModel; }
			private set { DataContext = value; }
		}

		/// <summary>
		/// Must be set through setDatabaseExporter before the operation page is reached, because
		/// the export step uses it without a null check.
		/// </summary>
		private DatabaseExporter _databaseExporter;
		/// <summary>
		/// True only while an export is running; Wizard_Closing reads it to refuse closing.
		/// </summary>
		private bool _isBusy;

		public ExportSiteWizard()
		{
			InitializeComponent();
			ApplyLocalization();
		}

		/// <summary>
		/// The parameterless constructor runs first, so the controls exist and are localized before
		/// the view model is attached.
		/// </summary>
		public ExportSiteWizard(ILifetimeScope iocScope) : this()
		{
			Debug.Assert(iocScope != null);

			_isBusy = false;

			var dataContextVM = iocScope.Resolve<DataContextViewModel>();
			ViewModel = new ExportSiteWizardViewModel(dataContextVM);
		}

		/// <summary>
		/// Copies the exporter's extension and filter into the view model, so the file selector's
		/// save dialog offers the matching file type.
		/// </summary>
		public void setDatabaseExporter(DatabaseExporter dbExporter)
		{
			_databaseExporter = dbExporter;
			ViewModel.DefaultFileExtension = dbExporter.DefaultFileExtension;
			ViewModel.FileFilter = dbExporter.FileFilter;
		}

		private void Wizard_Loaded(object sender, RoutedEventArgs e)
		{
			ViewModel.Reload();
		}
		/// <summary>
		/// Changes to any other page are ignored. Because the handler is async, the UI keeps
		/// running and the busy indicator stays visible while Execute is awaited.
		/// </summary>
		private async void wizard_SelectedPageChanging(object sender, WizardPageSelectionChangeEventArgs e)
		{
			if (e.NewPage == operationPage)
			{
				_isBusy = true;
				operationBusyIndicator.IsBusy = true;
				// Reset the text and color, since an earlier failed run left its error message in firebrick.
				operationMessage.Text = Catalog.GetString("Site file export completed.");
				operationMessage.Foreground = new SolidColorBrush(Colors.Black);
				operationMessage.Visibility = Visibility.Collapsed;
				operationPage.FinishVisible = false;

				try
				{
					var currentApp = System.Windows.Application.Current as App;
					var assembly = Assembly.GetExecutingAssembly().GetName();

					_databaseExporter.FrequencyBand = currentApp.FrequencyBand;
					_databaseExporter.SoftwareName = "sygNEX";
					_databaseExporter.SoftwareVersion = assembly.Version;
					_databaseExporter.OEMVariant = Data.DataTypes.OEMVariant.sygNEX;
					_databaseExporter.SoftwareVariant = Data.DataTypes.SoftwareVariant.Independent;

					_databaseExporter.Site = ViewModel.SelectedSite.Model;
					_databaseExporter.Systems = ViewModel.SelectedSystems.Cast<SystemViewModel>().Select(s => s.Model);
					_databaseExporter.Author = ViewModel.Author;
					_databaseExporter.AdditionalNotes = ViewModel.AdditionalNotes;

					// Any exception thrown while preparing or running the export replaces the
					// success text with its message.
					await _databaseExporter.Execute(ViewModel.FilePath);
				}
				catch (Exception ex)
				{
					operationMessage.Text = ex.Message;
					operationMessage.Foreground = new SolidColorBrush(Colors.Firebrick);
				}
				// Reached after both success and failure, so closing is allowed again and Finish
				// always appears.
				_isBusy = false;
				operationBusyIndicator.IsBusy = false;
				operationMessage.Visibility = Visibility.Visible;
				operationPage.FinishVisible = true;
			}
		}

		/// <summary>
		/// Cancelling the close while busy keeps the window open until the awaited export returns.
		/// </summary>
		private void Wizard_Closing(object sender, CancelEventArgs e)
		{
			if (_isBusy)
			{
				e.Cancel = true;
			}
		}

		protected override void ApplyLocalization()
		{
			Title = Catalog.GetString("Export site");
			selectSystemsPage.Title = Catalog.GetString("Select systems");
			selectSystemsPage.Description = Catalog.GetString("Only selected systems will be exported. At least one system is required.");
			selectFilePage.Title = Catalog.GetString("Select exported file");
			additionalNotesPage.Title = Catalog.GetString("Additional notes (optional)");
			additionalNotesPage.Description = Catalog.GetString("These notes will be attached to the exported file");
			operationPage.Title = Catalog.GetString("Export site file");
			operationBusyIndicator.Header= Catalog.GetString("Exporting site to file...");
			operationMessage.Text= Catalog.GetString("Site file export completed.");

			wizard.BackText = Catalog.GetString("Back");
			wizard.NextText = Catalog.GetString("Next");
			wizard.FinishText = Catalog.GetString("Finish");
			wizard.HelpText = Catalog.GetString("Help");
			wizard.CancelText = Catalog.GetString("Cancel");
		}
	}
}
