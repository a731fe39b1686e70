/*
 * View model for a not-dimmable control gear module, handled as a smart evacuation light; it can
 * be cloned together with a fresh copy of its model.
 */
using GalraDor.TaurusConfigurator.Data.Models.ChildDevices.SmartEvacuationLight_Synchronized;

namespace GalraDor.TaurusConfigurator.Data.ViewModels.ChildDevices.SmartEvacuationLight_Synchronized
{
    public sealed class ControlGearModuleNotDimmableViewModel : SmartEvacuationLightViewModel
    {
        new ControlGearModuleNotDimmableModel _Model { get => (ControlGearModuleNotDimmableModel) (object) _model; set => _model = value; }

        internal ControlGearModuleNotDimmableViewModel(SystemViewModel system, ControlGearModuleNotDimmableModel model) : base (system, model)
        {
        }

        internal ControlGearModuleNotDimmableViewModel(ControlGearModuleNotDimmableViewModel source) : base (source)
        {
            System.Diagnostics.Debug.Assert(source != null);

            // Replaces the model left by the base copy constructor with a new instance, so the
            // copy and the source never share one model object.
            _Model = new ControlGearModuleNotDimmableModel(source._Model);
        }
    }
}
