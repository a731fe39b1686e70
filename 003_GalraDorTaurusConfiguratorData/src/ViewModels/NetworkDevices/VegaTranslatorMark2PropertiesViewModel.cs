/*
 * Extends the Vega coordinator properties of a translator Mark2 model with a backward ID mode,
 * which joins the compatibility group, and a control panel sensitivity switch. It also allows
 * redundancy editing and clones as its own type.
 */
using GalraDor.TaurusConfigurator.Data.Models.DataTypes.NetworkDevices;
using GalraDor.TaurusConfigurator.Data.Models.NetworkDevices;
using CommunityToolkit.Mvvm.ComponentModel;
using System.Diagnostics;

namespace GalraDor.TaurusConfigurator.Data.ViewModels.NetworkDevices
{
    // Vega Translator Device Properties ViewModel -------------------------
    public class VegaTranslatorMark2PropertiesViewModel : VegaCoordinatorPropertiesViewModel, IPSU2PropertiesViewModel
    {
        // IMPLEMENTATION

        // Model
        private readonly VegaTranslatorMark2Model _model;

        // Device Properties
        public bool UseBackwardIDMode
        {
            get { return _model.UseBackwardIDMode; }

            set
            {
                // Announces through the compatibility group, so a change here also refreshes
                // CompatibilityMode and UseLegacyBehavior, and their changes refresh this.
                if (_model.UseBackwardIDMode != value)
                {
                    _model.UseBackwardIDMode = value;
                    RaiseCompatibilityModePropertiesChanged();
                }
            }
        }

        public bool IsControlPanelSensitivityControlEnabled
        {
            get { return _model.IsControlPanelSensitivityControlEnabled; }

            set
            {
                // Announces only itself, since it is not part of the compatibility group.
                if (_model.IsControlPanelSensitivityControlEnabled != value)
                {
                    _model.IsControlPanelSensitivityControlEnabled = value;
                    OnPropertyChanged();
                }
            }
        }

        public override bool CanEditRedundancy
        {
            get
            {
                // Always true for this device type, whatever the model holds.
                return true;
            }
        }

        // INTERFACE

        // CONSTRUCTORS
        //
        public VegaTranslatorMark2PropertiesViewModel(VegaTranslatorMark2Model model)
            : base(model)
        {
            System.Diagnostics.Debug.Assert(model != null);
            _model = model;
        }

        // METHODS

        // Raise CompatibilityMode Properties Changed
        //
        protected override void RaiseCompatibilityModePropertiesChanged()
        {
            // Keeps the base names and adds UseBackwardIDMode, so all three compatibility
            // properties refresh together.
            base.RaiseCompatibilityModePropertiesChanged();
            OnPropertyChanged(nameof(UseBackwardIDMode));
        }

        // Clone
        //
        public override DevicePropertiesViewModel Clone()
        {
            // Casting and wrapping the cloned model keeps the Mark2 translator type on clone.
            var clone_Model = (VegaTranslatorMark2Model)_model.Clone();
            var clone_ViewModel = new VegaTranslatorMark2PropertiesViewModel(clone_Model);
            return clone_ViewModel;
        }
    }
}
