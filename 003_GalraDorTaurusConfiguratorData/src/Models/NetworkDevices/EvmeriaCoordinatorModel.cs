/*
 * Adds to CoordinatorModel a configuration-lock byte and a maintenance-mode flag, both kept in raw
 * parameter 4.
 */
using System;
using GalraDor.TaurusConfigurator.Data.DataTypes;
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;

namespace GalraDor.TaurusConfigurator.Data.Models.NetworkDevices
{
    public abstract class EvmeriaCoordinatorModel : CoordinatorModel, IEvmeriaCoordinatorModel
    {
        #region Not-exposed raw parameters
        /// <summary>
        /// Shares RawParameter04 with MaintenanceModeActive, so writing the lock also sets or
        /// clears that flag's bit 0.
        /// </summary>
        protected byte ConfigurationLock 
        {
            get => RawParameter04;
            set => RawParameter04 = value;
        }
        #endregion

        #region Properties
        public bool MaintenanceModeActive
        {
            // Only bit 0 is read; the setter changes bit 0 and keeps the other seven bits.
            get => Convert.ToBoolean(RawParameter04 & 0x01);
            set 
            {
                if (value)
                    RawParameter04 |= 0x01;
                else
                    RawParameter04 &= 0xFE;
            }
        }
        #endregion

        #region Ctor/dtor
        public EvmeriaCoordinatorModel(
            int systemID,
            int networkDeviceID,
            DeviceIdentifier deviceIdentifier,
            FrequencyBand frequencyBand
            )
        : base(
            systemID, 
            networkDeviceID, 
            deviceIdentifier, 
            frequencyBand
            ) 
        {
            // Storing 1 sets bit 0, so MaintenanceModeActive reads true on a newly created model.
            ConfigurationLock = 1;
        }

        /// <summary>
        /// Copy constructor (deep clone)
        /// </summary>
        /// <param name="source">The instance to copy (must not be `null`)</param>
        public EvmeriaCoordinatorModel(EvmeriaCoordinatorModel source) : base(source)
        {
        }

        /// <summary>
        /// Runs no defaults: neither this lock value nor the base's TonesPeriod.
        /// </summary>
        internal EvmeriaCoordinatorModel()
        {
        }
        #endregion
    }
}
