using GalraDor.TaurusConfigurator.Data.DataTypes;
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;

namespace GalraDor.TaurusConfigurator.Data.Models.NetworkDevices
{
    /// <summary>
    /// Zenneno. It uses the bridge MCU coordinator defaults and is set apart only by its
    /// device identifier.
    /// </summary>
    public sealed class ZenneNoModel : BridgeMCUCoordinatorModel
    {
        #region Constructors & Destructors

        public ZenneNoModel(int systemID, int networkDeviceID, FrequencyBand frequencyBand)
            : base(systemID, networkDeviceID, DeviceIdentifier.NetworkDevice_ZenneNo, frequencyBand)
        {
        }

        public ZenneNoModel(ZenneNoModel source)
            : base(source)
        {
        }

        internal ZenneNoModel()
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Clones through the copy constructor, so the copy keeps its concrete type.
        /// </summary>
        public override DeviceModel Clone()
        {
            return new ZenneNoModel(this);
        }

        #endregion
    }
}
