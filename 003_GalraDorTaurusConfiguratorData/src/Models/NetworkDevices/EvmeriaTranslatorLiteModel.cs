/*
 * An EvmeriaCoordinatorModel fixed to the NetworkDevice_EvmeriaTranslator_Lite identifier.
 */
using GalraDor.TaurusConfigurator.Data.DataTypes;
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;

namespace GalraDor.TaurusConfigurator.Data.Models.NetworkDevices
{
    /// <summary>
    /// The identifier sets the child-address range and child limit that CoordinatorModel reports,
    /// and it is the only difference from EvmeriaTranslatorModel.
    /// </summary>
    public sealed class EvmeriaTranslatorLiteModel : EvmeriaCoordinatorModel
    {
        #region Ctor/dtor
        /// <summary>
        /// Create a new model
        /// </summary>
        /// <param name="systemID">SystemID of owning system</param>
        /// <param name="networkDeviceID">DeviceID of this instance within <paramref name="systemID"/></param>
        /// <param name="frequencyBand">Frequency band for synced default network channels A and B</param>
        public EvmeriaTranslatorLiteModel(
            int systemID,
            int networkDeviceID,
            FrequencyBand frequencyBand
            ) 
        : base(
            systemID, 
            networkDeviceID, 
            DeviceIdentifier.NetworkDevice_EvmeriaTranslator_Lite, 
            frequencyBand
            )
        {
        }

        /// <summary>
        /// Copy constructor (deep clone)
        /// </summary>
        /// <param name="source">The instance to copy (must not be `null`)</param>
        public EvmeriaTranslatorLiteModel(EvmeriaTranslatorLiteModel source) : base(source)
        {
        }

        /// <summary>
        /// Runs none of the constructor defaults: no configuration lock and no tones period.
        /// </summary>
        internal EvmeriaTranslatorLiteModel()
        {
        }
        #endregion
    }
}
