/*
 * Models the Vega evacuation hub, a Vega coordinator that also keeps a duration test setting in
 * raw parameter byte 06. The creating constructor first runs the coordinator chain, which sets the
 * tones period and compatibility mode, and then sets the test to three hours. Clone uses the copy
 * constructor so the copy remains a hub.
 */
using GalraDor.TaurusConfigurator.Data.DataTypes;
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes.NetworkDevices;

namespace GalraDor.TaurusConfigurator.Data.Models.NetworkDevices
{
    public sealed class VegaEvacuationHubModel : VegaCoordinatorModel, IEvacuationHubProperties
    {
        #region Properties

        //
        // Properties that are meaningful on the data model, ie. bindings to specific, known device functionalities
        //        

        public EvacuationHubDurationTest DurationTestDuration
        {
            // These are plain casts both ways, so any byte reads back as an enum value, named or
            // not, with no range check.
            get => (EvacuationHubDurationTest)RawParameter06;
            set { RawParameter06 = (byte)value; }
        }

        #endregion

        #region Constructors & Destructors

        public VegaEvacuationHubModel(int systemID, int networkDeviceID, FrequencyBand frequencyBand)
            : base(systemID, networkDeviceID, DeviceIdentifier.NetworkDevice_EvacuationHub_Vega, frequencyBand)
        {
            DurationTestDuration = EvacuationHubDurationTest.Duration_3h;
        }

        public VegaEvacuationHubModel(VegaEvacuationHubModel source)
            : base(source)
        {
        }

        internal VegaEvacuationHubModel()
        {
        }

        #endregion

        #region Methods

        public override DeviceModel Clone()
        {
            return new VegaEvacuationHubModel(this);
        }

        #endregion
    }
}
