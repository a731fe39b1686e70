/*
 * Wraps a beacon model for the view layer with typed model access and a copying constructor.
 */
using GalraDor.TaurusConfigurator.Data.Models.ChildDevices.AudioVisual_Synchronized;
using System.Diagnostics;

namespace GalraDor.TaurusConfigurator.Data.ViewModels.ChildDevices.AudioVisual_Synchronized
{
    public sealed class BeaconViewModel : ChildDeviceViewModel
    {
        #region Properties

        /// <summary>
        /// A direct cast, so a model of another type throws InvalidCastException here.
        /// </summary>
        new private BeaconModel _Model
        {
            get => (BeaconModel)_model;
            set => _model = value;
        }

        #endregion

        #region Constructors

        internal BeaconViewModel(SystemViewModel system, BeaconModel model) : base(system, model)
        {
        }

        internal BeaconViewModel(BeaconViewModel source) : base(source)
        {
            Debug.Assert(source != null);

            // Replaces the model left by the base copy with a new one built from the source's.
            _Model = new BeaconModel(source._Model);
        }

        #endregion
    }
}
