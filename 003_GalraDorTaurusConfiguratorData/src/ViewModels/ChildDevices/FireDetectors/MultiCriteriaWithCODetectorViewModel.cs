/*
 * Supplies the view model for a multi-criteria detector with CO, inheriting fire detector
 * behaviour and adding only typed model access and copying.
 */
using GalraDor.TaurusConfigurator.Data.Models.ChildDevices.FireDetectors;
using System.Diagnostics;

namespace GalraDor.TaurusConfigurator.Data.ViewModels.ChildDevices.FireDetectors
{
    public sealed class MultiCriteriaWithCODetectorViewModel : FireDetectorViewModel
    {
        #region Properties

        /// <summary>
        /// A cast rather than 'as', so a wrong model type fails with InvalidCastException instead
        /// of null.
        /// </summary>
        new private MultiCriteriaWithCODetectorModel _Model
        {
            get => (MultiCriteriaWithCODetectorModel)_model;
            set => _model = value;
        }

        #endregion

        #region Constructors

        internal MultiCriteriaWithCODetectorViewModel(SystemViewModel system, MultiCriteriaWithCODetectorModel model) : base(system, model)
        {
        }

        internal MultiCriteriaWithCODetectorViewModel(MultiCriteriaWithCODetectorViewModel source) : base(source)
        {
            Debug.Assert(source != null);

            // Replaces whatever model the base copy left with a new one built from the source's.
            _Model = new MultiCriteriaWithCODetectorModel(source._Model);
        }

        #endregion
    }
}
