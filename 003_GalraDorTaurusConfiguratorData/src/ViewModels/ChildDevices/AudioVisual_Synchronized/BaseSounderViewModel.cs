/*
 * View model for a base sounder, built from a system and model or cloned from another instance
 * with a new model object.
 */
using GalraDor.TaurusConfigurator.Data.Models.ChildDevices.AudioVisual_Synchronized;

namespace GalraDor.TaurusConfigurator.Data.ViewModels.ChildDevices.AudioVisual_Synchronized
{
    public sealed class BaseSounderViewModel : ChildDeviceViewModel
    {
        /// <summary>
        /// Casting via object always compiles; a stored model of another type throws
        /// InvalidCastException on read.
        /// </summary>
        new BaseSounderModel _Model { get => (BaseSounderModel) (object) _model; set => _model = value; }

        internal BaseSounderViewModel(SystemViewModel system, BaseSounderModel model) : base (system, model)
        {
        }

        internal BaseSounderViewModel(BaseSounderViewModel source) : base (source)
        {
            System.Diagnostics.Debug.Assert(source != null);

            _Model = new BaseSounderModel(source._Model);
        }
    }
}
