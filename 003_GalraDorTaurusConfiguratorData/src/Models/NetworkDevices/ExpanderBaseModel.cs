/*
 * Shared base for expanders. It stores the supervision period and link-fault timeout in raw
 * parameters 1 and 2, and sets their defaults together with an open main-fault PSU setting.
 */
using System.Diagnostics;
using GalraDor.TaurusConfigurator.Data.DataTypes;
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes.NetworkDevices;

namespace GalraDor.TaurusConfigurator.Data.Models.NetworkDevices
{
    public abstract class ExpanderBaseModel : NetworkDeviceModel, IExpanderModel
    {
        #region Specialized properties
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

        #region Ctor/dtor
        public ExpanderBaseModel(
            int systemID,
            int networkDeviceID,
            DeviceIdentifier identifier,
            FrequencyBand frequencyBand
            )
        : base(
            systemID, 
            networkDeviceID, 
            identifier, 
            frequencyBand
            )
        {
            // Defaults are written as raw bytes: supervision period 31, link-fault timeout 254.
            SupervisionPeriod = 31;
            LinkFaultTimeout = 254;
            PSUConfiguration = PSUSettingsFlags.MainFault_Open;
        }

        /// <summary>
        /// Copy constructor (deep clone)
        /// </summary>
        /// <param name="source">The instance to copy (must not be `null`)</param>
        public ExpanderBaseModel(ExpanderBaseModel source) : base(source)
        {
        }

        /// <summary>
        /// Builds a bare expander with only its number set: no identifier and no defaults.
        /// </summary>
        internal ExpanderBaseModel(byte number)
        {
            // Numbers 2..16 pass; 0, 1 and anything above 16 stop at this assert in debug builds.
            Debug.Assert(number > 1 && 16 >= number);
            ExpanderNumber = number;
        }
        #endregion
    }
}
