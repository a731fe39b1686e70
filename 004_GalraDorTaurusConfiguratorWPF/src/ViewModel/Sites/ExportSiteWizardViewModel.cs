/*
 * Backs the export-site wizard with observable state for bound controls: the site to export, the
 * systems chosen from the data context, an author, a target file path and free notes. The
 * constructor only stores the context and clears everything. Reload fills the defaults from the
 * context's current site, so it has to run before the wizard is shown and after
 * DefaultFileExtension is set, because the file name is built from that field. The author falls
 * back from maintainer name to creator name to an empty string, and the default path is in the
 * user's Personal folder.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using System.Collections.Generic;
using System.IO;
using GalraDor.TaurusConfigurator.Data.ViewModels;
using System;
using GalraDor.TaurusConfigurator.Data.ViewModels.DataTypes;

namespace GalraDor.TaurusConfigurator.WPF.ViewModel.Sites
{
    public class ExportSiteWizardViewModel : ObservableObject
    {
        #region Private fields

        private readonly DataContextViewModel _context;
        private SiteViewModel _selectedSite;
        private string _author;
        private string _filePath;

        /// <summary>
        /// These are plain public fields, so assigning them raises no change notification; Reload
        /// reads DefaultFileExtension when it composes the file name.
        /// </summary>
        public string DefaultFileExtension;
        public string FileFilter;

        private string _additionalNotes;

        #endregion

        public SiteViewModel SelectedSite
        {
            get => _selectedSite;
            set => SetProperty(ref _selectedSite, value);
        }

        public ICollection<SystemViewModel> AvailableSystems
            => _context.Systems;

        public NotifiableCollection<object> SelectedSystems
        {
            get;
            private set;
        }

        public string Author
        {
            get => _author;
            set => SetProperty(ref _author, value);
        }

        public string FilePath
        {
            get => _filePath;
            set => SetProperty(ref _filePath, value);
        }

        public ExportSiteWizardViewModel(DataContextViewModel context)
        {
            System.Diagnostics.Debug.Assert(context != null);

            this._context = context;
            // SetProperty compares against the current value, so these null assignments over null
            // backing fields raise no PropertyChanged.
            this.SelectedSite = null;
            this.SelectedSystems = new NotifiableCollection<object>();
            this.FilePath = null;
            this.Author = null;
            this.AdditionalNotes = null;
        }

        public void Reload()
        {
            this.SelectedSite = _context.CurrentSite;

            this.SelectedSystems.ReplaceRange(this.AvailableSystems);

            if (!string.IsNullOrWhiteSpace(_context.CurrentSite.MantainerName))
                this.Author = _context.CurrentSite.MantainerName;
            else if (!string.IsNullOrWhiteSpace(_context.CurrentSite.CreatorName))
                this.Author = _context.CurrentSite.CreatorName;
            else
                this.Author = string.Empty;

            string documents = Environment.GetFolderPath(Environment.SpecialFolder.Personal);

            // Example: site "North:Wing" with extension "xml" gives "North:Wing_<yyyyMMdd>.xml",
            // and the loop below turns it into "North_Wing_<yyyyMMdd>.xml" on Windows, where ':'
            // is invalid; a null extension concatenates as empty and leaves a trailing dot.
            string fileName = $"{_context.CurrentSite.Name}_{DateTime.Now:yyyyMMdd}."
                + this.DefaultFileExtension;
            
            char[] invalidChars = Path.GetInvalidFileNameChars();
            foreach (char c in invalidChars)
            {
                fileName = fileName.Replace(c, '_');
            }

            this.FilePath = Path.Combine(documents, fileName);

            this.AdditionalNotes = null;
        }

        public string AdditionalNotes
        {
            get => _additionalNotes;
            set => SetProperty(ref _additionalNotes, value);
        }
    }
}
