/*
 * Wraps a dimmable control gear module model, taking dimming and status decoding from
 * SmartEvacuationLightViewModel and adding only typed model access and copying.
 */
using GalraDor.TaurusConfigurator.Data.Models.ChildDevices.SmartEvacuationLight_Synchronized;
using System.Diagnostics;

namespace GalraDor.TaurusConfigurator.Data.ViewModels.ChildDevices.SmartEvacuationLight_Synchronized
{
    public sealed class ControlGearModuleDimmableViewModel : SmartEvacuationLightViewModel
    {
        #region Properties

        /// <summary>
        /// A direct cast, unlike the base class's 'as', so a wrong model type throws
        /// InvalidCastException.
        /// </summary>
        new private ControlGearModuleDimmableModel _Model
        {
            get => (ControlGearModuleDimmableModel)_model;
            set => _model = value;
        }

        #endregion

        #region Constructors

        internal ControlGearModuleDimmableViewModel(SystemViewModel system, ControlGearModuleDimmableModel model) : base(system, model)
        {
        }

        internal ControlGearModuleDimmableViewModel(ControlGearModuleDimmableViewModel source) : base(source)
        {
            Debug.Assert(source != null);

            // Gives the copy a model object of its own, built from the source's.
            _Model = new ControlGearModuleDimmableModel(source._Model);
        }

        #endregion
    }
}
