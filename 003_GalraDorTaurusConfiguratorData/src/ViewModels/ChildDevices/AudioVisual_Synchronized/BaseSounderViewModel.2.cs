/*
 * Gives a base sounder model a view model that adds only typed model access and copying.
 */
using GalraDor.TaurusConfigurator.Data.Models.ChildDevices.AudioVisual_Synchronized;
using System.Diagnostics;

namespace GalraDor.TaurusConfigurator.Data.ViewModels.ChildDevices.AudioVisual_Synchronized
{
    public sealed class BaseSounderViewModel : ChildDeviceViewModel
    {
        #region Properties

        /// <summary>
        /// Casts the shared _model directly, so any other stored model type throws
        /// InvalidCastException.
        /// </summary>
        new private BaseSounderModel _Model
        {
            get => (BaseSounderModel)_model;
            set => _model = value;
        }

        #endregion

        #region Constructors

        internal BaseSounderViewModel(SystemViewModel system, BaseSounderModel model) : base(system, model)
        {
        }

        internal BaseSounderViewModel(BaseSounderViewModel source) : base(source)
        {
            Debug.Assert(source != null);

            // After the base copy runs, the copy gets its own model object built from the
            // source's.
            _Model = new BaseSounderModel(source._Model);
        }

        #endregion
    }
}
