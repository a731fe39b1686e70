/*
 * Exposes the DefaultTone setting of a conventional expander model for binding, on top of the
 * coordinator properties it inherits. CopyTo and Clone extend the base versions so the extra
 * property is announced on copy and kept on clone.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using GalraDor.TaurusConfigurator.Data.Models.NetworkDevices;

namespace GalraDor.TaurusConfigurator.Data.ViewModels.NetworkDevices
{
    // Conventional Expander Device Properties ViewModel -------------------------
    public class ConventionalExpanderPropertiesViewModel : CoordinatorPropertiesViewModel, IPSU4PropertiesViewModel
    {
        // IMPLEMENTATION

        // Model
        private readonly ConventionalExpanderModel _model;

        // Device Properties
        public byte DefaultTone
        {
            get { return _model.DefaultTone; }

            set
            {
                // Writes and notifies only on an actual change, so setting the same tone raises no
                // PropertyChanged.
                if (_model.DefaultTone != value)
                {
                    _model.DefaultTone = value;
                    OnPropertyChanged();
                }
            }
        }

        // INTERFACE

        // CONSTRUCTORS
        //
        public ConventionalExpanderPropertiesViewModel(ConventionalExpanderModel model)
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

            // This override sets no value itself; after the base call it raises PropertyChanged
            // for DefaultTone on the target when the target is of this type.
            var deviceTarget = target as ConventionalExpanderPropertiesViewModel;
            if (deviceTarget != null)
            {
                deviceTarget.OnPropertyChanged(nameof(ConventionalExpanderPropertiesViewModel.DefaultTone));
            }
        }

        // Clone
        //
        public override DevicePropertiesViewModel Clone()
        {
            // The new view model wraps the object returned by the model's Clone, not this
            // instance's model.
            var clone_Model = (ConventionalExpanderModel)_model.Clone();
            var clone_ViewModel = new ConventionalExpanderPropertiesViewModel(clone_Model);
            return clone_ViewModel;
        }
    }
}
