/*
 * Wraps an adaptive sign model, inheriting dimming and status decoding from
 * SmartEvacuationLightViewModel and adding typed model access and copying.
 */
using GalraDor.TaurusConfigurator.Data.Models.ChildDevices.SmartEvacuationLight_Synchronized;
using System.Diagnostics;

namespace GalraDor.TaurusConfigurator.Data.ViewModels.ChildDevices.SmartEvacuationLight_Synchronized
{
    public sealed class AdaptiveSignViewModel : SmartEvacuationLightViewModel
    {
        #region Properties

        /// <summary>
        /// Hides the base accessor with a cast that throws InvalidCastException for any other model
        /// type.
        /// </summary>
        new private AdaptiveSignModel _Model
        {
            get => (AdaptiveSignModel)_model;
            set => _model = value;
        }

        #endregion

        #region Constructors

        internal AdaptiveSignViewModel(SystemViewModel system, AdaptiveSignModel model) : base(system, model)
        {
        }

        internal AdaptiveSignViewModel(AdaptiveSignViewModel source) : base(source)
        {
            Debug.Assert(source != null);

            // Runs after the base copy constructor and swaps in a new model.
            _Model = new AdaptiveSignModel(source._Model);
        }

        #endregion
    }
}
