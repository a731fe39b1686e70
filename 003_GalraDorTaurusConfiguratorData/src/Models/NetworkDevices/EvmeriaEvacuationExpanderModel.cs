/*
 * Binds ExpanderBaseModel to the NetworkDevice_EvacuationExpander_Evmeria identifier; all settings
 * and defaults come from the base.
 */
using GalraDor.TaurusConfigurator.Data.DataTypes;
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;

namespace GalraDor.TaurusConfigurator.Data.Models.NetworkDevices
{
    /// <summary>
    /// Adds no settings; the constructors differ from the other expander classes only in the
    /// identifier passed down.
    /// </summary>
    public sealed class EvmeriaEvacuationExpanderModel : ExpanderBaseModel
    {
        #region Ctor/dtor
        /// <summary>
        /// Create a new model
        /// </summary>
        /// <param name="systemID">SystemID of owning system</param>
        /// <param name="networkDeviceID">DeviceID of this instance within <paramref name="systemID"/></param>
        /// <param name="frequencyBand">Frequency band for synced default network channels A and B</param>
        public EvmeriaEvacuationExpanderModel(
            int systemID,
            int networkDeviceID,
            FrequencyBand frequencyBand
            ) 
        : base(
            systemID, 
            networkDeviceID, 
            DeviceIdentifier.NetworkDevice_EvacuationExpander_Evmeria, 
            frequencyBand
            )
        {
        }

        /// <summary>
        /// Copy constructor (deep clone)
        /// </summary>
        /// <param name="source">The instance to copy (must not be `null`)</param>
        public EvmeriaEvacuationExpanderModel(EvmeriaEvacuationExpanderModel source) : base(source)
        {
        }

        /// <summary>
        /// Sets only ExpanderNumber, with no identifier or defaults; debug builds assert the number
        /// lies in 2..16.
        /// </summary>
        internal EvmeriaEvacuationExpanderModel(byte number) : base(number)
        {
        }
        #endregion
    }
}
