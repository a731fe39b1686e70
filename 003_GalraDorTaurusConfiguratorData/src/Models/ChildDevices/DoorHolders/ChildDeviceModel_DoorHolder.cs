/*
 * Base for door holder models, which are output-only child devices. It adds nothing beyond a
 * debug-build check that a new model's identifier is of the door-holder type. The copy and
 * expander-position constructors forward to the output base without that check.
 */
using System.Diagnostics;

using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;


namespace GalraDor.TaurusConfigurator.Data.Models.ChildDevices.DoorHolders {

   public abstract class ChildDeviceModel_DoorHolder : ChildDeviceModel_Output {

      public ChildDeviceModel_DoorHolder(int systemID, int childDeviceID, DeviceIdentifier identifier)
         : base(systemID, childDeviceID, identifier) {
         Debug.Assert(identifier.GetDeviceType() == DeviceType.DoorHolder);
      }

      public ChildDeviceModel_DoorHolder(ChildDeviceModel_DoorHolder source)
         : base(source) {
      }

      protected ChildDeviceModel_DoorHolder(byte expanderNumber, byte deviceNumber)
         : base(expanderNumber, deviceNumber) {
      }

   }
}
