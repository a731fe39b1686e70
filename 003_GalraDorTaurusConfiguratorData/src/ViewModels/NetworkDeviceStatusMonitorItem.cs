/*
 * Status monitor entry for a relay unit, pointing into the network device status table at a row
 * derived from its expander number.
 */
using System.Diagnostics;
using GalaSoft.MvvmLight;
using GalraDor.TaurusConfigurator.Data.Models;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes;
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;

namespace GalraDor.TaurusConfigurator.Data.ViewModels
{
   public class NetworkDeviceStatusMonitorItem : DeviceStatusMonitorItem
   {
      public NetworkDeviceViewModel          Device { get; private set; }

      public NetworkDeviceStatusMonitorItem(NetworkDeviceViewModel device,
                                            bool local = false)
      {
         Debug.Assert(device != null);

         Device = device;
         TableID = VirtualTableID.NetworkDeviceStatusTable;
         // The local unit uses row 0, and others use the expander number minus one, so expander 3
         // reads row 2; ExpanderNumber must have a value.
         if (local)
            RowIndex = 0;
         else
            RowIndex = (ushort)(device.ExpanderNumber.Value - 1);
      }
   }
}
