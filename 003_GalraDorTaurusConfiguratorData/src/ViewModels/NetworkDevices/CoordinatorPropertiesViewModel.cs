/*
 * Wraps a coordinator model for binding: three read-only limits read straight from the model and
 * an editable TonesPeriod. Every getter reads the model on each call, so the view model holds no
 * copy of the values.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using GalraDor.TaurusConfigurator.Data.Models.NetworkDevices;

namespace GalraDor.TaurusConfigurator.Data.ViewModels.NetworkDevices
{
    // Coordinator Device Properties ViewModel -------------------------
    public class CoordinatorPropertiesViewModel : NetworkDevicePropertiesViewModel
    {
        // IMPLEMENTATION

        // Model
        private readonly CoordinatorModel _model;

        // Device Properties
        public ushort MinVirtualAddress => _model.MinVirtualAddress;

        /// <summary>
        /// Like MinVirtualAddress, has no setter; its bindings learn of changes only through the
        /// notifications CopyTo raises.
        /// </summary>
        public ushort MaxVirtualAddress => _model.MaxVirtualAddress;

        public int MaxChildDevices => _model.MaxChildDevices;

        public byte TonesPeriod
        {
            get { return _model.TonesPeriod; }

            set
            {
                // Only a real change is written to the model and announced.
                if (_model.TonesPeriod != value)
                {
                    _model.TonesPeriod = value;
                    OnPropertyChanged();
                }
            }
        }

        // INTERFACE

        // CONSTRUCTORS
        //
        public CoordinatorPropertiesViewModel(CoordinatorModel model)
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

            base.CopyTo(target);

            // For a coordinator target, all four properties are announced so bindings reread them,
            // including the read-only ones that have no setter to raise their own notifications.
            var deviceTarget = target as CoordinatorPropertiesViewModel;
            if (deviceTarget != null)
            {
                deviceTarget.OnPropertyChanged(nameof(CoordinatorPropertiesViewModel.MinVirtualAddress));
                deviceTarget.OnPropertyChanged(nameof(CoordinatorPropertiesViewModel.MaxVirtualAddress));
                deviceTarget.OnPropertyChanged(nameof(CoordinatorPropertiesViewModel.MaxChildDevices));
                deviceTarget.OnPropertyChanged(nameof(CoordinatorPropertiesViewModel.TonesPeriod));
            }
        }

        // Clone
        //
        public override DevicePropertiesViewModel Clone()
        {
            // The copy is a separate view model around the cloned model, so its change
            // notifications do not reach this instance's bindings.
            var clone_Model = (CoordinatorModel)_model.Clone();
            var clone_ViewModel = new CoordinatorPropertiesViewModel(clone_Model);
            return clone_ViewModel;
        }
    }
}
