/*
 * Binds a VegaEvacuationHubModel to the Vega coordinator base, which supplies the linked
 * compatibility mode and legacy behavior properties, and adds the hub's duration test setting. The
 * copy constructor gives the copy a new model built from the source's.
 */
using System.Diagnostics;

using GalraDor.TaurusConfigurator.Data.Models.DataTypes.NetworkDevices;
using GalraDor.TaurusConfigurator.Data.Models.NetworkDevices;

namespace GalraDor.TaurusConfigurator.Data.ViewModels.NetworkDevices
{
    public sealed class VegaEvacuationHubViewModel : VegaCoordinatorViewModel
    {
        #region Model

        private VegaEvacuationHubModel _Model
        {
            get { return (VegaEvacuationHubModel)_model; }
            set { _model = value; }
        }

        #endregion



        #region Public properties



        /// <summary>
        /// Same setting as on the Evmeria hub, held here in a VegaEvacuationHubModel.
        /// </summary>
        public EvacuationHubDurationTest DurationTestDuration
        {
            get { return _Model.DurationTestDuration; }
            set
            {
                // Only a differing value is written and announced; unlike the Vega base
                // properties, this setter raises only its own name.
                if (_Model.DurationTestDuration != value)
                {
                    _Model.DurationTestDuration = value;
                    RaisePropertyChanged("DurationTestDuration");
                }
            }
        }

        #endregion


        #region Constructors/Destructor
        
        internal VegaEvacuationHubViewModel(SystemViewModel system, VegaEvacuationHubModel model) 
            : base(system, model)
        {

        }

        internal VegaEvacuationHubViewModel(VegaEvacuationHubViewModel source) : base(source)
        {
            Debug.Assert(source != null);            
            // VegaCoordinatorViewModel's copy constructor body is empty, so this assignment is
            // what replaces the model field for the copy.
            _Model = new VegaEvacuationHubModel(source._Model);
        }

        #endregion

    }
}
