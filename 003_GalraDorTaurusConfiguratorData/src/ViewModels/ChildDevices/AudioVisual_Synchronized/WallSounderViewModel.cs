/*
 * View model for a wall sounder; the copy constructor builds a new model from the other instance's
 * model.
 */
using GalraDor.TaurusConfigurator.Data.Models.ChildDevices.AudioVisual_Synchronized;

namespace GalraDor.TaurusConfigurator.Data.ViewModels.ChildDevices.AudioVisual_Synchronized
{
    public sealed class WallSounderViewModel : ChildDeviceViewModel
    {
        new WallSounderModel _Model { get => (WallSounderModel) (object) _model; set => _model = value; }

        internal WallSounderViewModel(SystemViewModel system, WallSounderModel model) : base (system, model)
        {
        }

        internal WallSounderViewModel(WallSounderViewModel other) : base (other)
        {
            System.Diagnostics.Debug.Assert(other != null);

            // A new WallSounderModel, so the clone does not hold the original's model object.
            _Model = new WallSounderModel(other._Model);
        }
    }
}
