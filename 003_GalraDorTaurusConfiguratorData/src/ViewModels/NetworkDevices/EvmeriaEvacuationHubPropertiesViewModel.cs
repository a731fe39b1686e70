/*
 * Adds the duration-test length of an Evmeria evacuation hub model to the bridge MCU coordinator
 * properties it inherits, whose MaintenanceModeActive flag is what the coordinator helper's
 * maintenance checks read. CopyTo and Clone extend the inherited chain for the extra property.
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
    // Evmeria Evacuation Hub Device Properties ViewModel -------------------------
    public class EvmeriaEvacuationHubPropertiesViewModel : BridgeMCUCoordinatorPropertiesViewModel, IEvacuationHubPropertiesViewModel
    {
        // IMPLEMENTATION

        // Model
        private readonly EvmeriaEvacuationHubModel _model;

        // Device Properties
        public EvacuationHubDurationTest DurationTestDuration
        {
            get { return _model.DurationTestDuration; }

            set
            {
                // Writes to the model and notifies only when the new value differs.
                if (_model.DurationTestDuration != value)
                {
                    _model.DurationTestDuration = value;
                    OnPropertyChanged();
                }
            }
        }

        // INTERFACE

        // CONSTRUCTORS
        //
        public EvmeriaEvacuationHubPropertiesViewModel(EvmeriaEvacuationHubModel model)
            : base(model)
        {
            System.Diagnostics.Debug.Assert(model != null);

            _model = model;
        }

        // METHODS

        // Copy To
        //
        public override void CopyTo(DevicePropertiesViewModel target)
        {
            System.Diagnostics.Debug.Assert(target != null);

            // After the base call, DurationTestDuration is announced only when the target is an
            // Evmeria hub; other targets get only what the base raises.
            base.CopyTo(target);

            var deviceTarget = target as EvmeriaEvacuationHubPropertiesViewModel;
            if (deviceTarget != null)
            {
                deviceTarget.OnPropertyChanged(nameof(EvmeriaEvacuationHubPropertiesViewModel.DurationTestDuration));
            }
        }

        // Clone
        //
        public override DevicePropertiesViewModel Clone()
        {
            // The cast expects the model's Clone to return an Evmeria hub model; the new view
            // model wraps that clone.
            var clone_Model = (EvmeriaEvacuationHubModel)_model.Clone();
            var clone_ViewModel = new EvmeriaEvacuationHubPropertiesViewModel(clone_Model);
            return clone_ViewModel;
        }
    }
}
