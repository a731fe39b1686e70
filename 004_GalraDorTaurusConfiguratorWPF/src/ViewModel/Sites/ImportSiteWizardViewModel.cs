/*
 * Keeps the import wizard's file path and site summary as observable strings, each raising
 * PropertyChanged through SetProperty only when the value changes; the constructor stores the
 * context and clears both.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using GalraDor.TaurusConfigurator.Data.ViewModels;

namespace GalraDor.TaurusConfigurator.WPF.ViewModel.Sites
{
    public class ImportSiteWizardViewModel : ObservableObject
    {
        #region Private fields

        private readonly DataContextViewModel _context;

        private string _filePath;
        private string _siteSummary;

        #endregion

        public ImportSiteWizardViewModel(DataContextViewModel context)
        {
            // Debug.Assert is compiled out of release builds, so there a null context is stored
            // without error.
            System.Diagnostics.Debug.Assert(context != null);

            this._context = context;
            this.FilePath = null;
            this.SiteSummary = null;
        }

        public string FilePath
        {
            get => _filePath;
            set => SetProperty(ref _filePath, value);
        }

        public string SiteSummary
        {
            get => _siteSummary;
            set => SetProperty(ref _siteSummary, value);
        }
    }
}
