/*
 * Defines the Evmeria translator on the bridge MCU coordinator base, whose creating constructor
 * sets byte 04 to 0x01, so new instances also report maintenance mode as active. Constructors
 * forward to the base, and Clone goes through the copy constructor so the copy is not reduced to a
 * base model.
 */
using GalraDor.TaurusConfigurator.Data.DataTypes;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes.NetworkDevices;
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;

namespace GalraDor.TaurusConfigurator.Data.Models.NetworkDevices
{
    /// <summary>
    /// Evmeria translator. It uses the bridge MCU coordinator defaults and differs only by its
    /// device identifier.
    /// </summary>
    public sealed class EvmeriaTranslatorModel : BridgeMCUCoordinatorModel
    {
        #region Constructors & Destructors

        public EvmeriaTranslatorModel(int systemID, int networkDeviceID, FrequencyBand frequencyBand)
            : base(systemID, networkDeviceID, DeviceIdentifier.NetworkDevice_EvmeriaTranslator, frequencyBand)
        {
        }

        public EvmeriaTranslatorModel(EvmeriaTranslatorModel source)
            : base(source)
        {
        }

        internal EvmeriaTranslatorModel()
        {
        }

        #endregion

        #region Methods

        public override DeviceModel Clone()
        {
            return new EvmeriaTranslatorModel(this);
        }

        #endregion
    }
}
