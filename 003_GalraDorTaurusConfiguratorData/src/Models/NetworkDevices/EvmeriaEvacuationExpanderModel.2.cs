/*
 * Builds Evmeria evacuation expanders on the expander base. The creating constructor supplies only
 * the fixed identifier and inherits the base defaults. The numbered internal constructor passes an
 * expander number straight through, and Clone uses the copy constructor to keep the concrete type.
 */
using GalraDor.TaurusConfigurator.Data.DataTypes;
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;

namespace GalraDor.TaurusConfigurator.Data.Models.NetworkDevices
{
    /// <summary>
    /// Evacuation expander of the Evmeria type. It adds nothing beyond the expander base except its
    /// device identifier.
    /// </summary>
    public sealed class EvmeriaEvacuationExpanderModel : ExpanderBaseModel
    {
        #region Constructors & Destructors

        public EvmeriaEvacuationExpanderModel(int systemID, int networkDeviceID, FrequencyBand frequencyBand)
            : base(systemID, networkDeviceID, DeviceIdentifier.NetworkDevice_EvacuationExpander_Evmeria, frequencyBand)
        {
        }

        public EvmeriaEvacuationExpanderModel(EvmeriaEvacuationExpanderModel source)
            : base(source)
        {
        }

        /// <summary>
        /// The number must lie in 2 to 16, which the base checks only in debug builds.
        /// </summary>
        internal EvmeriaEvacuationExpanderModel(byte number)
            : base(number)
        {
        }

        #endregion

        #region Methods

        public override DeviceModel Clone()
        {
            return new EvmeriaEvacuationExpanderModel(this);
        }

        #endregion
    }
}
