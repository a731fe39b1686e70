/*
 * Exposes the supervision period and link fault timeout of an expander model for binding, on top
 * of the network device properties it inherits. Setters write through to the model and notify,
 * CopyTo announces both settings on the target, and Clone wraps a cloned model.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using GalraDor.TaurusConfigurator.Data.Models.NetworkDevices;

namespace GalraDor.TaurusConfigurator.Data.ViewModels.NetworkDevices
{
    // Expander Device Properties ViewModel -------------------------
    public class ExpanderPropertiesViewModel : NetworkDevicePropertiesViewModel
    {
        // IMPLEMENTATION

        // Model
        ExpanderBaseModel _model;

        // Device Properties
        public byte SupervisionPeriod
        {
            get { return _model.SupervisionPeriod; }

            set
            {
                // Unchanged values are neither written nor announced.
                if (_model.SupervisionPeriod != value)
                {
                    _model.SupervisionPeriod = value;
                    OnPropertyChanged();
                }
            }
        }

        public byte LinkFaultTimeout
        {
            get { return _model.LinkFaultTimeout; }

            set
            {
                // Same rule as SupervisionPeriod: the model is touched only on a real change.
                if (_model.LinkFaultTimeout != value)
                {
                    _model.LinkFaultTimeout = value;
                    OnPropertyChanged();
                }
            }
        }

        // INTERFACE

        // CONSTRUCTORS
        //
        public ExpanderPropertiesViewModel(ExpanderBaseModel model)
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

            // call base implementation
            base.CopyTo(target);

            // custom properties
            var deviceTarget = target as ExpanderPropertiesViewModel;
            // Any ExpanderPropertiesViewModel target, including subclasses, gets both
            // announcements after the base call.
            if (deviceTarget != null)
            {
                deviceTarget.OnPropertyChanged(nameof(ExpanderPropertiesViewModel.SupervisionPeriod));
                deviceTarget.OnPropertyChanged(nameof(ExpanderPropertiesViewModel.LinkFaultTimeout));
            }
        }

        // Clone
        //
        public override DevicePropertiesViewModel Clone()
        {
            // Always builds an ExpanderPropertiesViewModel; a subclass that must keep its own type
            // on clone overrides this, as ExpanderMark2PropertiesViewModel does.
            var clone_Model = (ExpanderBaseModel)_model.Clone();
            var clone_ViewModel = new ExpanderPropertiesViewModel(clone_Model);
            return clone_ViewModel;
        }
    }
}
