/*
 * Holds the shared settings of a report wizard built on a context object: author, output PDF path,
 * device sort order, legend flag, extra photos and notes. Each settable property raises change
 * notifications through SetProperty, and the constructor fills the defaults from the context's
 * current site and the user's personal folder.
 */
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;

using CommunityToolkit.Mvvm.ComponentModel;

using GalraDor.TaurusConfigurator.WPF.Services.Report;

namespace GalraDor.TaurusConfigurator.WPF.ViewModel {
	public abstract class BaseReportWizardViewModel<T> : ObservableObject where T : GalraDor.TaurusConfigurator.Data.ViewModels.IBaseContextViewModel {
		private string _reportAuthor;
		private string _reportFilePath;
		private DevicesOrder _order;
		private bool _showLegend;
		private string _additionalNotes;

		protected abstract string ReportPrefix { get; }
		public T Context { get; private set; }

		public string ReportAuthor {
			get => _reportAuthor;
			set => SetProperty(ref _reportAuthor, value);
		}

		public string ReportFilePath {
			get => _reportFilePath;
			set => SetProperty(ref _reportFilePath, value);
		}

		public DevicesOrder DevicesSortOrder {
			get => _order;
			set => SetProperty(ref _order, value);
		}

		public bool ShowLegend {
			get => _showLegend;
			set => SetProperty(ref _showLegend, value);
		}

		public ObservableCollection<PhotoItem> AdditionalPhotos { get; private set; }

		public string AdditionalNotes {
			get => _additionalNotes;
			set => SetProperty(ref _additionalNotes, value);
		}

		public BaseReportWizardViewModel(T context) {
			Debug.Assert(context != null);
			Context = context;

			// Prefers the maintainer name, then the creator name; names that are null, empty or
			// only whitespace are skipped, leaving an empty author.
			if (!string.IsNullOrWhiteSpace(context.CurrentSite.MantainerName)) ReportAuthor = context.CurrentSite.MantainerName;
			else if (!string.IsNullOrWhiteSpace(context.CurrentSite.CreatorName)) ReportAuthor = context.CurrentSite.CreatorName;
			else ReportAuthor = string.Empty;

			string origin = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
			// The name is the subclass prefix, an underscore, today's date as eight digits with
			// the year first, and ".pdf".
			string filename = $"{ReportPrefix}_{DateTime.Now:yyyyMMdd}.pdf";
			ReportFilePath = Path.Combine(origin, filename);

			DevicesSortOrder = DevicesOrder.RadioAddress;
			ShowLegend = true;
			// Only this constructor assigns the collection, so bindings keep one instance.
			AdditionalPhotos = new ObservableCollection<PhotoItem>();
		}
	}
}
