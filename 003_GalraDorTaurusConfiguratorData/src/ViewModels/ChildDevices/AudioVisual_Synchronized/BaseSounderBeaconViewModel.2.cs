/*
 * Gives a base sounder beacon model a view model whose copies own a separate model object.
 */
using GalraDor.TaurusConfigurator.Data.Models.ChildDevices.AudioVisual_Synchronized;
using System.Diagnostics;

namespace GalraDor.TaurusConfigurator.Data.ViewModels.ChildDevices.AudioVisual_Synchronized
{
    public sealed class BaseSounderBeaconViewModel : ChildDeviceViewModel
    {
        #region Properties

        /// <summary>
        /// A direct cast of the shared _model field, so a stored model of another type throws
        /// InvalidCastException.
        /// </summary>
        new private BaseSounderBeaconModel _Model
        {
            get => (BaseSounderBeaconModel)_model;
            set => _model = value;
        }

        #endregion

        #region Constructors

        internal BaseSounderBeaconViewModel(SystemViewModel system, BaseSounderBeaconModel model) : base(system, model)
        {
        }

        internal BaseSounderBeaconViewModel(BaseSounderBeaconViewModel source) : base(source)
        {
            Debug.Assert(source != null);

            // Runs after the base copy constructor, replacing _model with a new model built from
            // the source's.
            _Model = new BaseSounderBeaconModel(source._Model);
        }

        #endregion
    }
}
