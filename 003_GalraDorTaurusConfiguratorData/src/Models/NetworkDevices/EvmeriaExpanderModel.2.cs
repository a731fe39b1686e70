using GalraDor.TaurusConfigurator.Data.DataTypes;
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;

namespace GalraDor.TaurusConfigurator.Data.Models.NetworkDevices
{
    /// <summary>
    /// Evmeria expander. It uses the expander base defaults and differs only by its device
    /// identifier.
    /// </summary>
    public sealed class EvmeriaExpanderModel : ExpanderBaseModel
    {
        #region Constructors & Destructors

        public EvmeriaExpanderModel(int systemID, int networkDeviceID, FrequencyBand frequencyBand)
            : base(systemID, networkDeviceID, DeviceIdentifier.NetworkDevice_EvmeriaExpander, frequencyBand)
        {
        }

        public EvmeriaExpanderModel(EvmeriaExpanderModel source)
            : base(source)
        {
        }

        internal EvmeriaExpanderModel(byte number)
            : base(number)
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Clones through the copy constructor, so the copy keeps the concrete Evmeria expander
        /// type.
        /// </summary>
        public override DeviceModel Clone()
        {
            return new EvmeriaExpanderModel(this);
        }

        #endregion
    }
}
