/*
 * Models the Vega evacuation expander on the expander base, differing only by its fixed
 * identifier. The numbered internal constructor passes an expander number to the base, and Clone
 * uses the copy constructor so the copy stays this type.
 */
using GalraDor.TaurusConfigurator.Data.DataTypes;
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;

namespace GalraDor.TaurusConfigurator.Data.Models.NetworkDevices
{
    public sealed class VegaEvacuationExpanderModel : ExpanderBaseModel
    {
        #region Constructors & Destructors

        public VegaEvacuationExpanderModel(int systemID, int networkDeviceID, FrequencyBand frequencyBand)
            : base(systemID, networkDeviceID, DeviceIdentifier.NetworkDevice_EvacuationExpander_Vega, frequencyBand)
        {
        }

        public VegaEvacuationExpanderModel(VegaEvacuationExpanderModel source)
            : base(source)
        {
        }

        internal VegaEvacuationExpanderModel(byte number)
            : base(number)
        {
        }

        #endregion

        #region Methods

        public override DeviceModel Clone()
        {
            return new VegaEvacuationExpanderModel(this);
        }

        #endregion
    }
}
