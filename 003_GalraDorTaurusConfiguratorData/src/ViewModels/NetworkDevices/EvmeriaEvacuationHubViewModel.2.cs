/*
 * Holds an EvmeriaEvacuationHubModel, which the base class reads as a BridgeMCUCoordinatorModel
 * for the maintenance flag, and exposes the hub's duration test setting as a change-notifying
 * property. The copy constructor gives the copy a new model built from the source's.
 */
using System.Diagnostics;

using GalraDor.TaurusConfigurator.Data.Models.DataTypes.NetworkDevices;
using GalraDor.TaurusConfigurator.Data.Models.NetworkDevices;

namespace GalraDor.TaurusConfigurator.Data.ViewModels.NetworkDevices
{
    /// <summary>
    /// Evacuation hub on an Evmeria coordinator, adding the duration test setting to the maintenance
    /// mode flag.
    /// </summary>
    public sealed class EvmeriaEvacuationHubViewModel : EvmeriaCoordinatorViewModel
    {
        #region Model

        private EvmeriaEvacuationHubModel _Model
        {
            get { return (EvmeriaEvacuationHubModel)_model; }
            set { _model = value; }
        }

        #endregion



        #region Public properties



        public EvacuationHubDurationTest DurationTestDuration
        {
            get { return _Model.DurationTestDuration; }
            set
            {
                // Compares by value, so setting the duration already held raises no
                // DurationTestDuration notification.
                if (_Model.DurationTestDuration != value)
                {
                    _Model.DurationTestDuration = value;
                    RaisePropertyChanged("DurationTestDuration");
                }
            }
        }

        #endregion



        #region Constructors/Destructor

        internal EvmeriaEvacuationHubViewModel(SystemViewModel system, EvmeriaEvacuationHubModel model) : base(system, model)
        {
        }

        internal EvmeriaEvacuationHubViewModel(EvmeriaEvacuationHubViewModel source) : base(source)
        {
            Debug.Assert(source != null);            
            // Runs after EvmeriaCoordinatorViewModel's copy constructor, whose body is empty, so
            // this new model is the one the copy keeps.
            _Model = new EvmeriaEvacuationHubModel(source._Model);
        }

        #endregion
    }
}
