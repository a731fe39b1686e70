/*
 * Lets a bound view configure an output module's two channels, an output and a relay. For each
 * channel it edits the enable, supervision and signal type settings, and for the output it also
 * edits the voltage. Every setter compares with the model, writes the new value and raises
 * PropertyChanged only when the value differs, so the values are held only in the model. CopyTo
 * runs the base copy and then raises notifications for all seven properties on an output module
 * target. Clone builds a new view model around a cloned model.
 */
using GalraDor.TaurusConfigurator.Data.Models.ChildDevices.OutputModules;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes.ChildDevices.OutputModules;
using System.Diagnostics;

namespace GalraDor.TaurusConfigurator.Data.ViewModels.ChildDevices
{
    public class OutputModulePropertiesViewModel : ChildDevicePropertiesViewModel
    {
        #region Private Members

        private readonly ChildDeviceModel_OutputModule _model;

        #endregion

        #region Bindable Properties

        public bool IsOutputEnabled
        {
            get { return _model.IsOutputEnabled; }
            set
            {
                // All seven setters follow the same pattern. When the incoming value equals the
                // model's value, nothing is written and nothing is raised, so applying a value
                // again is silent.
                if (_model.IsOutputEnabled != value)
                {
                    _model.IsOutputEnabled = value;
                    OnPropertyChanged(nameof(IsOutputEnabled));
                }
            }
        }

        public bool IsOutputSupervised
        {
            get { return _model.IsOutputSupervised; }
            set
            {
                if (_model.IsOutputSupervised != value)
                {
                    _model.IsOutputSupervised = value;
                    OnPropertyChanged(nameof(IsOutputSupervised));
                }
            }
        }

        public OutputVoltage OutputVoltage
        {
            get { return _model.OutputVoltage; }
            set
            {
                if (_model.OutputVoltage != value)
                {
                    _model.OutputVoltage = value;
                    OnPropertyChanged(nameof(OutputVoltage));
                }
            }
        }

        /// <summary>
        /// OutputSignalType and RelaySignalType both use the OutputType enum, so the same set of
        /// choices applies to both channels.
        /// </summary>
        public OutputType OutputSignalType
        {
            get { return _model.OutputSignalType; }
            set
            {
                if (_model.OutputSignalType != value)
                {
                    _model.OutputSignalType = value;
                    OnPropertyChanged(nameof(OutputSignalType));
                }
            }
        }

        /// <summary>
        /// The relay settings are stored apart from the output settings. Changing one channel
        /// raises no notification for the other.
        /// </summary>
        public bool IsRelayEnabled
        {
            get { return _model.IsRelayEnabled; }
            set
            {
                if (_model.IsRelayEnabled != value)
                {
                    _model.IsRelayEnabled = value;
                    OnPropertyChanged(nameof(IsRelayEnabled));
                }
            }
        }

        public bool IsRelaySupervised
        {
            get { return _model.IsRelaySupervised; }
            set
            {
                if (_model.IsRelaySupervised != value)
                {
                    _model.IsRelaySupervised = value;
                    OnPropertyChanged(nameof(IsRelaySupervised));
                }
            }
        }

        public OutputType RelaySignalType
        {
            get { return _model.RelaySignalType; }
            set
            {
                if (_model.RelaySignalType != value)
                {
                    _model.RelaySignalType = value;
                    OnPropertyChanged(nameof(RelaySignalType));
                }
            }
        }

        #endregion

        public OutputModulePropertiesViewModel(ChildDeviceModel_OutputModule model) 
            : base(model)
        {
            // Debug.Assert runs only in debug builds, so a release build does not check for a null
            // model here.
            Debug.Assert(model != null);

            _model = model;
        }

        #region Base Class Implementation

        public override void CopyTo(DevicePropertiesViewModel target)
        {
            Debug.Assert(target != null);

            // Base property copy
            base.CopyTo(target);

            // Derived property copy
            var targetDerived = target as OutputModulePropertiesViewModel;
            // The as cast gives null for other view model types, so those get only the base copy
            // and no derived notifications.
            if (targetDerived != null)
            {
                targetDerived.OnPropertyChanged(nameof(IsOutputEnabled));
                targetDerived.OnPropertyChanged(nameof(IsOutputSupervised));
                targetDerived.OnPropertyChanged(nameof(OutputVoltage));
                targetDerived.OnPropertyChanged(nameof(OutputSignalType));
                targetDerived.OnPropertyChanged(nameof(IsRelayEnabled));
                targetDerived.OnPropertyChanged(nameof(IsRelaySupervised));
                targetDerived.OnPropertyChanged(nameof(RelaySignalType));
            }
        }

        public override DevicePropertiesViewModel Clone()
        {
            // The cast requires the model's Clone to return a ChildDeviceModel_OutputModule. Any
            // other type throws InvalidCastException.
            ChildDeviceModel_OutputModule clonedModel = (ChildDeviceModel_OutputModule)_model.Clone();
            OutputModulePropertiesViewModel clonedPropertiesViewModel = new OutputModulePropertiesViewModel(clonedModel);
            return clonedPropertiesViewModel;
        }

        #endregion
    }
}
