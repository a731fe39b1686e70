/*
 * Models a conventional expander as a coordinator whose default tone lives in raw parameter byte
 * 05. The creating constructor fixes the device identifier and sets the defaults. The copy
 * constructor leaves all state to the base, and Clone goes through it so the copy keeps this
 * concrete type.
 */
using GalraDor.TaurusConfigurator.Data.DataTypes;
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes.NetworkDevices;

namespace GalraDor.TaurusConfigurator.Data.Models.NetworkDevices
{
    public sealed class ConventionalExpanderModel : CoordinatorModel, IConventionalExpanderProperties
    {
        #region Properties
                
        //
        // Property binding helpers
        //        

        public byte DefaultTone
        {
            get => RawParameter05;
            set => RawParameter05 = value;
        }

        #endregion

        #region Constructors & Destructors

        public ConventionalExpanderModel(int systemID, int networkDeviceID, FrequencyBand frequencyBand)
            : base(systemID, networkDeviceID, DeviceIdentifier.NetworkDevice_ConventionalExpander, frequencyBand)
        {
            // These defaults apply only on fresh creation; copies and parameterless instances keep
            // whatever the base holds.
            DefaultTone = 0x01;
            PSUConfiguration = PSUSettingsFlags.MainFault_Open;
        }

        public ConventionalExpanderModel(ConventionalExpanderModel source)
            : base(source)
        {
        }

        internal ConventionalExpanderModel()
        {
        }

        #endregion

        #region Methods
               
        public override DeviceModel Clone()
        {
            return new ConventionalExpanderModel(this);
        }
        #endregion
    }
}
