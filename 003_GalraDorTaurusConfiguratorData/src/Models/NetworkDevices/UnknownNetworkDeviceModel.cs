/*
 * Holds a network device that has no dedicated model, keeping the identifier and raw state it is
 * given. It adds no properties. Its copy constructor accepts any network device model, so any such
 * model can be copied into this type.
 */
using GalraDor.TaurusConfigurator.Data.DataTypes;
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;

namespace GalraDor.TaurusConfigurator.Data.Models.NetworkDevices
{
    public class UnknownNetworkDeviceModel : NetworkDeviceModel
    {
        #region Constructors & Destructors

        public UnknownNetworkDeviceModel()
        {
        }

        public UnknownNetworkDeviceModel(NetworkDeviceModel source)
            : base(source)
        {
        }

        public UnknownNetworkDeviceModel(int systemID, int networkDeviceID,
            DeviceIdentifier identifier, FrequencyBand frequencyBand)
            : base(systemID, networkDeviceID, identifier, frequencyBand)
        {
        }

        #endregion

        #region Methods

        public override DeviceModel Clone()
        {
            return new UnknownNetworkDeviceModel(this);
        }

        #endregion
    }
}
