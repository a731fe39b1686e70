/*
 * Abstract coordinator layer that adds a maintenance-mode flag on top of CoordinatorViewModel,
 * stored in the shared _model cast to EvmeriaCoordinatorModel. Its constructors pass straight to
 * the base, so each sealed subclass copies the model itself.
 */
using System;
using GalraDor.TaurusConfigurator.Data.Models.NetworkDevices;

namespace GalraDor.TaurusConfigurator.Data.ViewModels.NetworkDevices
{
    public abstract class EvmeriaCoordinatorViewModel : CoordinatorViewModel
    {
        private EvmeriaCoordinatorModel _Model
        {
            // This cast throws InvalidCastException if _model holds a model of any other type.
            get { return (EvmeriaCoordinatorModel)_model; }
            set { _model = value; }
        }

        public Boolean MaintenanceModeActive
        {
            get { return _Model.MaintenanceModeActive; }
            set
            {
                if (_Model.MaintenanceModeActive != value)
                {
                    _Model.MaintenanceModeActive = value;
                    RaisePropertyChanged(nameof(MaintenanceModeActive));
                }
            }
        }

        internal EvmeriaCoordinatorViewModel(SystemViewModel system, EvmeriaCoordinatorModel model)
            : base(system, model)
        {
        }

        internal EvmeriaCoordinatorViewModel(EvmeriaCoordinatorViewModel source)
            : base(source)
        {
        }
    }
}
