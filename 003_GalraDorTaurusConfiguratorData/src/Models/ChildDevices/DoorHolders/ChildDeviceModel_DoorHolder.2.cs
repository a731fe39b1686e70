/*
 * Abstract base for door-holder output devices. Each of its three constructors passes its
 * arguments straight to the output base class and adds no state of its own.
 */
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using System.Diagnostics;

namespace GalraDor.TaurusConfigurator.Data.Models.ChildDevices.DoorHolders
{
    public abstract class ChildDeviceModel_DoorHolder : ChildDeviceModel_Output
    {
        #region Constructors

        public ChildDeviceModel_DoorHolder(int systemID, int childDeviceID, DeviceIdentifier identifier)
            : base(systemID, childDeviceID, identifier)
        {
            // This check runs only in debug builds, so a release build accepts an identifier of
            // any device type here.
            Debug.Assert(DeviceIdentifierHelper.GetDeviceType(identifier) == DeviceType.DoorHolder);
        }

        public ChildDeviceModel_DoorHolder(ChildDeviceModel_DoorHolder source)
            : base(source)
        {

        }

        protected ChildDeviceModel_DoorHolder(byte expanderNumber, byte deviceNumber)
            : base(expanderNumber, deviceNumber)
        {

        }

        #endregion
    }
}
