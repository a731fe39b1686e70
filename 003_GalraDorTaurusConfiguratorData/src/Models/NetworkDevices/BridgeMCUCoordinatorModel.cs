using GalraDor.TaurusConfigurator.Data.DataTypes;
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;

namespace GalraDor.TaurusConfigurator.Data.Models.NetworkDevices
{
    //
    // This is an abstract class, do not create instances of this class
    //
    public abstract class BridgeMCUCoordinatorModel : CoordinatorModel, IBridgeMCUCoordinatorProperties
    {
        #region Properties

        //
        // Property binding helpers
        //        

        protected byte ConfigurationLock
        {
            // The configuration lock shares parameter byte 04 with MaintenanceModeActive, which is
            // bit 0 of the same byte.
            get => RawParameter04;
            set => RawParameter04 = value;
        }

        //
        // Properties that are meaningful on the data model, ie. bindings to specific, known device functionalities
        //        

        public bool MaintenanceModeActive
        {
            get => System.Convert.ToBoolean(RawParameter04 & 0x01);
            // Changes only bit 0 and leaves the other bits of the byte as they are.
            set { if (value) RawParameter04 |= 0x01; else RawParameter04 &= 0xFE; }
        }

        #endregion

        #region Constructors & Destructors

        public BridgeMCUCoordinatorModel(int systemID, int networkDeviceID,
            DeviceIdentifier deviceIdentifier, FrequencyBand frequencyBand)
            : base(systemID, networkDeviceID, deviceIdentifier, frequencyBand)
        {
            // Sets bit 0, so a new device starts with MaintenanceModeActive reading true.
            ConfigurationLock = 0x01;
        }

        public BridgeMCUCoordinatorModel(BridgeMCUCoordinatorModel source)
            : base(source)
        {
        }

        /// <summary>
        /// Sets no defaults; the raw parameters are expected to be filled in afterwards.
        /// </summary>
        internal BridgeMCUCoordinatorModel()
        {
        }

        #endregion
    }
}
