/*
 * Default input-module model with no settings beyond the shared input-module base. Its public
 * constructor fixes the identifier to InputModule_Default, the internal constructor is the one the
 * factory helper calls, and Clone builds a new instance through the copy constructor.
 */
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Data.Models;


namespace GalraDor.TaurusConfigurator.Data.Models.ChildDevices.InputModules
{
    public sealed class InputModuleModel : ChildDeviceModel_InputModule
    {
        public InputModuleModel(
            int systemID
            , int childDeviceID
            )
            : base(systemID, childDeviceID, DeviceIdentifier.InputModule_Default)
        {
        }

        public InputModuleModel(
            InputModuleModel source
            )
            : base(source)
        {
        }

        internal
            InputModuleModel(
            byte expanderNumber
            , byte deviceNumber
            )
            : base(expanderNumber, deviceNumber)
        {
        }


        public override DeviceModel Clone()
        {
            return new InputModuleModel(this);
        }
    }
}
