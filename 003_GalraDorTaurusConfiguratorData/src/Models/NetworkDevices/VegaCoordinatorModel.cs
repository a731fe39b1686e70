/*
 * Shared base for Vega coordinators, with the compatibility mode stored in raw parameter byte 02.
 * UseLegacyBehavior turns that byte into a boolean: true writes the Mark 1 legacy mode and false
 * writes Disabled, so clearing it also drops any other mode that was set. The property is virtual
 * so a subclass can bind it to another mode. New instances start with the mode Disabled.
 */
using GalraDor.TaurusConfigurator.Data.DataTypes;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes.NetworkDevices;
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;

namespace GalraDor.TaurusConfigurator.Data.Models.NetworkDevices
{
    //
    // This is an abstract class, do not create instances of this class
    //
    public abstract class VegaCoordinatorModel : CoordinatorModel, IVegaCoordinatorProperties
    {
        #region Properties

        //
        // Property binding helpers
        //        

        public VegaCoordinatorCompatibilityMode CompatibilityMode
        {
            get => (VegaCoordinatorCompatibilityMode)RawParameter02;
            set => RawParameter02 = (byte)value;
        }

        //
        // Properties that are meaningful on the data model, ie. bindings to specific, known device functionalities
        //        

        public virtual bool UseLegacyBehavior
        {
            // This reads false for every mode other than Mark 1 legacy, including other modes that
            // are not Disabled.
            get => (CompatibilityMode == VegaCoordinatorCompatibilityMode.LegacyBehavior_Mark1);
            set { CompatibilityMode = (value ? VegaCoordinatorCompatibilityMode.LegacyBehavior_Mark1 : VegaCoordinatorCompatibilityMode.Disabled); }
        }

        #endregion

        #region Constructors & Destructors

        public VegaCoordinatorModel(int systemID, int networkDeviceID,
            DeviceIdentifier identifier, FrequencyBand frequencyBand)
            : base(systemID, networkDeviceID, identifier, frequencyBand)
        {
            CompatibilityMode = VegaCoordinatorCompatibilityMode.Disabled;
        }

        public VegaCoordinatorModel(VegaCoordinatorModel source)
            : base(source)
        {
        }

        internal VegaCoordinatorModel()
        {
        }

        #endregion
    }
}
