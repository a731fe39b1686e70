/*
 * Models the Mark 2 expander, which starts from the expander base defaults and then overrides
 * single PSU signal modes. Constructors forward to the base, and Clone goes through the copy
 * constructor so the copy stays a Mark 2 model.
 */
using GalraDor.TaurusConfigurator.Data.DataTypes;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes.NetworkDevices;
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;

namespace GalraDor.TaurusConfigurator.Data.Models.NetworkDevices
{
    public sealed class ExpanderMark2Model : ExpanderBaseModel
    {
        #region Constructors & Destructors

        public ExpanderMark2Model(int systemID, int networkDeviceID, FrequencyBand frequencyBand)
            : base(systemID, networkDeviceID, DeviceIdentifier.NetworkDevice_ExpanderMark2, frequencyBand)
        {
            // These run after the base has set the PSU configuration, so these per-signal values
            // are the final defaults.
            PSUMainsFault = PSUSignalMode.Open;
            PSUBatteryFault = PSUSignalMode.Open;
            PSUBatteryHighImpedance = PSUSignalMode.Disabled;
            PSUBatteryChargerFault = PSUSignalMode.Disabled;
        }

        public ExpanderMark2Model(ExpanderMark2Model source)
            : base(source)
        {
        }

        internal ExpanderMark2Model(byte number)
            : base(number)
        {
        }

        #endregion

        #region Methods

        public override DeviceModel Clone()
        {
            return new ExpanderMark2Model(this);
        }

        #endregion
    }
}
