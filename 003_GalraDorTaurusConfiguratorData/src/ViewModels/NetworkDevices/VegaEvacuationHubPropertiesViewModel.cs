/*
 * Adds the duration-test length of a Vega evacuation hub model to the Vega coordinator properties,
 * so the hub carries compatibility settings, coordinator limits and tones period as well. CopyTo
 * appends its one announcement to the inherited chain, and Clone keeps the hub type.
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
    // Vega Evacuation Hub Device Properties ViewModel -------------------------
    public class VegaEvacuationHubPropertiesViewModel : VegaCoordinatorPropertiesViewModel, IPSU4PropertiesViewModel, IEvacuationHubPropertiesViewModel
    {
        // IMPLEMENTATION

        // Model
        private readonly VegaEvacuationHubModel _model;

        // Device Properties
        public EvacuationHubDurationTest DurationTestDuration
        {
            get { return _model.DurationTestDuration; }

            set
            {
                // Only a changed value reaches the model and raises PropertyChanged; unlike the
                // compatibility settings, this one announces just itself.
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
        public VegaEvacuationHubPropertiesViewModel(VegaEvacuationHubModel model)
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

            // The base chain announces the coordinator and compatibility properties first;
            // DurationTestDuration follows only for a hub target.
            base.CopyTo(target);

            var deviceTarget = target as VegaEvacuationHubPropertiesViewModel;
            if (deviceTarget != null)
            {
                deviceTarget.OnPropertyChanged(nameof(VegaEvacuationHubPropertiesViewModel.DurationTestDuration));
            }
        }

        // Clone
        //
        public override DevicePropertiesViewModel Clone()
        {
            // The clone wraps the model's Clone cast to VegaEvacuationHubModel, keeping this view
            // model type.
            var clone_Model = (VegaEvacuationHubModel)_model.Clone();
            var clone_ViewModel = new VegaEvacuationHubPropertiesViewModel(clone_Model);
            return clone_ViewModel;
        }
    }
}
