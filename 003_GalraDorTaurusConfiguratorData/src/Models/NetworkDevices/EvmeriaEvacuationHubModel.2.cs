using GalraDor.TaurusConfigurator.Data.DataTypes;
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes.NetworkDevices;

namespace GalraDor.TaurusConfigurator.Data.Models.NetworkDevices
{
    /// <summary>
    /// Evmeria evacuation hub. The duration of its duration test is stored in parameter byte 06.
    /// </summary>
    public sealed class EvmeriaEvacuationHubModel : BridgeMCUCoordinatorModel, IEvacuationHubProperties
    {
        #region Properties

        //
        // Properties that are meaningful on the data model, ie. bindings to specific, known device functionalities
        //        

        public EvacuationHubDurationTest DurationTestDuration
        {
            // The byte is cast without a range check, so a value outside the enum is passed
            // through as it is.
            get => (EvacuationHubDurationTest)RawParameter06;
            set { RawParameter06 = (byte)value; }
        }

        #endregion

        #region Constructors & Destructors

        public EvmeriaEvacuationHubModel(int systemID, int networkDeviceID, FrequencyBand frequencyBand)
            : base(systemID, networkDeviceID, DeviceIdentifier.NetworkDevice_EvacuationHub_Evmeria, frequencyBand)
        {
            // Runs after the base constructors, so the 3h default is applied on top of the
            // coordinator defaults.
            DurationTestDuration = EvacuationHubDurationTest.Duration_3h;
        }

        public EvmeriaEvacuationHubModel(EvmeriaEvacuationHubModel source)
            : base(source)
        {
        }

        internal EvmeriaEvacuationHubModel()
        {
        }

        #endregion

        #region Methods

        public override DeviceModel Clone()
        {
            return new EvmeriaEvacuationHubModel(this);
        }

        #endregion
    }
}
