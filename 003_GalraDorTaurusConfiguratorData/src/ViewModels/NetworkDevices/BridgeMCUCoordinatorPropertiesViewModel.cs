using GalraDor.TaurusConfigurator.Data.Models;
using GalraDor.TaurusConfigurator.Data.Models.NetworkDevices;
using System;
using System.Diagnostics;

namespace GalraDor.TaurusConfigurator.Data.ViewModels.NetworkDevices
{
    public class BridgeMCUCoordinatorPropertiesViewModel : CoordinatorPropertiesViewModel
    {
        #region private fields

        private readonly BridgeMCUCoordinatorModel _model;

        #endregion

        #region properties, indexers

        /// <summary>
        /// MaintenanceModeActive property.
        /// </summary>
        public bool MaintenanceModeActive
        {
            get { return _model.MaintenanceModeActive; }
            set
            {
                if (_model.MaintenanceModeActive != value)
                {
                    _model.MaintenanceModeActive = value;
                    OnPropertyChanged("MaintenanceModeActive");
                }
            }
        }

        #endregion

        #region constructor

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="model">Model to which this view model is bound.</param>
        public BridgeMCUCoordinatorPropertiesViewModel(BridgeMCUCoordinatorModel model)
            : base(model)
        {
            Debug.Assert(model != null);
            _model = model;
        }

        #endregion

        #region DevicePropertiesViewModel methods

        /// <summary>
        /// Copy the view model's properties to the target model's (derived) non-composed properties
        /// </summary>
        /// <param name="target">The target view model.</param>
        public override void CopyTo(DevicePropertiesViewModel target)
        {
            Debug.Assert(target != null);
            base.CopyTo(target);

            var targetCoordinatorVM = target as BridgeMCUCoordinatorPropertiesViewModel;
            if (targetCoordinatorVM != null)
            {
                targetCoordinatorVM.OnPropertyChanged("MaintenanceModeActive");
            }
        }

        /// <summary>
        /// Produces a deep copy of the object.
        /// </summary>
        /// <returns>The cloned object.</returns>
        public override DevicePropertiesViewModel Clone()
        {
            var clonedModel = (BridgeMCUCoordinatorModel)_model.Clone();
            var clonedViewModel = new BridgeMCUCoordinatorPropertiesViewModel(clonedModel);
            return clonedViewModel;
        }

        #endregion
    }
}
