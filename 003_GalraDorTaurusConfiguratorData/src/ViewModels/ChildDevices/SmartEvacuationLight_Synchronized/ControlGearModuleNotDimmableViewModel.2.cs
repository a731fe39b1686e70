/*
 * Wraps a non-dimmable control gear module model, though the dimming properties of
 * SmartEvacuationLightViewModel are still inherited; it adds typed model access and copying.
 */
using GalraDor.TaurusConfigurator.Data.Models.ChildDevices.SmartEvacuationLight_Synchronized;
using System.Diagnostics;

namespace GalraDor.TaurusConfigurator.Data.ViewModels.ChildDevices.SmartEvacuationLight_Synchronized
{
    public sealed class ControlGearModuleNotDimmableViewModel : SmartEvacuationLightViewModel
    {
        #region Properties

        /// <summary>
        /// A direct cast, so another stored model type throws InvalidCastException.
        /// </summary>
        new private ControlGearModuleNotDimmableModel _Model
        {
            get => (ControlGearModuleNotDimmableModel)_model;
            set => _model = value;
        }

        #endregion

        #region Constructors

        internal ControlGearModuleNotDimmableViewModel(SystemViewModel system, ControlGearModuleNotDimmableModel model) : base(system, model)
        {
        }

        internal ControlGearModuleNotDimmableViewModel(ControlGearModuleNotDimmableViewModel source) : base(source)
        {
            Debug.Assert(source != null);

            // Replaces the model left by the base copy with a new one built from the source's.
            _Model = new ControlGearModuleNotDimmableModel(source._Model);
        }

        #endregion
    }
}
