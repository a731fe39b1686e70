using GalraDor.TaurusConfigurator.Data.DataTypes;
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Data.Definitions;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes;
using GalaSoft.MvvmLight;
using JetBrains.Annotations;

namespace GalraDor.TaurusConfigurator.Data.Models
{
    /// <summary>
    /// Represents a basic coordinator model, which is a type of <see cref="NetworkDevices.CoordinatorModel"/>.
    /// </summary>
    public sealed class BasicCoordinatorModel : NetworkDevices.CoordinatorModel
    {
        /// <summary>
        /// Creates a new instance of <see cref="BasicCoordinatorModel"/>.
        /// </summary>
        /// <param name="systemID">The system ID.</param>
        /// <param name="networkDeviceID">The network device ID.</param>
        /// <param name="frequencyBand">The frequency band.</param>
        public BasicCoordinatorModel(int systemID, int networkDeviceID, FrequencyBand frequencyBand) :
            base(systemID, networkDeviceID, DeviceIdentifier.NetworkDevice_BasicCoordinator, frequencyBand)
        {
        }

        /// <summary>
        /// Creates a new instance of a <see cref="BasicCoordinatorModel"/> that is a copy of the specified instance.
        /// </summary>
        /// <param name="source">The model to copy.</param>
        public BasicCoordinatorModel(BasicCoordinatorModel source)
            : base(source)
        {
        }

        // Helpers for serialization/deserialization.
        internal BasicCoordinatorModel()
        {
        }

        // ITrackableModel implementation

        /// <summary>
        /// Creates a copy of the current model.
        /// </summary>
        /// <returns>A copy of the current model.</returns>
        public override DeviceModel Clone() => new BasicCoordinatorModel(this);

    }
}
