/*
 * Models the default door holder child device, fixing its device identifier in the public
 * constructor and throwing NotSupportedException from every tamper member.
 */
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes.ChildDevices;
using System;

namespace GalraDor.TaurusConfigurator.Data.Models.ChildDevices.DoorHolders
{
    public sealed class DoorHolderModel : ChildDeviceModel_DoorHolder
    {
        #region Constructors

        public DoorHolderModel(int systemID, int childDeviceID) : base(systemID, childDeviceID, DeviceIdentifier.DoorHolder_Default)
        {
        }

        public DoorHolderModel(DoorHolderModel source) : base(source)
        {
        }

        #endregion

        #region Default constructor

        /// <summary>
        /// Unlike the public constructors, this one works from expander and device numbers and
        /// supplies no device identifier.
        /// </summary>
        internal DoorHolderModel(byte expanderNumber, byte deviceNumber) : base(expanderNumber, deviceNumber)
        {
        }

        #endregion
        /// <summary>
        /// Any read of the tamper default, and any get or set of IsTamperEnabled, throws instead of
        /// returning a value.
        /// </summary>
        protected override TamperSettingsFlags DEFAULT_TAMPER_CONFIGURATION => throw new NotSupportedException();

        public override bool IsTamperEnabled { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
    }
}
