/*
 * Key-switch input module with no settings beyond the shared input-module base. Its public
 * constructor fixes the identifier to InputModule_KeySwitch, the internal expander/device
 * constructor serves the factory helper, and Clone goes through the copy constructor.
 */
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Data.Models;


namespace GalraDor.TaurusConfigurator.Data.Models.ChildDevices.InputModules
{
    public sealed class KeySwitchModel : ChildDeviceModel_InputModule
    {
        public KeySwitchModel(
            int systemID
            , int childDeviceID
            )
            : base(systemID, childDeviceID, DeviceIdentifier.InputModule_KeySwitch)
        {
        }

        public KeySwitchModel(
            KeySwitchModel source
            )
            : base(source)
        {
        }

        internal
            KeySwitchModel(
            byte expanderNumber
            , byte deviceNumber
            )
            : base(expanderNumber, deviceNumber)
        {
        }


        public override DeviceModel Clone()
        {
            return new KeySwitchModel(this);
        }
    }
}
