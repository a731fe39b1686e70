/*
 * Extends the coordinator model with two views of RawParameter04: the whole byte as a protected
 * configuration lock, and bit 0 as the public maintenance-mode flag.
 */
using GalraDor.TaurusConfigurator.Data.DataTypes;
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;

namespace GalraDor.TaurusConfigurator.Data.Models.NetworkDevices
{
    public abstract class EvmeriaCoordinatorModel : CoordinatorModel, IEvmeriaCoordinatorModel
    {
        protected byte ConfigurationLock
        {
            get => RawParameter04;
            set => RawParameter04 = value;
        }

        // [0] - 0/1 - Maintenance mode OFF/ON
        public bool MaintenanceModeActive
        {
            get => System.Convert.ToBoolean(RawParameter04 & 0x01);
            // True ORs in 0x01 and false ANDs with 0xFE, so only bit 0 changes.
            set
            {
                if (value)
                    RawParameter04 |= 0x01;
                else
                    RawParameter04 &= 0xFE;
            }
        }

        public EvmeriaCoordinatorModel(int systemID, int networkDeviceID, DeviceIdentifier deviceIdentifier, FrequencyBand frequencyBand) : base(systemID, networkDeviceID, deviceIdentifier, frequencyBand)
        {
            // Because the lock shares RawParameter04, storing 0x01 also makes
            // MaintenanceModeActive read true on a new instance.
            ConfigurationLock = 0x01;
        }

        public EvmeriaCoordinatorModel(EvmeriaCoordinatorModel source) : base(source)
        {
        }

        #region Default constructor
        internal EvmeriaCoordinatorModel()
        {
        }
        #endregion
    }
}
