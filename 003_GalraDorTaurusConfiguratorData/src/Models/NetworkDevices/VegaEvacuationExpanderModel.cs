/*
 * Binds ExpanderBaseModel to the NetworkDevice_EvacuationExpander_Vega identifier; all settings
 * come from the base.
 */
using GalraDor.TaurusConfigurator.Data.DataTypes;
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;

namespace GalraDor.TaurusConfigurator.Data.Models.NetworkDevices
{
    /// <summary>
    /// Adds no settings; the supervision period, link-fault timeout and PSU defaults are set by
    /// ExpanderBaseModel.
    /// </summary>
    public sealed class VegaEvacuationExpanderModel : ExpanderBaseModel
    {
        #region Ctor/dtor
        /// <summary>
        /// Create a new model
        /// </summary>
        /// <param name="systemID">SystemID of owning system</param>
        /// <param name="networkDeviceID">DeviceID of this instance within <paramref name="systemID"/></param>
        /// <param name="frequencyBand">Frequency band for synced default network channels A and B</param>
        public VegaEvacuationExpanderModel(
            int systemID,
            int networkDeviceID,
            FrequencyBand frequencyBand
            ) 
        : base(
            systemID, 
            networkDeviceID, 
            DeviceIdentifier.NetworkDevice_EvacuationExpander_Vega,
            frequencyBand
            )
        {
        }

        /// <summary>
        /// Copy constructor (deep clone)
        /// </summary>
        /// <param name="source">The instance to copy (must not be `null`)</param>
        public VegaEvacuationExpanderModel(VegaEvacuationExpanderModel source) : base(source)
        {
        }

        /// <summary>
        /// Sets only ExpanderNumber; debug builds require it to lie in 2..16.
        /// </summary>
        internal VegaEvacuationExpanderModel(byte number) : base(number)
        {
        }
        #endregion
    }
}
