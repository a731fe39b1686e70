/*
 * Static lookups for the fixed layout of configuration tables: which TableID values are
 * recognised, each table's row length in bytes and its row count, and which child-device index or
 * details table belongs to network device 1 to 16. CreateEmptyRow builds a blank row from the row
 * length, and CreateRowCopy duplicates a row buffer. For unlisted IDs the length and capacity
 * lookups throw ArgumentException, while IsDefined returns false.
 */
using System;
using System.Diagnostics;
using GalraDor.TaurusConfigurator.Data.DataTypes;

namespace GalraDor.TaurusConfigurator.Data.Models.DataTypes
{
	public static class TableHelper
	{
		#region Static Methods

		/// <summary>
		/// Returns true for 36 IDs: the network device index table, the 16 child-device index
		/// tables, the system and production data tables, the network device details table and the
		/// 16 child-device details tables.
		/// </summary>
		public static Boolean IsDefined(this TableID tableID)

		{

			switch (tableID)

			{

				case TableID.NetworkDeviceIndexTable:

				case TableID.ChildDeviceIndexTable_01:

				case TableID.ChildDeviceIndexTable_02:

				case TableID.ChildDeviceIndexTable_03:

				case TableID.ChildDeviceIndexTable_04:

				case TableID.ChildDeviceIndexTable_05:

				case TableID.ChildDeviceIndexTable_06:

				case TableID.ChildDeviceIndexTable_07:

				case TableID.ChildDeviceIndexTable_08:

				case TableID.ChildDeviceIndexTable_09:

				case TableID.ChildDeviceIndexTable_10:

				case TableID.ChildDeviceIndexTable_11:

				case TableID.ChildDeviceIndexTable_12:

				case TableID.ChildDeviceIndexTable_13:

				case TableID.ChildDeviceIndexTable_14:

				case TableID.ChildDeviceIndexTable_15:

				case TableID.ChildDeviceIndexTable_16:

				case TableID.SystemTable:

				case TableID.ProductionDataTable:

				case TableID.NetworkDeviceDetailsTable:

				case TableID.ChildDeviceDetailsTable_01:

				case TableID.ChildDeviceDetailsTable_02:

				case TableID.ChildDeviceDetailsTable_03:

				case TableID.ChildDeviceDetailsTable_04:

				case TableID.ChildDeviceDetailsTable_05:

				case TableID.ChildDeviceDetailsTable_06:

				case TableID.ChildDeviceDetailsTable_07:

				case TableID.ChildDeviceDetailsTable_08:

				case TableID.ChildDeviceDetailsTable_09:

				case TableID.ChildDeviceDetailsTable_10:

				case TableID.ChildDeviceDetailsTable_11:

				case TableID.ChildDeviceDetailsTable_12:

				case TableID.ChildDeviceDetailsTable_13:

				case TableID.ChildDeviceDetailsTable_14:

				case TableID.ChildDeviceDetailsTable_15:

				case TableID.ChildDeviceDetailsTable_16:

					return true;



				// Every other value returns false, VirtualAddressTable included, even though
				// GetRowLength and GetCapacity accept VirtualAddressTable.
				default:

					return false;

			}

		}

		/// <summary>
		/// Bytes per row: 8 for the virtual address table, 16 for every index table, 32 for the
		/// system table, and 64 for production data and every details table.
		/// </summary>
		public static Int32 GetRowLength(this TableID tableID)

		{

			switch (tableID)

			{

				case TableID.VirtualAddressTable:

					return 8;



				case TableID.NetworkDeviceIndexTable:

				case TableID.ChildDeviceIndexTable_01:

				case TableID.ChildDeviceIndexTable_02:

				case TableID.ChildDeviceIndexTable_03:

				case TableID.ChildDeviceIndexTable_04:

				case TableID.ChildDeviceIndexTable_05:

				case TableID.ChildDeviceIndexTable_06:

				case TableID.ChildDeviceIndexTable_07:

				case TableID.ChildDeviceIndexTable_08:

				case TableID.ChildDeviceIndexTable_09:

				case TableID.ChildDeviceIndexTable_10:

				case TableID.ChildDeviceIndexTable_11:

				case TableID.ChildDeviceIndexTable_12:

				case TableID.ChildDeviceIndexTable_13:

				case TableID.ChildDeviceIndexTable_14:

				case TableID.ChildDeviceIndexTable_15:

				case TableID.ChildDeviceIndexTable_16:

					return 16;



				case TableID.SystemTable:

					return 32;



				case TableID.ProductionDataTable:

				case TableID.NetworkDeviceDetailsTable:

				case TableID.ChildDeviceDetailsTable_01:

				case TableID.ChildDeviceDetailsTable_02:

				case TableID.ChildDeviceDetailsTable_03:

				case TableID.ChildDeviceDetailsTable_04:

				case TableID.ChildDeviceDetailsTable_05:

				case TableID.ChildDeviceDetailsTable_06:

				case TableID.ChildDeviceDetailsTable_07:

				case TableID.ChildDeviceDetailsTable_08:

				case TableID.ChildDeviceDetailsTable_09:

				case TableID.ChildDeviceDetailsTable_10:

				case TableID.ChildDeviceDetailsTable_11:

				case TableID.ChildDeviceDetailsTable_12:

				case TableID.ChildDeviceDetailsTable_13:

				case TableID.ChildDeviceDetailsTable_14:

				case TableID.ChildDeviceDetailsTable_15:

				case TableID.ChildDeviceDetailsTable_16:

					return 64;



				// Any ID not listed throws, so callers such as CreateEmptyRow fail instead of
				// getting a length.
				default:

					throw new ArgumentException(String.Format("Invalid tableID: {0}", tableID));

			}

		}

		/// <summary>
		/// Rows per table: 1 for the production data and system tables, 16 for the network device
		/// index and details tables, 32 for each child-device table, and 132 for the virtual
		/// address table.
		/// </summary>
		public static UInt16 GetCapacity(this TableID tableID)

		{

			switch (tableID)

			{

				case TableID.ProductionDataTable:

				case TableID.SystemTable:

					return 1;



				case TableID.NetworkDeviceIndexTable:

				case TableID.NetworkDeviceDetailsTable:

					return 16;



				case TableID.ChildDeviceIndexTable_01:

				case TableID.ChildDeviceIndexTable_02:

				case TableID.ChildDeviceIndexTable_03:

				case TableID.ChildDeviceIndexTable_04:

				case TableID.ChildDeviceIndexTable_05:

				case TableID.ChildDeviceIndexTable_06:

				case TableID.ChildDeviceIndexTable_07:

				case TableID.ChildDeviceIndexTable_08:

				case TableID.ChildDeviceIndexTable_09:

				case TableID.ChildDeviceIndexTable_10:

				case TableID.ChildDeviceIndexTable_11:

				case TableID.ChildDeviceIndexTable_12:

				case TableID.ChildDeviceIndexTable_13:

				case TableID.ChildDeviceIndexTable_14:

				case TableID.ChildDeviceIndexTable_15:

				case TableID.ChildDeviceIndexTable_16:

				case TableID.ChildDeviceDetailsTable_01:

				case TableID.ChildDeviceDetailsTable_02:

				case TableID.ChildDeviceDetailsTable_03:

				case TableID.ChildDeviceDetailsTable_04:

				case TableID.ChildDeviceDetailsTable_05:

				case TableID.ChildDeviceDetailsTable_06:

				case TableID.ChildDeviceDetailsTable_07:

				case TableID.ChildDeviceDetailsTable_08:

				case TableID.ChildDeviceDetailsTable_09:

				case TableID.ChildDeviceDetailsTable_10:

				case TableID.ChildDeviceDetailsTable_11:

				case TableID.ChildDeviceDetailsTable_12:

				case TableID.ChildDeviceDetailsTable_13:

				case TableID.ChildDeviceDetailsTable_14:

				case TableID.ChildDeviceDetailsTable_15:

				case TableID.ChildDeviceDetailsTable_16:

					return 32;



				case TableID.VirtualAddressTable:

					return 132;



				default:

					throw new ArgumentException(String.Format("Invalid tableID: {0}", tableID));

			}

		}

		/// <summary>
		/// Maps network device number n (1 to 16) to a child-device index table by adding n - 1 to
		/// ChildDeviceIndexTable_01, so the values _01 to _16 must stay consecutive.
		/// </summary>
		public static TableID GetChildDeviceIndexTableID(Byte? networkDeviceNumber)

		{

			// This check runs only in debug builds; in a release build, 0 or a number above 16
			// produces a TableID outside the child index range without any error.
			Debug.Assert(networkDeviceNumber == null || (networkDeviceNumber > 0 && networkDeviceNumber <= 16));



			// Example: 3 gives ChildDeviceIndexTable_01 + 2, which is ChildDeviceIndexTable_03.
			// Null falls through to the first table.
			if (networkDeviceNumber != null)

				return (TableID)((byte)TableID.ChildDeviceIndexTable_01 + networkDeviceNumber - 1);



			return TableID.ChildDeviceIndexTable_01;

		}

		/// <summary>
		/// Same mapping as GetChildDeviceIndexTableID, but offset from ChildDeviceDetailsTable_01.
		/// The same rules apply: consecutive values, a range check only in debug builds, and null
		/// selecting the first table.
		/// </summary>
		public static TableID GetChildDeviceDetailsTableID(Byte? networkDeviceNumber)

		{

			Debug.Assert(networkDeviceNumber == null || (networkDeviceNumber > 0 && networkDeviceNumber <= 16));



			if (networkDeviceNumber != null)

				return (TableID)((byte)TableID.ChildDeviceDetailsTable_01 + networkDeviceNumber - 1);

			return TableID.ChildDeviceDetailsTable_01;

		}

		/// <summary>
		/// Gets the row size from GetRowLength (e.g. 64 for a details table) and passes it with
		/// emptyValue, 0xFF unless given, to CommonHelper.CreateEmptyByteArray. An unknown ID
		/// throws ArgumentException from GetRowLength.
		/// </summary>
		public static Byte[] CreateEmptyRow(TableID tableID, Byte emptyValue = 0xFF)

		{

			var rowLength = TableHelper.GetRowLength(tableID);

			return Data.DataTypes.CommonHelper.CreateEmptyByteArray(rowLength, emptyValue);

		}



		/// <summary>
		/// Clones the an array
		/// </summary>
		/// <returns></returns>
		internal static Byte[]  CreateRowCopy(Byte[] rowData)
		{
			// A null rowData throws NullReferenceException here. The result is a new array of the
			// same length, so changing it leaves the source untouched.
			Byte[] rowCopy = new Byte[rowData.Length];

			Array.Copy(rowData, rowCopy, rowData.Length);

			return rowCopy;
		}

		#endregion
	}
}
