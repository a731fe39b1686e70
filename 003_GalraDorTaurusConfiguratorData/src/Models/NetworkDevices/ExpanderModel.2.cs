/*
 * Models the plain expander with the expander base defaults and its own identifier. The numbered
 * internal constructor records only an expander number, and Clone copies through the copy
 * constructor so the concrete type is kept.
 */
using GalraDor.TaurusConfigurator.Data.DataTypes;
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;

namespace GalraDor.TaurusConfigurator.Data.Models.NetworkDevices
{
    public sealed class ExpanderModel : ExpanderBaseModel
    {
        #region Constructors & Destructors

        public ExpanderModel(int systemID, int networkDeviceID, FrequencyBand frequencyBand)
            : base(systemID, networkDeviceID, DeviceIdentifier.NetworkDevice_Expander, frequencyBand)
        {
        }

        public ExpanderModel(ExpanderModel source)
            : base(source)
        {
        }

        internal ExpanderModel(byte number)
            : base(number)
        {
        }

        #endregion

        #region Methods

        public override DeviceModel Clone()
        {
            return new ExpanderModel(this);
        }

        #endregion
    }
}
