/*
 * Adds input module fault flags to the module status view. They are read from byte index 1 of the
 * inherited extended status array, and bindings are notified each time the base reports new
 * extended status.
 */
using GalraDor.TaurusConfigurator.Data.Models.ChildDevices.InputModules;
using GalraDor.TaurusConfigurator.Data.ViewModels.DataTypes.ChildDevices.InputModules;

namespace GalraDor.TaurusConfigurator.Data.ViewModels.ChildDevices
{
    public class InputModuleStatusViewModel : ModuleStatusViewModel
    {
        #region Bindable Properties

        public InputModuleFaultFlags Faults => (InputModuleFaultFlags)_ExtendedStatus[1];

        #endregion

        public InputModuleStatusViewModel(ChildDeviceModel_InputModule model) 
            : base(model)
        { }

        protected override void RaiseExtendedStatusChanged()
        {
            base.RaiseExtendedStatusChanged();
            OnPropertyChanged(nameof(Faults));
        }
    }
}
