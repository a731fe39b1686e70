/*
 * Backs the edit-report wizard by exposing the design context's systems and floors as choices,
 * with a separate observable selection for each that starts with every item chosen. Selections are
 * held as plain objects, so the typed getters cast them back to their view-model types. The report
 * name prefix joins the compact product name with a fixed suffix.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using GalraDor.TaurusConfigurator.Data.ViewModels;
using GalraDor.TaurusConfigurator.Services;

namespace GalraDor.TaurusConfigurator.WPF.ViewModel.Design
{
    public class EditReportWizardViewModel : BaseReportWizardViewModel<DesignViewModel>
    {
        #region Constructors

        public EditReportWizardViewModel(DesignViewModel context) : base(context)
        {
            // Both selections start as copies of the full lists, so a report covers everything
            // until the user deselects items. Later additions to the context collections do not
            // appear in these selections.
            SelectedSystems = new ObservableCollection<object>(AvailableSystems);
            SelectedFloors = new ObservableCollection<object>(AvailableFloors);
        }

        #endregion

        #region Properties
        protected override string ReportPrefix
        {
            get
            {
                return ApplicationDataHelper.ProductNameCompact + "_EditReport";
            }
        }

        public ICollection<SystemViewModel> AvailableSystems
        {
            get
            {
                return Context.Systems;
            }
        }

        public ObservableCollection<object> SelectedSystems { get; private set; }

        public ICollection<FloorViewModel> AvailableFloors
        {
            get
            {
                return Context.Floors;
            }
        }

        public ObservableCollection<object> SelectedFloors { get; private set; }

        #endregion

        #region Methods

        public IEnumerable<SystemViewModel> GetSelectedSystems()
        {
            // Enumeration is deferred, so the result reflects the selection at the time it is
            // iterated. Any entry that is not a SystemViewModel comes out as null.
            return SelectedSystems.Select(s => s as SystemViewModel);
        }

        public IEnumerable<FloorViewModel> GetSelectedFloors()
        {
            // Same deferred cast as for systems, yielding null for entries that are not
            // FloorViewModel.
            return SelectedFloors.Select(f => f as FloorViewModel);
        }

        #endregion
    }
}
