/*
 * Works out where a child device's entry sits in the panel's child device status tables, so that
 * reported status can be matched back to the device. The table comes from the expander number, or
 * is the first table for a device connected directly to the panel. The row comes from the device
 * number.
 */
using GalraDor.TaurusConfigurator.Data.DataTypes;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes;
using System;
using System.Diagnostics;

namespace GalraDor.TaurusConfigurator.Data.ViewModels
{
	/// <summary>
	/// Represents a single item in the class's view of the child device status table.
	/// </summary>
	/// <remarks>In much of the class, namely everything that doesn't interact with the child device status table, we've used the abstract term "device" rather than "child device"</remarks>
	public class ChildDeviceStatusMonitorItem : DeviceStatusMonitorItem
	{
		public ChildDeviceViewModel Device
		{
			get;
			private set;
		}

		/// <summary>
		/// Instantiates a new ChildDeviceStatusMonitorItem instance
		/// </summary>
		/// <param name="device">The child device related to this status information item</param>
		/// <param name="local">A boolean value indicating if the child device is connected directly to the Taurus</param>
		public ChildDeviceStatusMonitorItem(ChildDeviceViewModel device, Boolean local = false)
		{
			Debug.Assert(device != null);
			Device = device;

			if (local)
				this.TableID = VirtualTableID.ChildDeviceStatusTable_01;
			else
				this.TableID = (VirtualTableID)(Byte)(2 + (Int32?)device.ExpanderNumber - 1);

			//Row Index is zero based
			this.RowIndex = (UInt16)((Int32?)device.DeviceNumber - 1);
		}
	}
}
