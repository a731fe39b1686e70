/*
 * Base for output module view models. It maps the output and relay settings of a
 * ChildDeviceModel_OutputModule onto properties that write to the model and call
 * RaisePropertyChanged only when the value differs. Fault flags are read from byte 1 of the
 * extended status, and the analog standard value comes from ModuleViewModel. Copying goes through
 * ChildDeviceModelHelper.CreateCopy, so it works for any output model subtype; derived copy
 * constructors run afterwards and may replace that copy.
 */
using System.Diagnostics;

using GalraDor.TaurusConfigurator.Data.Models;
using GalraDor.TaurusConfigurator.Data.Models.ChildDevices.OutputModules;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes.ChildDevices.OutputModules;
using GalraDor.TaurusConfigurator.Data.ViewModels.DataTypes.ChildDevices.OutputModules;

namespace GalraDor.TaurusConfigurator.Data.ViewModels.ChildDevices.OutputModules
{
    public abstract class OutputModuleViewModel : ModuleViewModel
    {
        #region Model

        private ChildDeviceModel_OutputModule _Model
        {
            // Every model handed to these constructors is a ChildDeviceModel_OutputModule, so the
            // cast holds for derived types too. It throws InvalidCastException if the field is
            // ever set to another model type.
            get { return (ChildDeviceModel_OutputModule)_model; }
            set { _model = value; }
        }

        #endregion

        #region Public properties

        public bool IsOutputEnabled
        {
            get { return _Model.IsOutputEnabled; }
            set
            {
                // Every setter here uses the same check: assigning the value already held leaves
                // the model untouched and raises nothing.
                if (_Model.IsOutputEnabled != value)
                {
                    _Model.IsOutputEnabled = value;
                    RaisePropertyChanged("IsOutputEnabled");
                }
            }
        }

        public bool IsOutputSupervised
        {
            get { return _Model.IsOutputSupervised; }
            set
            {
                if (_Model.IsOutputSupervised != value)
                {
                    _Model.IsOutputSupervised = value;
                    RaisePropertyChanged("IsOutputSupervised");
                }
            }
        }

        public OutputVoltage OutputVoltage
        {
            get { return _Model.OutputVoltage; }
            set
            {
                if (_Model.OutputVoltage != value)
                {
                    _Model.OutputVoltage = value;
                    RaisePropertyChanged("OutputVoltage");
                }
            }
        }
        
        /// <summary>
        /// Output and relay each have their own enable, supervision and signal type settings; only
        /// the output side has a voltage.
        /// </summary>
        public OutputType OutputSignalType
        {
            get { return _Model.OutputSignalType; }
            set
            {
                if (_Model.OutputSignalType != value)
                {
                    _Model.OutputSignalType = value;
                    RaisePropertyChanged("OutputSignalType");
                }
            }
        }

        public bool IsRelayEnabled
        {
            get { return _Model.IsRelayEnabled; }
            set
            {
                if (_Model.IsRelayEnabled != value)
                {
                    _Model.IsRelayEnabled = value;
                    RaisePropertyChanged("IsRelayEnabled");
                }
            }
        }

        public bool IsRelaySupervised
        {
            get { return _Model.IsRelaySupervised; }
            set
            {
                if (_Model.IsRelaySupervised != value)
                {
                    _Model.IsRelaySupervised = value;
                    RaisePropertyChanged("IsRelaySupervised");
                }
            }
        }

        public OutputType RelaySignalType
        {
            get { return _Model.RelaySignalType; }
            set
            {
                if (_Model.RelaySignalType != value)
                {
                    _Model.RelaySignalType = value;
                    RaisePropertyChanged("RelaySignalType");
                }
            }
        }

        /// <summary>
        /// Casting the byte to the flags enum never throws, so unnamed bits pass through unchanged.
        /// </summary>
        public OutputModuleFaultFlags Faults { get { return (OutputModuleFaultFlags)_ExtendedStatus[1]; } }

        protected override void RaiseExtendedStatusChanged()
        {
            // Calls the base first, so its notifications go out before Faults.
            base.RaiseExtendedStatusChanged();

            RaisePropertyChanged("Faults");
        }

        #endregion

        #region Constructors/Destructor
        
        internal OutputModuleViewModel(
            SystemViewModel system,
            ChildDeviceModel_OutputModule model) 
            : base(system, model) 
        {
        }
        
        internal OutputModuleViewModel(OutputModuleViewModel source) : base(source)
        {
            Debug.Assert(source != null);

            // The helper's result is cast to the output module model type, which throws if it
            // returns another type. The base constructor has already run by this point.
            _Model = (ChildDeviceModel_OutputModule)ChildDeviceModelHelper.CreateCopy(source._Model);
        }

        #endregion
    }
}
