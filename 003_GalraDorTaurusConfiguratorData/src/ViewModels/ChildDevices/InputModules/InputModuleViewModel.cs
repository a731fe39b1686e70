/*
 * Presents an input module. Its fault flags come from byte 1 of the extended status and its analog
 * standard value from ModuleViewModel. When the extended status changes, the base class raises its
 * notifications first and this class then raises one for Faults.
 */
using System.Diagnostics;

using GalraDor.TaurusConfigurator.Data.Models;
using GalraDor.TaurusConfigurator.Data.Models.ChildDevices.InputModules;
using GalraDor.TaurusConfigurator.Data.ViewModels.DataTypes.ChildDevices.InputModules;

namespace GalraDor.TaurusConfigurator.Data.ViewModels.ChildDevices.InputModules
{
    /// <summary>ViewModel class for all kind of base module input devices</summary>
    public sealed class InputModuleViewModel : ModuleViewModel
    {
        #region Model

        private InputModuleModel _Model
        {
            get { return (InputModuleModel)_model; }
            set { _model = value; }
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Casting a byte to a flags enum never throws, so bits outside the named flags pass
        /// through unchanged.
        /// </summary>
        public InputModuleFaultFlags Faults { get { return (InputModuleFaultFlags)_ExtendedStatus[1]; } }

        protected override void RaiseExtendedStatusChanged()
        {
            base.RaiseExtendedStatusChanged();

            RaisePropertyChanged("Faults");
        }

        #endregion

        #region Constructors/Destructor

        internal InputModuleViewModel(SystemViewModel system, InputModuleModel model) : base(system, model)
        {
        }

        internal InputModuleViewModel(InputModuleViewModel source) : base(source)
        {
            Debug.Assert(source != null);
            // Runs after the base copy constructors, so the copy keeps this new model rather than
            // the source's.
            _Model = new InputModuleModel(source._Model);
        }

        #endregion
    }
}
