/*
 * Model for the 24 V output module, with all channel and period behaviour inherited from
 * ChildDeviceModel_OutputModule. The public constructor fixes the identifier to
 * OutputModule_Out24V, the internal expander/device constructor is what the factory helper calls,
 * and Clone returns an instance built by the copy constructor.
 */
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Data.Models;


namespace GalraDor.TaurusConfigurator.Data.Models.ChildDevices.OutputModules
{
    public sealed class OutputModule24VModel : ChildDeviceModel_OutputModule
    {
        public OutputModule24VModel(
            int systemID
            , int childDeviceID
            )
            : base(systemID, childDeviceID, DeviceIdentifier.OutputModule_Out24V)
        {
        }

        public OutputModule24VModel(
            OutputModule24VModel source
            )
            : base(source)
        {
        }

        internal
            OutputModule24VModel(
            byte expanderNumber
            , byte deviceNumber
            )
            : base(expanderNumber, deviceNumber)
        {
        }


        public override DeviceModel Clone()
        {
            return new OutputModule24VModel(this);
        }
    }
}
