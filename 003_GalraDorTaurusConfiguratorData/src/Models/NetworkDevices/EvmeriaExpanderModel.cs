/*
 * Binds ExpanderBaseModel to the NetworkDevice_EvmeriaExpander identifier and adds nothing else.
 */
using GalraDor.TaurusConfigurator.Data.DataTypes;
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;

namespace GalraDor.TaurusConfigurator.Data.Models.NetworkDevices
{
    /// <summary>
    /// Supervision period, link-fault timeout and PSU configuration, with their defaults, all come
    /// from ExpanderBaseModel.
    /// </summary>
    public sealed class EvmeriaExpanderModel : ExpanderBaseModel
    {
        #region Ctor/dtor
        /// <summary>
        /// Create a new model
        /// </summary>
        /// <param name="systemID">SystemID of owning system</param>
        /// <param name="networkDeviceID">DeviceID of this instance within <paramref name="systemID"/></param>
        /// <param name="frequencyBand">Frequency band for synced default network channels A and B</param>
        public EvmeriaExpanderModel(
            int systemID,
            int networkDeviceID,
            FrequencyBand frequencyBand
            ) 
        : base(
            systemID, 
            networkDeviceID, 
            DeviceIdentifier.NetworkDevice_EvmeriaExpander, 
            frequencyBand
            )
        {
        }

        /// <summary>
        /// Copy constructor (deep clone)
        /// </summary>
        /// <param name="source">The instance to copy (must not be `null`)</param>
        public EvmeriaExpanderModel(EvmeriaExpanderModel source) : base(source)
        {
        }

        /// <summary>
        /// Sets only ExpanderNumber; debug builds check that it lies in 2..16.
        /// </summary>
        internal EvmeriaExpanderModel(byte number) : base(number)
        {
        }
        #endregion
    }
}
