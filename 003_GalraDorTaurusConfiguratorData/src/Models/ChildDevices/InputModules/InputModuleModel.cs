/*
 * Concrete model for the default input module. Its public constructor fixes the identifier to
 * InputModule_Default, and the other constructors only forward to the base.
 */
using GalraDor.TaurusConfigurator.Data.DataTypes.ChildDeviceDictionary;
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes.ChildDevices;


namespace GalraDor.TaurusConfigurator.Data.Models.ChildDevices.InputModules {
   public sealed class InputModuleModel : ChildDeviceModel_InputModule {

      public InputModuleModel(int systemID, int childDeviceID)
         : base(systemID, childDeviceID, DeviceIdentifier.InputModule_Default) {
      }

      public InputModuleModel(InputModuleModel source)
         : base(source) {
      }

      /// <summary>
      /// Used by the input-module helper's CreateDevice to place a new module at an expander and
      /// device position.
      /// </summary>
      internal InputModuleModel(byte expanderNumber, byte deviceNumber)
         : base(expanderNumber, deviceNumber) {
      }
   }
}
