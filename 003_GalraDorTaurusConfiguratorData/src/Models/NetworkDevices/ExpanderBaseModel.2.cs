/*
 * Shared base for expander network devices, holding the supervision period in raw parameter byte
 * 01 and the link fault timeout in byte 02. Concrete expanders pass their own identifier to the
 * creating constructor, which sets these defaults and the PSU configuration. The numbered
 * constructor instead records only an expander number and leaves the parameters untouched.
 */
using GalraDor.TaurusConfigurator.Data.DataTypes;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes.NetworkDevices;
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;

using System.Diagnostics;

namespace GalraDor.TaurusConfigurator.Data.Models.NetworkDevices
{
    //
    // This is an abstract class, do not create instances of this class
    //
    public abstract class ExpanderBaseModel : NetworkDeviceModel, IExpanderProperties
    {
        #region Properties

        //
        // Property binding helpers
        //        

        public byte SupervisionPeriod
        {
            get => RawParameter01;
            set => RawParameter01 = value;
        }
        public byte LinkFaultTimeout
        {
            get => RawParameter02;
            set => RawParameter02 = value;
        }

        #endregion

        #region Constructors & Destructors

        public ExpanderBaseModel(int systemID, int networkDeviceID,
            DeviceIdentifier identifier, FrequencyBand frequencyBand)
            : base(systemID, networkDeviceID, identifier, frequencyBand)
        {
            SupervisionPeriod = 0x1F;
            LinkFaultTimeout = 0xFE;
            PSUConfiguration = PSUSettingsFlags.MainFault_Open;
        }

        public ExpanderBaseModel(ExpanderBaseModel source)
            : base(source)
        {
        }

        internal ExpanderBaseModel(byte number)
        {
            // Numbers 2 to 16 pass this check and 1 is rejected; release builds skip the check
            // entirely.
            Debug.Assert(number > 1 && number <= 16);
            ExpanderNumber = number;
        }

        #endregion
    }
}
