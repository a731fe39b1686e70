/*
 * View model for a base sounder beacon device; besides construction from a system and model, it
 * offers a copy constructor that gives the clone a newly built model.
 */
using GalraDor.TaurusConfigurator.Data.Models.ChildDevices.AudioVisual_Synchronized;

namespace GalraDor.TaurusConfigurator.Data.ViewModels.ChildDevices.AudioVisual_Synchronized
{
    public sealed class BaseSounderBeaconViewModel : ChildDeviceViewModel
    {
        new BaseSounderBeaconModel _Model { get => (BaseSounderBeaconModel) (object) _model; set => _model = value; }

        internal BaseSounderBeaconViewModel(SystemViewModel system, BaseSounderBeaconModel model) : base (system, model)
        {
        }

        internal BaseSounderBeaconViewModel(BaseSounderBeaconViewModel source) : base (source)
        {
            // Asserts only in debug builds; release builds skip this null check.
            System.Diagnostics.Debug.Assert(source != null);

            _Model = new BaseSounderBeaconModel(source._Model);
        }
    }
}
