/*
 * Adds output module fault flags, taken from byte index 1 of the inherited extended status array,
 * to the module status view. It raises their notification after the base handles each extended
 * status update.
 */
using GalraDor.TaurusConfigurator.Data.Models.ChildDevices.OutputModules;
using GalraDor.TaurusConfigurator.Data.ViewModels.DataTypes.ChildDevices.OutputModules;

namespace GalraDor.TaurusConfigurator.Data.ViewModels.ChildDevices
{
    public class OutputModuleStatusViewModel : ModuleStatusViewModel
    {
        #region Bindable Properties

        public OutputModuleFaultFlags Faults => (OutputModuleFaultFlags)_ExtendedStatus[1];

        #endregion

        public OutputModuleStatusViewModel(ChildDeviceModel_OutputModule model) 
            : base(model)
        { }

        protected override void RaiseExtendedStatusChanged()
        {
            base.RaiseExtendedStatusChanged();
            OnPropertyChanged(nameof(Faults));
        }
    }
}
