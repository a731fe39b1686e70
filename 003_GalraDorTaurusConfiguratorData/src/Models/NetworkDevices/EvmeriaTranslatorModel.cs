/*
 * An EvmeriaCoordinatorModel fixed to the NetworkDevice_EvmeriaTranslator identifier.
 */
using GalraDor.TaurusConfigurator.Data.DataTypes;
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;

namespace GalraDor.TaurusConfigurator.Data.Models.NetworkDevices
{
    /// <summary>
    /// MinVirtualAddress, MaxVirtualAddress and MaxChildDevices all derive from that identifier, so
    /// it alone decides this device's child range.
    /// </summary>
    public sealed class EvmeriaTranslatorModel : EvmeriaCoordinatorModel
    {
        #region Ctor/dtor
        /// <summary>
        /// Create a new model
        /// </summary>
        /// <param name="systemID">SystemID of owning system</param>
        /// <param name="networkDeviceID">DeviceID of this instance within <paramref name="systemID"/></param>
        /// <param name="frequencyBand">Frequency band for synced default network channels A and B</param>
        public EvmeriaTranslatorModel(
            int systemID,
            int networkDeviceID,
            FrequencyBand frequencyBand
            ) 
        : base(
            systemID, 
            networkDeviceID, 
            DeviceIdentifier.NetworkDevice_EvmeriaTranslator, 
            frequencyBand
            )
        {
        }

        /// <summary>
        /// Copy constructor (deep clone)
        /// </summary>
        /// <param name="source">The instance to copy (must not be `null`)</param>
        public EvmeriaTranslatorModel(EvmeriaTranslatorModel source) : base(source)
        {
        }

        /// <summary>
        /// Runs none of the constructor defaults: no configuration lock and no tones period.
        /// </summary>
        internal EvmeriaTranslatorModel()
        {
        }
        #endregion
    }
}
