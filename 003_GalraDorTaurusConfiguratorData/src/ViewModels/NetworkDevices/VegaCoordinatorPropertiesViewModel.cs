/*
 * Adds the compatibility mode and legacy behaviour settings of a Vega coordinator model to the
 * coordinator properties. Both setters announce the whole compatibility group through one virtual
 * method, which subclasses extend with their own linked properties. CopyTo and Clone follow the
 * same chain as the other device property view models.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes.NetworkDevices;
using GalraDor.TaurusConfigurator.Data.Models.NetworkDevices;

namespace GalraDor.TaurusConfigurator.Data.ViewModels.NetworkDevices
{
    // Vega Coordinator Device Properties ViewModel -------------------------
    public class VegaCoordinatorPropertiesViewModel : CoordinatorPropertiesViewModel
    {
        // IMPLEMENTATION

        // Model
        private readonly VegaCoordinatorModel _model;

        // Device Properties
        public VegaCoordinatorCompatibilityMode CompatibilityMode
        {
            get { return _model.CompatibilityMode; }

            set
            {
                // A change to either compatibility setting announces both, so bindings to the
                // other one reread it too.
                if (_model.CompatibilityMode != value)
                {
                    _model.CompatibilityMode = value;
                    RaiseCompatibilityModePropertiesChanged();
                }
            }
        }

        public bool UseLegacyBehavior
        {
            get { return _model.UseLegacyBehavior; }

            set
            {
                if (_model.UseLegacyBehavior != value)
                {
                    _model.UseLegacyBehavior = value;
                    RaiseCompatibilityModePropertiesChanged();
                }
            }
        }

        // INTERFACE

        // CONSTRUCTORS
        //
        public VegaCoordinatorPropertiesViewModel(VegaCoordinatorModel model)
            : base(model)
        {
            System.Diagnostics.Debug.Assert(model != null);
            _model = model;
        }

        // METHODS

        // Raise CompatibilityMode Properties Changed
        //
        protected virtual void RaiseCompatibilityModePropertiesChanged()
        {
            // Raises both names regardless of which one changed; overrides call this first and
            // then add names, as the translator Mark2 view model does for UseBackwardIDMode.
            OnPropertyChanged(nameof(CompatibilityMode));
            OnPropertyChanged(nameof(UseLegacyBehavior));
        }

        // Copy To
        //
        public override void CopyTo(DevicePropertiesViewModel target)
        {
            System.Diagnostics.Debug.Assert(target != null);

            base.CopyTo(target);

            var deviceTarget = target as VegaCoordinatorPropertiesViewModel;
            // Targets of this type, including subclasses, get both compatibility names after the
            // base coordinator announcements.
            if (deviceTarget != null)
            {
                deviceTarget.OnPropertyChanged(nameof(VegaCoordinatorPropertiesViewModel.CompatibilityMode));
                deviceTarget.OnPropertyChanged(nameof(VegaCoordinatorPropertiesViewModel.UseLegacyBehavior));
            }
        }

        // Clone
        //
        public override DevicePropertiesViewModel Clone()
        {
            // The clone is a VegaCoordinatorPropertiesViewModel; subclasses override this to keep
            // their own type.
            var clone_Model = (VegaCoordinatorModel)_model.Clone();
            var clone_ViewModel = new VegaCoordinatorPropertiesViewModel(clone_Model);
            return clone_ViewModel;
        }
    }
}
