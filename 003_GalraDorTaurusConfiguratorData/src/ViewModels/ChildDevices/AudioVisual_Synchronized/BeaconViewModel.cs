/*
 * View model for a beacon device, clonable with its own copy of the beacon model.
 */
using GalraDor.TaurusConfigurator.Data.Models.ChildDevices.AudioVisual_Synchronized;

namespace GalraDor.TaurusConfigurator.Data.ViewModels.ChildDevices.AudioVisual_Synchronized
{
    public sealed class BeaconViewModel : ChildDeviceViewModel
    {
        new BeaconModel _Model { get => (BeaconModel) (object) _model; set => _model = value; }

        internal BeaconViewModel(SystemViewModel system, BeaconModel model) : base (system, model)
        {
        }

        /// <summary>
        /// base(source) runs before this body, so the model assignment below wins over whatever the
        /// base set.
        /// </summary>
        internal BeaconViewModel(BeaconViewModel source) : base (source)
        {
            System.Diagnostics.Debug.Assert(source != null);

            _Model = new BeaconModel(source._Model);
        }
    }
}
