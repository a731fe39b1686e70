/*
 * Wraps a report name in an observable item whose ToString returns that name, so controls that
 * show the object as text display it.
 */
using CommunityToolkit.Mvvm.ComponentModel;

namespace GalraDor.TaurusConfigurator.WPF.ViewModel.Sites
{
    public class ReportSummaryItem : ObservableObject
    {
        #region Private fields 

        private string _reportName;

        #endregion

        public string ReportName
        {
            get => _reportName;
            set => SetProperty(ref _reportName, value);
        }

        public override string ToString() => this.ReportName;

        #region Constructors

        /// <summary>
        /// Leaves ReportName null until it is set.
        /// </summary>
        public ReportSummaryItem()
        {
        }

        public ReportSummaryItem(string reportName)
        {
            this.ReportName = reportName;
        }

        #endregion
    }
}
