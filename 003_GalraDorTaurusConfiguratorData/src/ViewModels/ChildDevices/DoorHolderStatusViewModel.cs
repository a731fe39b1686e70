/*
 * Adds door holder fault flags to the module status view. The flags are read from byte index 1 of
 * the inherited extended status array, and bindings are notified whenever the base signals new
 * extended status.
 */
using GalraDor.TaurusConfigurator.Data.Models.ChildDevices.OutputModules;
using GalraDor.TaurusConfigurator.Data.ViewModels.DataTypes.ChildDevices.OutputModules;

namespace GalraDor.TaurusConfigurator.Data.ViewModels.ChildDevices
{
    public class DoorHolderStatusViewModel : ModuleStatusViewModel
    {
        #region Bindable Properties

        public DoorHolderFaultFlags Faults => (DoorHolderFaultFlags)_ExtendedStatus[1];

        #endregion

        public DoorHolderStatusViewModel(DoorHolderModel model) 
            : base(model)
        { }
        
        protected override void RaiseExtendedStatusChanged()
        {
            base.RaiseExtendedStatusChanged();
            OnPropertyChanged(nameof(Faults));
        }
    }
}
