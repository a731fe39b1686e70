/*
 * Defines the Lite Evmeria translator on the bridge MCU coordinator base. Fresh instances start
 * with byte 04 at 0x01, which the base also reads back as maintenance mode being active.
 * Constructors only forward to the base with the fixed identifier, and Clone uses the copy
 * constructor so a copy stays this concrete type.
 */
using GalraDor.TaurusConfigurator.Data.DataTypes;
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;

namespace GalraDor.TaurusConfigurator.Data.Models.NetworkDevices
{
    /// <summary>
    /// Evmeria Translator Lite. It shares the bridge MCU coordinator settings, lock byte 04 and
    /// tones period.
    /// </summary>
    public sealed class EvmeriaTranslatorLiteModel : BridgeMCUCoordinatorModel
    {
        #region Constructors & Destructors

        public EvmeriaTranslatorLiteModel(int systemID, int networkDeviceID, FrequencyBand frequencyBand)
            : base(systemID, networkDeviceID, DeviceIdentifier.NetworkDevice_EvmeriaTranslator_Lite, frequencyBand)
        {
        }

        public EvmeriaTranslatorLiteModel(EvmeriaTranslatorLiteModel source)
            : base(source)
        {
        }

        internal EvmeriaTranslatorLiteModel()
        {
        }

        #endregion

        #region Methods

        public override DeviceModel Clone()
        {
            return new EvmeriaTranslatorLiteModel(this);
        }

        #endregion
    }
}
