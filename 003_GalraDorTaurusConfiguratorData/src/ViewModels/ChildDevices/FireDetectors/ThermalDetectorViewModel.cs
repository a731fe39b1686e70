/*
 * Presents a thermal detector model to the view layer, implementing IThermalChannel with a
 * read-only ThermalClass taken from the model.
 */
using GalraDor.TaurusConfigurator.Data.Models.ChildDevices.FireDetectors;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes.ChildDevices.FireDetectors;
using System.Diagnostics;

namespace GalraDor.TaurusConfigurator.Data.ViewModels.ChildDevices.FireDetectors
{
    public sealed class ThermalDetectorViewModel : FireDetectorViewModel,IThermalChannel
    {
        #region Properties

        /// <summary>
        /// Direct cast of _model, so another model type throws InvalidCastException.
        /// </summary>
        new private ThermalDetectorModel _Model
        {
            get => (ThermalDetectorModel)_model;
            set => _model = value;
        }

        #endregion

        #region IThermalChannel Implementation

        /// <summary>
        /// Has no setter and no change notification; the value is read from the model on each
        /// access.
        /// </summary>
        public ThermalClass ThermalClass => _Model.ThermalClass;

        #endregion

        #region Constructors

        internal ThermalDetectorViewModel(SystemViewModel system, ThermalDetectorModel model) : base(system, model)
        {
        }

        internal ThermalDetectorViewModel(ThermalDetectorViewModel other) : base(other)
        {
            Debug.Assert(other != null);

            // Gives the copy a separate model object.
            _Model = new ThermalDetectorModel(other._Model);
        }

        #endregion
    }
}
