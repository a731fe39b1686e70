/*
 * Layout lookups for virtual tables, in parallel with TableHelper: which VirtualTableID values are
 * recognised, each table's row length in bytes and row count, the child status table that belongs
 * to each network device, and the rows used in the checksum table. For unlisted IDs the length and
 * capacity lookups throw ArgumentException, while IsDefined returns false.
 */
using System;
using System.Diagnostics;
using GalraDor.TaurusConfigurator.Data.DataTypes;

namespace GalraDor.TaurusConfigurator.Data.Models.DataTypes
{
	public static class VirtualTableHelper
	{
		#region Static Methods


		/// <summary>
		/// Returns true for 20 IDs: the network device status table, the 16 child-device status
		/// tables, and the notification flags, checksum and network link quality tables.
		/// </summary>
		public static Boolean IsDefined(this VirtualTableID tableID)

		{

			switch (tableID)

			{

				case VirtualTableID.NetworkDeviceStatusTable:

				case VirtualTableID.ChildDeviceStatusTable_01:

				case VirtualTableID.ChildDeviceStatusTable_02:

				case VirtualTableID.ChildDeviceStatusTable_03:

				case VirtualTableID.ChildDeviceStatusTable_04:

				case VirtualTableID.ChildDeviceStatusTable_05:

				case VirtualTableID.ChildDeviceStatusTable_06:

				case VirtualTableID.ChildDeviceStatusTable_07:

				case VirtualTableID.ChildDeviceStatusTable_08:

				case VirtualTableID.ChildDeviceStatusTable_09:

				case VirtualTableID.ChildDeviceStatusTable_10:

				case VirtualTableID.ChildDeviceStatusTable_11:

				case VirtualTableID.ChildDeviceStatusTable_12:

				case VirtualTableID.ChildDeviceStatusTable_13:

				case VirtualTableID.ChildDeviceStatusTable_14:

				case VirtualTableID.ChildDeviceStatusTable_15:

				case VirtualTableID.ChildDeviceStatusTable_16:

				case VirtualTableID.NotificationFlagsTable:

				case VirtualTableID.ChecksumTable:

				case VirtualTableID.NetworkLinkQualityTable:

					return true;



				default:

					return false;

			}

		}

		/// <summary>
		/// Bytes per row: 32 for the status and notification flags tables, 4 for the checksum table
		/// and 16 for the link quality table.
		/// </summary>
		public static Int32 GetRowLength(this VirtualTableID tableID)

		{

			switch (tableID)

			{

				case VirtualTableID.NetworkDeviceStatusTable:

				case VirtualTableID.ChildDeviceStatusTable_01:

				case VirtualTableID.ChildDeviceStatusTable_02:

				case VirtualTableID.ChildDeviceStatusTable_03:

				case VirtualTableID.ChildDeviceStatusTable_04:

				case VirtualTableID.ChildDeviceStatusTable_05:

				case VirtualTableID.ChildDeviceStatusTable_06:

				case VirtualTableID.ChildDeviceStatusTable_07:

				case VirtualTableID.ChildDeviceStatusTable_08:

				case VirtualTableID.ChildDeviceStatusTable_09:

				case VirtualTableID.ChildDeviceStatusTable_10:

				case VirtualTableID.ChildDeviceStatusTable_11:

				case VirtualTableID.ChildDeviceStatusTable_12:

				case VirtualTableID.ChildDeviceStatusTable_13:

				case VirtualTableID.ChildDeviceStatusTable_14:

				case VirtualTableID.ChildDeviceStatusTable_15:

				case VirtualTableID.ChildDeviceStatusTable_16:

				case VirtualTableID.NotificationFlagsTable:

					return 32;



				case VirtualTableID.ChecksumTable:

					return 4;



				case VirtualTableID.NetworkLinkQualityTable:

					return 16;



				default:

					throw new ArgumentException(String.Format("Invalid tableID: {0}", tableID));

			}

		}

		/// <summary>
		/// Rows per table: 16 for the network device status and link quality tables, 32 for each
		/// child-device status table, 2 for notification flags, and 38 for checksums.
		/// </summary>
		public static UInt16 GetCapacity(this VirtualTableID tableID)

		{

			switch (tableID)

			{

				case VirtualTableID.NetworkDeviceStatusTable:

				case VirtualTableID.NetworkLinkQualityTable:

					return 16;



				case VirtualTableID.ChildDeviceStatusTable_01:

				case VirtualTableID.ChildDeviceStatusTable_02:

				case VirtualTableID.ChildDeviceStatusTable_03:

				case VirtualTableID.ChildDeviceStatusTable_04:

				case VirtualTableID.ChildDeviceStatusTable_05:

				case VirtualTableID.ChildDeviceStatusTable_06:

				case VirtualTableID.ChildDeviceStatusTable_07:

				case VirtualTableID.ChildDeviceStatusTable_08:

				case VirtualTableID.ChildDeviceStatusTable_09:

				case VirtualTableID.ChildDeviceStatusTable_10:

				case VirtualTableID.ChildDeviceStatusTable_11:

				case VirtualTableID.ChildDeviceStatusTable_12:

				case VirtualTableID.ChildDeviceStatusTable_13:

				case VirtualTableID.ChildDeviceStatusTable_14:

				case VirtualTableID.ChildDeviceStatusTable_15:

				case VirtualTableID.ChildDeviceStatusTable_16:

					return 32;



				case VirtualTableID.NotificationFlagsTable:

					return 2;



				case VirtualTableID.ChecksumTable:

					return 38; // Configuration Table + up to 37 Configuration Data Tables



				default:

					throw new ArgumentException(String.Format("Invalid tableID: {0}", tableID));

			}

		}

		/// <summary>
		/// Network device number n (1 to 16) selects ChildDeviceStatusTable_01 offset by n - 1, so
		/// 5 gives _05 as long as the values stay consecutive. Null gives _01, and out-of-range
		/// numbers are caught only in debug builds.
		/// </summary>
		public static VirtualTableID GetChildDeviceStatusTableID(Byte? networkDeviceNumber)

		{

			Debug.Assert(networkDeviceNumber == null || (networkDeviceNumber > 0 && networkDeviceNumber <= 16));



			if (networkDeviceNumber != null)

				return (VirtualTableID)((byte)VirtualTableID.ChildDeviceStatusTable_01 + networkDeviceNumber - 1);

			return VirtualTableID.ChildDeviceStatusTable_01;

		}

		/// <summary>
		/// The checksum row number is the TableID's byte value; TableID.None is rejected only in
		/// debug builds.
		/// </summary>
		public static UInt16 GetChecksumTableRowID(TableID tableID)

		{

			Debug.Assert(tableID != TableID.None);



			return (byte)tableID;

		}



		/// <summary>
		/// Always returns row 0, which is the configuration table's own checksum row, so any table
		/// whose TableID byte value is 0 would share it.
		/// </summary>
		public static UInt16 GetConfiguratioChecksumTableRowID()

		{

			return 0;

		}

		#endregion
	}
}
