/*
 * Binds ExpanderBaseModel to the generic NetworkDevice_Expander identifier.
 */
using GalraDor.TaurusConfigurator.Data.DataTypes;
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;

namespace GalraDor.TaurusConfigurator.Data.Models.NetworkDevices
{
    /// <summary>
    /// Adds nothing; all parameters and their defaults come from ExpanderBaseModel.
    /// </summary>
    public sealed class ExpanderModel : ExpanderBaseModel
    {
        #region Ctor/dtor
        /// <summary>
        /// Create a new model
        /// </summary>
        /// <param name="systemID">SystemID of owning system</param>
        /// <param name="networkDeviceID">DeviceID of this instance within <paramref name="systemID"/></param>
        /// <param name="frequencyBand">Frequency band for synced default network channels A and B</param>
        public ExpanderModel(
            int systemID,
            int networkDeviceID,
            FrequencyBand frequencyBand
            ) 
        : base(
            systemID, 
            networkDeviceID, 
            DeviceIdentifier.NetworkDevice_Expander, 
            frequencyBand
            )
        {
        }

        /// <summary>
        /// Copy constructor (deep clone)
        /// </summary>
        /// <param name="source">The instance to copy (must not be `null`)</param>
        public ExpanderModel(ExpanderModel source) : base(source)
        {
        }

        /// <summary>
        /// Sets only ExpanderNumber; debug builds assert it lies in 2..16.
        /// </summary>
        internal ExpanderModel(byte number) : base(number)
        {
        }
        #endregion
    }
}
