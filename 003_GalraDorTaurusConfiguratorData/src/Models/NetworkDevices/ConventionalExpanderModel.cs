/*
 * A coordinator for the NetworkDevice_ConventionalExpander identifier. It gets child-address
 * ranges and the tones period, plus a default tone in raw parameter 5 and an open main-fault PSU
 * setting.
 */
using GalraDor.TaurusConfigurator.Data.DataTypes;
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes.NetworkDevices;

namespace GalraDor.TaurusConfigurator.Data.Models.NetworkDevices
{
    /// <summary>
    /// Derives from CoordinatorModel, not ExpanderBaseModel, so it has no supervision period or
    /// link-fault timeout. Its identifier must pass the base check that rejects the Expander
    /// subtype.
    /// </summary>
    public sealed class ConventionalExpanderModel : CoordinatorModel
    {
        #region Specialized properties
        public byte DefaultTone
        {
            get => RawParameter05;
            set => RawParameter05 = value;
        }
        #endregion

        #region Ctor/dtor
        /// <summary>
        /// Create a new model
        /// </summary>
        /// <param name="systemID">SystemID of owning system</param>
        /// <param name="networkDeviceID">DeviceID of this instance within <paramref name="systemID"/></param>
        /// <param name="frequencyBand">Frequency band for synced default network channels A and B</param>
        public ConventionalExpanderModel(
            int systemID,
            int networkDeviceID,
            FrequencyBand frequencyBand
            ) 
        : base(
            systemID, 
            networkDeviceID, 
            DeviceIdentifier.NetworkDevice_ConventionalExpander, 
            frequencyBand
            ) 
        {
            // Default tone 1; the base constructor has already set TonesPeriod to 2.
            DefaultTone = 1;            
            PSUConfiguration = PSUSettingsFlags.MainFault_Open;
        }

        /// <summary>
        /// Copy constructor (deep clone)
        /// </summary>
        /// <param name="source">The instance to copy (must not be `null`)</param>
        public ConventionalExpanderModel(ConventionalExpanderModel source) : base(source)
        {
        }

        /// <summary>
        /// Skips both defaults and the base constructor's checks.
        /// </summary>
        internal ConventionalExpanderModel()
        {
        }
        #endregion
    }
}
