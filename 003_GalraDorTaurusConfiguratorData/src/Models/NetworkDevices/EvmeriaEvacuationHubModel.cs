/*
 * An EvmeriaCoordinatorModel with the NetworkDevice_EvacuationHub_Evmeria identifier that also
 * exposes a duration-test setting stored in raw parameter 6.
 */
using GalraDor.TaurusConfigurator.Data.DataTypes;
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes.NetworkDevices;

namespace GalraDor.TaurusConfigurator.Data.Models.NetworkDevices
{
    public sealed class EvmeriaEvacuationHubModel : EvmeriaCoordinatorModel, IEvacuationHubModel
    {
        #region Properties
        public EvacuationHubDurationTest DurationTestDuration
        {
            // The byte is cast straight to EvacuationHubDurationTest and back, so the enum's
            // numeric values are what the table holds.
            get => (EvacuationHubDurationTest)RawParameter06;
            set => RawParameter06 = (byte)value;
        }
        #endregion

        #region Ctor/dtor
        /// <summary>
        /// Create a new model
        /// </summary>
        /// <param name="systemID">SystemID of owning system</param>
        /// <param name="networkDeviceID">DeviceID of this instance within <paramref name="systemID"/></param>
        /// <param name="frequencyBand">Frequency band for synced default network channels A and B</param>
        public EvmeriaEvacuationHubModel(
            int systemID,
            int networkDeviceID,
            FrequencyBand frequencyBand
            ) 
        : base(
            systemID, 
            networkDeviceID, 
            DeviceIdentifier.NetworkDevice_EvacuationHub_Evmeria,
            frequencyBand
            )
        {
            // Runs after the coordinator and EvmeriaCoordinatorModel constructors, so a new hub
            // gets the tones period, the lock and this 3-hour test.
            DurationTestDuration = EvacuationHubDurationTest.Duration_3h;
        }

        /// <summary>
        /// Copy constructor (deep clone)
        /// </summary>
        /// <param name="source">The instance to copy (must not be `null`)</param>
        public EvmeriaEvacuationHubModel(EvmeriaEvacuationHubModel source) : base(source)
        {
        }

        /// <summary>
        /// Leaves the duration test and every base default unset.
        /// </summary>
        internal EvmeriaEvacuationHubModel()
        {
        }
        #endregion
    }
}
