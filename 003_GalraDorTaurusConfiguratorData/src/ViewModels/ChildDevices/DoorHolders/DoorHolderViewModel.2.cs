/*
 * Wraps the door holder model from the output modules namespace for the view layer, with a typed
 * accessor and a copy constructor.
 */
using GalraDor.TaurusConfigurator.Data.Models.ChildDevices.OutputModules;
using System.Diagnostics;

namespace GalraDor.TaurusConfigurator.Data.ViewModels.ChildDevices.DoorHolders
{
    public sealed class DoorHolderViewModel : ChildDeviceViewModel
    {
        #region Properties

        /// <summary>
        /// Casts the shared _model directly, throwing InvalidCastException on any other model type.
        /// </summary>
        new private DoorHolderModel _Model
        {
            get => (DoorHolderModel)_model;
            set => _model = value;
        }

        #endregion

        #region Constructors

        internal DoorHolderViewModel(SystemViewModel system, DoorHolderModel model) : base(system, model)
        {
        }

        internal DoorHolderViewModel(DoorHolderViewModel source) : base(source)
        {
            Debug.Assert(source != null);

            // Gives the copy a separate model object.
            _Model = new DoorHolderModel(source._Model);
        }

        #endregion
    }
}
