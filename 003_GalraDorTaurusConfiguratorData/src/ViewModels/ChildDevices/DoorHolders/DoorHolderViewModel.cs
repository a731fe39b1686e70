/*
 * View model for a door holder device; the copy constructor clones an existing one and gives the
 * clone its own model object.
 */
using GalraDor.TaurusConfigurator.Data.Models.ChildDevices.DoorHolders;

namespace GalraDor.TaurusConfigurator.Data.ViewModels.ChildDevices.DoorHolders
{
    public sealed class DoorHolderViewModel : ChildDeviceViewModel
    {
        new DoorHolderModel _Model { get => (DoorHolderModel) (object) _model; set => _model = value; }

        internal DoorHolderViewModel(SystemViewModel system, DoorHolderModel model) : base (system, model)
        {
        }

        internal DoorHolderViewModel(DoorHolderViewModel source) : base (source)
        {
            System.Diagnostics.Debug.Assert(source != null);

            // Runs after base(source) and overwrites the model the base copy set.
            _Model = new DoorHolderModel(source._Model);
        }
    }
}
