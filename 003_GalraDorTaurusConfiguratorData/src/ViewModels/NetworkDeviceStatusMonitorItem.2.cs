/*
 * Builds a status-monitor entry for one row of the network device status table: row 0 when local
 * is set, otherwise the expander number minus one, so expander 5 maps to row 4.
 */
using System.Diagnostics;

using GalraDor.TaurusConfigurator.Data.Models;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes;

namespace GalraDor.TaurusConfigurator.Data.ViewModels
{
   public class NetworkDeviceStatusMonitorItem : DeviceStatusMonitorItem
   {      
      #region Public Properties
      public NetworkDeviceViewModel Device
      {
         get;
         private set;
      }
      #endregion

      #region Construction
      public NetworkDeviceStatusMonitorItem(NetworkDeviceViewModel device, bool local = false)
      {
         Debug.Assert(device != null);
         this.Device = device;

         this.TableID = VirtualTableID.NetworkDeviceStatusTable;

         if (local)
            this.RowIndex = 0;
         else
            this.RowIndex = (ushort)((device.ExpanderNumber - 1).Value);
      }
      #endregion
   }
}
