/*
 * Models the plain Vega translator with the Vega coordinator defaults and its own identifier. Its
 * legacy mapping stays the Mark 1 one from the base, and Clone uses the copy constructor to keep
 * the concrete type.
 */
using GalraDor.TaurusConfigurator.Data.DataTypes;
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;

namespace GalraDor.TaurusConfigurator.Data.Models.NetworkDevices
{
    public sealed class VegaTranslatorModel : VegaCoordinatorModel
    {
        #region Constructors & Destructors

        public VegaTranslatorModel(int systemID, int networkDeviceID, FrequencyBand frequencyBand)
            : base(systemID, networkDeviceID, DeviceIdentifier.NetworkDevice_VegaTranslator, frequencyBand)
        {
        }

        public VegaTranslatorModel(VegaTranslatorModel source)
            : base(source)
        {
        }

        internal VegaTranslatorModel()
        {
        }

        #endregion

        #region Methods

        public override DeviceModel Clone()
        {
            return new VegaTranslatorModel(this);
        }

        #endregion
    }
}
