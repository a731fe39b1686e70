/*
 * Wraps a wall sounder model for the view layer, adding typed model access and a copying
 * constructor.
 */
using GalraDor.TaurusConfigurator.Data.Models.ChildDevices.AudioVisual_Synchronized;
using System.Diagnostics;

namespace GalraDor.TaurusConfigurator.Data.ViewModels.ChildDevices.AudioVisual_Synchronized
{
    public sealed class WallSounderViewModel : ChildDeviceViewModel
    {
        #region Properties

        /// <summary>
        /// Direct cast of _model; storing any other model type makes this throw
        /// InvalidCastException.
        /// </summary>
        new private WallSounderModel _Model
        {
            get => (WallSounderModel)_model;
            set => _model = value;
        }

        #endregion

        #region Constructors

        internal WallSounderViewModel(SystemViewModel system, WallSounderModel model) : base(system, model)
        {
        }

        internal WallSounderViewModel(WallSounderViewModel other) : base(other)
        {
            Debug.Assert(other != null);

            // Gives the copy a model object of its own, built from the other view model's model.
            _Model = new WallSounderModel(other._Model);
        }

        #endregion
    }
}
