/*
 * Gives Vega translators the Vega coordinator properties unchanged; its own typed model reference
 * exists so Clone returns a translator view model.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using System.Diagnostics;
using GalraDor.TaurusConfigurator.Data.Models.NetworkDevices;

namespace GalraDor.TaurusConfigurator.Data.ViewModels.NetworkDevices
{
    // Vega Translator Device Properties ViewModel -------------------------
    public class VegaTranslatorPropertiesViewModel : VegaCoordinatorPropertiesViewModel, IPSU4PropertiesViewModel
    {
        // IMPLEMENTATION

        // Model
        private readonly VegaTranslatorModel _model;

        // INTERFACE

        // CONSTRUCTORS
        //
        public VegaTranslatorPropertiesViewModel(VegaTranslatorModel model)
            : base(model)
        {
            System.Diagnostics.Debug.Assert(model != null);
            _model = model;
        }

        // METHODS

        // Clone
        //
        public override DevicePropertiesViewModel Clone()
        {
            // Without this override, cloning would yield the base
            // VegaCoordinatorPropertiesViewModel; the model clone is cast to VegaTranslatorModel
            // and wrapped in this type.
            var clone_Model = (VegaTranslatorModel)_model.Clone();
            var clone_ViewModel = new VegaTranslatorPropertiesViewModel(clone_Model);
            return clone_ViewModel;
        }
    }
}
