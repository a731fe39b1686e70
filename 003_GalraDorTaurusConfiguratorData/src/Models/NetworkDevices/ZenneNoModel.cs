/*
 * An EvmeriaCoordinatorModel fixed to the NetworkDevice_ZenneNo identifier, so it shares the
 * configuration lock and maintenance-mode flag.
 */
using GalraDor.TaurusConfigurator.Data.DataTypes;
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;

namespace GalraDor.TaurusConfigurator.Data.Models.NetworkDevices
{
    /// <summary>
    /// Its child-address range and child limit come from that identifier through CoordinatorModel.
    /// </summary>
    public sealed class ZenneNoModel : EvmeriaCoordinatorModel
    {
        #region Ctor/dtor
        /// <summary>
        /// Create a new model
        /// </summary>
        /// <param name="systemID">SystemID of owning system</param>
        /// <param name="networkDeviceID">DeviceID of this instance within <paramref name="systemID"/></param>
        /// <param name="frequencyBand">Frequency band for synced default network channels A and B</param>
        public ZenneNoModel(
            int systemID,
            int networkDeviceID,
            FrequencyBand frequencyBand
            )
        : base(
            systemID, 
            networkDeviceID, 
            DeviceIdentifier.NetworkDevice_ZenneNo, 
            frequencyBand
            )
        {
        }

        /// <summary>
        /// Copy constructor (deep clone)
        /// </summary>
        /// <param name="source">The instance to copy (must not be `null`)</param>
        public ZenneNoModel(ZenneNoModel source) : base(source)
        {
        }

        /// <summary>
        /// Runs none of the constructor defaults: no configuration lock and no tones period.
        /// </summary>
        internal ZenneNoModel()
        {
        }
        #endregion
    }
}
