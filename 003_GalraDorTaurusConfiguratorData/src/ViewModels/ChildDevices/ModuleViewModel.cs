/*
 * Base for module view models. It exposes byte 2 of the analog values as AnalogStandardValue and
 * raises that name whenever the analog values change, after the base class has raised its own
 * notifications.
 */
using GalraDor.TaurusConfigurator.Data.Models;

namespace GalraDor.TaurusConfigurator.Data.ViewModels.ChildDevices
{
    /// <summary>Viewmodel base class for all base modules</summary>
    public abstract class ModuleViewModel : ChildDeviceViewModel
    {
        public byte AnalogStandardValue { get { return _AnalogValues[2]; } }

        protected override void RaiseAnalogValuesChanged()
        {
            base.RaiseAnalogValuesChanged();

            RaisePropertyChanged("AnalogStandardValue");
        }

        #region Constructors/Destructor

        internal ModuleViewModel(SystemViewModel system, ChildDeviceModel model) : base(system, model)
        {
        }

        internal ModuleViewModel(ModuleViewModel source) : base(source)
        {
        }

        #endregion
    }
}
