/*
 * Drives the site editor. NewSite is an editable copy of the data context's CurrentSite; it is
 * written back on save and rebuilt on reload or when another site becomes current. The class also
 * keeps two read-only summaries for the current site: device counts per system, and the PDF
 * reports in the site's report folder, which a FileSystemWatcher keeps up to date. Import, export
 * and cloud transfers are not done here; their commands raise events for the owning view to
 * handle. Notifications from the data context trigger the work, so the summaries refresh when
 * systems change or the current site switches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Diagnostics;
using System.ComponentModel;
using GetText;
using GalaSoft.MvvmLight.CommandWpf;
using CommunityToolkit.Mvvm.ComponentModel;
using GalraDor.TaurusConfigurator.Data.ViewModels;
using GalraDor.TaurusConfigurator.Data.ViewModels.DataTypes;
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Services;
using GalraDor.TaurusConfigurator.Localization;

namespace GalraDor.TaurusConfigurator.WPF.ViewModel.Sites
{
    public class SiteEditorViewModel : ObservableObject
    {
        #region Private fields
        private readonly DataContextViewModel _dataContext;
        private readonly IDialogService _dialogService;
        /// <summary>
        /// Created at the end of the constructor with no path; _ReloadSummaries points it at the
        /// current site's report folder, and its Path is also the folder that the report commands
        /// read from.
        /// </summary>
        private readonly FileSystemWatcher _fsWatcher;

        /// <summary>
        /// The site whose PropertyChanged is hooked, kept so the handler can be unhooked from it
        /// when CurrentSite changes.
        /// </summary>
        private SiteViewModel _previousSite;
        /// <summary>
        /// Working copy bound to the view; it can differ from CurrentSite until it is saved or
        /// reloaded.
        /// </summary>
        private SiteViewModel _newSite;
        private ReportSummaryItem _selectedReport;
        #endregion

        #region Public fields
        public SiteViewModel NewSite
        {
            get { return _newSite; }
            set { SetProperty(ref _newSite, value, nameof(NewSite)); }
        }

        public NotifiableCollection<SystemSummaryItem> SystemsSummary { get; private set; }
        public NotifiableCollection<ReportSummaryItem> ReportsSummary { get; private set; }
        public ReportSummaryItem SelectedReport
        {
            get { return _selectedReport; }
            set { SetProperty(ref _selectedReport, value, nameof(SelectedReport)); }
        }
        #endregion
        #region Public events
        /// <summary>
        /// These four events are the only output of the import, export and cloud commands; a
        /// subscriber performs the actual work.
        /// </summary>
        public event EventHandler RequestImportSite;
        public event EventHandler RequestExportSite;
        public event EventHandler RequestDownloadSiteFromCloud;
        public event EventHandler RequestUploadSiteToCloud;
        #endregion

        #region Public commands
        public RelayCommand AddSite { get; private set; }
        public RelayCommand RemoveSite { get; private set; }
        public RelayCommand ImportSite { get; private set; }
        public RelayCommand ExportSite { get; private set; }
        public RelayCommand DownloadSiteFromCloud { get; private set; }
        public RelayCommand UploadSiteToCloud { get; private set; }
        public RelayCommand SaveSite { get; private set; }
        public RelayCommand ReloadSite { get; private set; }
        public RelayCommand ReloadSummaries { get; private set; }
        public RelayCommand OpenReport { get; private set; }
        public RelayCommand ExportReport { get; private set; }
        public RelayCommand RemoveReport { get; private set; }
        #endregion

        #region Commands definition
        private void _AddSite()
        {
            Debug.WriteLine("SiteEditorViewModel: _AddSite()");

            // The new site gets one system, one building and one floor, in that order because
            // CreateFloor needs the building returned by CreateBuilding.
            var newSiteVM = _dataContext.CreateSite();
            NewSite = new SiteViewModel(newSiteVM);

            _dataContext.CreateSystem(newSiteVM, true);
            var newBuilding = _dataContext.CreateBuilding(newSiteVM);
            _dataContext.CreateFloor(newSiteVM, newBuilding, true);
        }
        private bool _AddSite_CanExecute()
        {
            return true;
        }

        private void _RemoveSite()
        {
            Debug.WriteLine("SiteEditorViewModel: _RemoveSite()");

            string warningMessage = GettextHelper.Catalog.GetString("Are you sure you want to remove the current site?");
            var result = _dialogService.AskQuestion(warningMessage, string.Empty, DialogButtons.YesNo, DialogImage.Question);

            if (result)
            {
                // Deletion happens only after the user answers Yes.
                _dataContext.DeleteSite(NewSite);
            }
        }
        private bool _RemoveSite_CanExecute()
        {
            return (_dataContext.CurrentSite != null);
        }

        private void _ImportSite()
        {
            Debug.WriteLine("SiteEditorViewModel: _ImportSite()");

            RequestImportSite?.Invoke(this, EventArgs.Empty);
        }

        private void _ExportSite()
        {
            Debug.WriteLine("SiteEditorViewModel: _ExportSite()");

            RequestExportSite?.Invoke(this, EventArgs.Empty);
        }
        private bool _ExportSite_CanExecute()
        {
            return (_dataContext.CurrentSite != null);
        }

        private void _DownloadSiteFromCloud()
        {
            Debug.WriteLine("SiteEditorViewModel: _DownloadSiteFromCloud()");

            RequestDownloadSiteFromCloud?.Invoke(this, EventArgs.Empty);
        }

        private void _UploadSiteToCloud()
        {
            Debug.WriteLine("SiteEditorViewModel: _UploadSiteToCloud()");

            RequestUploadSiteToCloud?.Invoke(this, EventArgs.Empty);
        }
        private bool _UploadSiteToCloud_CanExecute()
        {
            return (_dataContext.CurrentSite != null);
        }

        private void _SaveSite()
        {
            Debug.WriteLine("SiteEditorViewModel: _SaveSite()");

            // Copies the edits into the live CurrentSite object before the data context persists
            // it; NewSite stays a separate object.
            NewSite.CopyTo(_dataContext.CurrentSite);
            _dataContext.UpdateSite(_dataContext.CurrentSite);
        }
        private void _ReloadSite()
        {
            Debug.WriteLine("SiteEditorViewModel: _ReloadSite()");

            string warningMessage = GettextHelper.Catalog.GetString("Are you sure you want to reload the previous site data?");
            var result = _dialogService.AskQuestion(warningMessage, string.Empty, DialogButtons.YesNo, DialogImage.Question);

            if (result)
            {
                // Discards the edits by building a fresh working copy from CurrentSite.
                NewSite = new SiteViewModel(_dataContext.CurrentSite);
            }
        }
        /// <summary>
        /// Shared by Save and Reload. Both are enabled only when a working copy and a current site
        /// exist and Equals reports that they differ, so an unedited copy disables both.
        /// </summary>
        private bool _SaveReloadSite_CanExecute()
        {
            if (NewSite == null)
                return false;

            if (_dataContext.CurrentSite == null)
                return false;

            return !NewSite.Equals(_dataContext.CurrentSite);
        }

        private void _ReloadSummaries()
        {
            Debug.WriteLine("SiteEditorViewModel: _ReloadSummaries()");

            SystemsSummary.Clear();

            // Each system's counts come from two passes over the whole device list, one for
            // expanders and one for child devices; a device that matches neither is not counted.
            foreach (SystemViewModel system in _dataContext.Systems)
            {
                var item = new SystemSummaryItem
                {
                    SystemDescription = system.Description,
                    SystemColor = system.Color,
                    ExpandersCount = _dataContext.Devices.Count(d => (d.System == system) && DeviceIdentifierHelper.IsExpander(d.Identifier)),
                    ChildDevicesCount = _dataContext.Devices.Count(d => (d.System == system) && DeviceIdentifierHelper.IsChildDevice(d.Identifier))
                };
                SystemsSummary.Add(item);
            }

            // Events are switched off while Path is replaced and switched back on afterwards, so
            // from then on the watcher follows the current site's report folder.
            _fsWatcher.EnableRaisingEvents = false;
            _fsWatcher.Path = ApplicationDataHelper.GetReportsDataPath(_dataContext.CurrentSite, true);
            _fsWatcher.EnableRaisingEvents = true;

            _ReloadReportsSummary();
        }

        /// <summary>
        /// Rebuilds the report list from disk on the UI thread. The watcher raises its events on
        /// thread-pool threads, so the dispatcher is needed before the bound collection is touched.
        /// </summary>
        private void _ReloadReportsSummary()
        {
            PlatformServices.Dispatcher.CheckBeginInvokeOnUI(() =>
            {
                ReportsSummary.Clear();
                // Clearing the selection first means an empty folder leaves no selection, which
                // keeps the report commands disabled.
                SelectedReport = null;

                // Lists only *.pdf files directly in the folder, newest creation time first; of
                // two files, the one created later is listed first and becomes the selection.
                var reportsInfo = Directory.GetFiles(_fsWatcher.Path, _fsWatcher.Filter, SearchOption.TopDirectoryOnly)
                    .Select(f => new FileInfo(f))
                    .OrderByDescending(i => i.CreationTime)
                    .Select(i => new ReportSummaryItem(i.Name))
                    .ToList();
                // The folder is read once into a list, so the selected item is the same object
                // that was added to ReportsSummary.
                if (reportsInfo.Any())
                {
                    ReportsSummary.AddRange(reportsInfo);
                    SelectedReport = reportsInfo.First();
                }
            });
        }

        private void _OpenReport()
        {
            Debug.WriteLine("SiteEditorViewModel: _OpenReport()");

            // The full path is the watched folder joined with the selected file name; the command
            // can run only when SelectedReport is not null.
            var reportPath = Path.Combine(_fsWatcher.Path, SelectedReport.ReportName);

            Process.Start(reportPath);
        }

        private void _ExportReport()
        {
            Debug.WriteLine("SiteEditorViewModel: _ExportReport()");

            var initialFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            // The save dialog opens in the user's Personal folder and proposes the report's own
            // file name.
            var exportPath = _dialogService.ShowSavePDFDialog(initialFolder, SelectedReport.ReportName);

            // A null, empty or whitespace result counts as a cancelled dialog, and nothing is
            // copied.
            if (!string.IsNullOrWhiteSpace(exportPath))
            {
                var reportPath = Path.Combine(_fsWatcher.Path, SelectedReport.ReportName);

                try
                {
                    // File.Copy without an overwrite flag throws when the target exists, so a file
                    // the user chose to replace is deleted first.
                    if (File.Exists(exportPath))
                    {
                        File.Delete(exportPath);
                    }

                    File.Copy(reportPath, exportPath);

                    _dialogService.ShowMessage("Report exported", "");
                }
                catch (Exception)
                {
                    // Any failure of the delete or the copy, such as a file held open elsewhere,
                    // ends in this message instead of propagating.
                    string errorMessage = GettextHelper.Catalog.GetString("An error occurred while exporting the selected report. Please ensure that the report is not opened elsewhere.");
                    _dialogService.ShowError(errorMessage, "");
                }
            }
        }

        private void _RemoveReport()
        {
            Debug.WriteLine("SiteEditorViewModel: _RemoveReport()");

            string warningMessage = GettextHelper.Catalog.GetString("Are you sure you want to remove the selected report?");
            var result = _dialogService.AskQuestion(warningMessage, string.Empty, DialogButtons.YesNo, DialogImage.Question);

            if (result)
            {
                var reportPath = Path.Combine(_fsWatcher.Path, SelectedReport.ReportName);

                try
                {
                    // The list is not updated here; the watcher's Deleted event triggers
                    // _ReloadReportsSummary.
                    File.Delete(reportPath);
                }
                catch (Exception)
                {
                    string errorMessage = GettextHelper.Catalog.GetString("An error occurred while removing the selected report. Please ensure that the report is not opened elsewhere.");
                    _dialogService.ShowError(errorMessage, "");
                }
            }
        }
        #endregion

        /// <summary>
        /// With no current site, NewSite stays null and Save, Reload, Remove, Export and Upload
        /// stay disabled until a site becomes current.
        /// </summary>
        public SiteEditorViewModel(DataContextViewModel dataContext, IDialogService dialogService)
        {
            Debug.Assert(dataContext != null);
            Debug.Assert(dialogService != null);

            _dataContext = dataContext;
            _dialogService = dialogService;

            if (_dataContext.CurrentSite != null)
            {
                NewSite = new SiteViewModel(_dataContext.CurrentSite);
                _previousSite = _dataContext.CurrentSite;
                _previousSite.PropertyChanged += CurrentSite_PropertyChanged;
            }
            else
            {
                _previousSite = null;
            }

            // Both summaries start empty and nothing fills them here. They load only when systems
            // change, the current site changes or ReloadSummaries runs.
            SystemsSummary = new NotifiableCollection<SystemSummaryItem>();
            ReportsSummary = new NotifiableCollection<ReportSummaryItem>();
            ((System.Collections.Specialized.INotifyCollectionChanged)_dataContext.Systems).CollectionChanged += (s, e) =>
            {
                // Reload systems summary when systems list is modified
                _ReloadSummaries();
            };

            // When the selected site changes save the new object and update the commands state
            _dataContext.PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == "CurrentSite")
                {
                    if (_previousSite != null)
                    {
                        // Unhooking the old site stops its later changes from rewriting NewSite's
                        // modification time.
                        _previousSite.PropertyChanged -= CurrentSite_PropertyChanged;
                    }

                    // When CurrentSite becomes null, NewSite keeps the previous copy and
                    // _previousSite keeps its old reference.
                    if (_dataContext.CurrentSite != null)
                    {
                        NewSite = new SiteViewModel(_dataContext.CurrentSite);
                        _previousSite = _dataContext.CurrentSite;
                        _previousSite.PropertyChanged += CurrentSite_PropertyChanged;
                    }

                    // Runs whether or not a new site was set.
                    _ReloadSummaries();
                }
            };

            AddSite = new RelayCommand(_AddSite, _AddSite_CanExecute);
            RemoveSite = new RelayCommand(_RemoveSite, _RemoveSite_CanExecute);
            ImportSite = new RelayCommand(_ImportSite);
            ExportSite = new RelayCommand(_ExportSite, _ExportSite_CanExecute);
            DownloadSiteFromCloud = new RelayCommand(_DownloadSiteFromCloud);
            UploadSiteToCloud = new RelayCommand(_UploadSiteToCloud, _UploadSiteToCloud_CanExecute);
            SaveSite = new RelayCommand(_SaveSite, _SaveReloadSite_CanExecute);
            ReloadSite = new RelayCommand(_ReloadSite, _SaveReloadSite_CanExecute);
            ReloadSummaries = new RelayCommand(_ReloadSummaries);
            OpenReport = new RelayCommand(_OpenReport, () => { return (SelectedReport != null); });
            ExportReport = new RelayCommand(_ExportReport, () => { return (SelectedReport != null); });
            RemoveReport = new RelayCommand(_RemoveReport, () => { return (SelectedReport != null); });

            // Watches only the top level of the folder for *.pdf. Creating, renaming or deleting a
            // file reloads the whole report list, while changes to a file's contents do not,
            // because Changed is not handled.
            _fsWatcher = new FileSystemWatcher
            {
                Filter = "*.pdf",
                IncludeSubdirectories = false
            };
            _fsWatcher.Created += (s, e) => _ReloadReportsSummary();
            _fsWatcher.Renamed += (s, e) => _ReloadReportsSummary();
            _fsWatcher.Deleted += (s, e) => _ReloadReportsSummary();
        }
        
        /// <summary>
        /// Reads the time from _dataContext.CurrentSite rather than from sender, and does so for
        /// every property name raised.
        /// </summary>
        private void CurrentSite_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // NOTE: When current Site is saved, its LastModificationDateTime is updated
            // We also need to update this value in the UI, to allow further changes without
            // reloading the application.
            if (NewSite != null)
            {
                NewSite.LastModificationDateTime = _dataContext.CurrentSite.LastModificationDateTime;
            }
        }
    }

    /// <summary>
    /// One row of the systems summary; _ReloadSummaries fills the counts once and nothing updates
    /// them afterwards.
    /// </summary>
    public class SystemSummaryItem
    {
        public string SystemDescription { get; set; }
        public string SystemColor { get; set; }
        public int ExpandersCount { get; set; }
        public int ChildDevicesCount { get; set; }

        /// <summary>
        /// Picks singular or plural text for each count: a system "Hall" with 1 expander and 3
        /// child devices gives "Hall: 1 expander, 3 child devices", and a count of 0 uses the
        /// plural form, as in ", 0 child devices".
        /// </summary>
        public override string ToString()
        {
            string summary =
                ExpandersCount == 1
                ? GettextHelper.Catalog.GetString("{0}: 1 expander", SystemDescription)
                : GettextHelper.Catalog.GetString("{0}: {1} expanders", SystemDescription, ExpandersCount);
            summary +=
                ChildDevicesCount == 1
                ? GettextHelper.Catalog.GetString(", 1 child device")
                : GettextHelper.Catalog.GetString(", {0} child devices", ChildDevicesCount);
            return summary;
        }
    }
}
