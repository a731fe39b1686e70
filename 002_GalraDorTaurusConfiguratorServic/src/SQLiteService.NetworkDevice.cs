/*
 * Loads, counts and creates network devices of a system in an SQLite database, mapping rows of the
 * NetworkDevices and RoutingTables tables to NetworkDeviceModel objects and back. Public methods
 * each open their own connection from _connectionString, and the loading and creating methods also
 * run their statements inside one transaction that is committed at the end or rolled back on an
 * SQLiteException. Loading is split: GetNetworkDevices sets up the connection and transaction, and
 * _GetNetworkDevices runs the queries on the command it is given. Creating builds the model first,
 * then fills in the virtual address, expander number and field channels from what is already
 * stored, inserts the row, reads back its id and adds sixteen empty routing rows for it.
 */
using GalraDor.TaurusConfigurator.Data.DataTypes;
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Data.Models;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes;
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Diagnostics;

namespace GalraDor.TaurusConfigurator.Services
{
	public partial class SQLiteService
	{
		private List<NetworkDeviceModel> _GetNetworkDevices(SystemModel system, SQLiteCommand command)
		{
			Debug.Assert(system != null);
			Debug.Assert(command != null);

			var devices = new List<NetworkDeviceModel>();

			command.CommandText =
				"SELECT " +
					"FloorID, NetworkDeviceID, Identifier, AppMCUFirmwareVersion, DevFirmwareVersion, ProductionLot, UniqueID, ExpanderNumber, " +
					"VirtualAddress, CurrentNetworkChannelA, CurrentNetworkChannelB, FieldChannelA, FieldChannelB, CurrentFieldChannelA, CurrentFieldChannelB, " +
					"TamperConfiguration, PSUConfiguration, Parameter01, Parameter02, Parameter03, Parameter04, Parameter05, Parameter06, Parameter07, Parameter08, Parameter09, Parameter10, " +
					"OffsetX, OffsetY, NeedProgramming, Comment, " +
					"FCPNumber, FCPLoopNumber, FCPZoneNumber, " +
					"GUID, ConnectWithPasspartout, OtherUniqueID, OtherUniqueIDString, OtherVirtualAddress, NeedRedundancyAlignment " +
				"FROM NetworkDevices WHERE SystemID = @SystemID";

			command.Parameters.AddWithValue("@SystemID", system.SystemID);
			using (SQLiteDataReader reader = command.ExecuteReader())
				if (reader.HasRows)
					while (reader.Read())
					{
						// The stored Identifier decides which model CreateDevice builds, so the
						// model's defaults come from the identifier and the service's frequency
						// band and OEM variant before any stored column overwrites them.
						var identifier = (DeviceIdentifier)Convert.ToUInt32(reader["Identifier"]);
						NetworkDeviceModel device = NetworkDeviceModelHelper.CreateDevice(system, identifier, this._frequencyBand, this._oemVariant);

						int networkDeviceID = Convert.ToInt32(reader["NetworkDeviceID"]);
						device.NetworkDeviceID = networkDeviceID;
						// FloorID, ExpanderNumber, Comment and the FCP numbers are nullable
						// columns, so they are only assigned when not DBNull; otherwise the model
						// keeps whatever CreateDevice gave it.
						if (!Convert.IsDBNull(reader["FloorID"]))
							device.FloorID = Convert.ToInt32(reader["FloorID"]);
						string sFwVersion = Convert.ToString(reader["AppMCUFirmwareVersion"]);
						// Version strings are parsed back from the form written by ToString(3) in
						// CreateNetworkDevice, for example "1.2.3"; an empty or malformed string
						// makes the Version constructor throw and ends the whole load.
						device.AppMCUFirmwareVersion = new Version(sFwVersion);
						sFwVersion = Convert.ToString(reader["DevFirmwareVersion"]);
						device.DevFirmwareVersion = new Version(sFwVersion);
						string sProductionLot = Convert.ToString(reader["ProductionLot"]);
						device.ProductionLot = new ProductionLot(sProductionLot);
						device.UniqueID = Convert.ToUInt64(reader["UniqueID"]);
						if (!Convert.IsDBNull(reader["ExpanderNumber"]))
							device.ExpanderNumber = Convert.ToByte(reader["ExpanderNumber"]);
						device.VirtualAddress = Convert.ToUInt16(reader["VirtualAddress"]);
						// Channels are stored as their byte values and cast back to RadioChannel;
						// no check is made that the byte is a defined enum member.
						device.CurrentNetworkChannelA = (RadioChannel)Convert.ToByte(reader["CurrentNetworkChannelA"]);
						device.CurrentNetworkChannelB = (RadioChannel)Convert.ToByte(reader["CurrentNetworkChannelB"]);
						device.FieldChannelA = (RadioChannel)Convert.ToByte(reader["FieldChannelA"]);
						device.FieldChannelB = (RadioChannel)Convert.ToByte(reader["FieldChannelB"]);
						device.CurrentFieldChannelA = (RadioChannel)Convert.ToByte(reader["CurrentFieldChannelA"]);
						device.CurrentFieldChannelB = (RadioChannel)Convert.ToByte(reader["CurrentFieldChannelB"]);
						// Tamper, PSU and the ten parameters are kept as raw bytes in both
						// directions, so this code does not interpret their bits.
						device.RawTamperConfiguration = Convert.ToByte(reader["TamperConfiguration"]);
						device.RawPSUConfiguration = Convert.ToByte(reader["PSUConfiguration"]);
						device.RawParameter01 = Convert.ToByte(reader["Parameter01"]);
						device.RawParameter02 = Convert.ToByte(reader["Parameter02"]);
						device.RawParameter03 = Convert.ToByte(reader["Parameter03"]);
						device.RawParameter04 = Convert.ToByte(reader["Parameter04"]);
						device.RawParameter05 = Convert.ToByte(reader["Parameter05"]);
						device.RawParameter06 = Convert.ToByte(reader["Parameter06"]);
						device.RawParameter07 = Convert.ToByte(reader["Parameter07"]);
						device.RawParameter08 = Convert.ToByte(reader["Parameter08"]);
						device.RawParameter09 = Convert.ToByte(reader["Parameter09"]);
						device.RawParameter10 = Convert.ToByte(reader["Parameter10"]);
						device.OffsetX = Convert.ToDouble(reader["OffsetX"]);
						device.OffsetY = Convert.ToDouble(reader["OffsetY"]);
							device.NeedProgramming = Convert.ToBoolean(reader["NeedProgramming"]);
						if (!Convert.IsDBNull(reader["Comment"]))
							device.Comment = Convert.ToString(reader["Comment"]);
						if (!Convert.IsDBNull(reader["FCPNumber"]))
							device.FCPNumber = Convert.ToUInt16(reader["FCPNumber"]);
						if (!Convert.IsDBNull(reader["FCPLoopNumber"]))
							device.FCPLoopNumber = Convert.ToUInt16(reader["FCPLoopNumber"]);
						if (!Convert.IsDBNull(reader["FCPZoneNumber"]))
							device.FCPZoneNumber = Convert.ToUInt16(reader["FCPZoneNumber"]);
						// Only a blob value is turned into a Guid; a null or any other stored type
						// leaves GUID as the model set it.
						if (reader["GUID"] is byte[] bGUID)
							device.GUID = new Guid(bGUID);
						// The other-unit fields are only read for models that support redundancy,
						// so for any other model stored values in these columns are ignored.
						if (device.IsRedundancySupported)
						{
							if (!Convert.IsDBNull(reader["OtherUniqueID"]))
								device.OtherUniqueID = Convert.ToUInt64(reader["OtherUniqueID"]);
							if (!Convert.IsDBNull(reader["OtherVirtualAddress"]))
								device.OtherVirtualAddress = Convert.ToUInt16(reader["OtherVirtualAddress"]);
						}
						device.NeedRedundancyAlignment = Convert.ToBoolean(reader["NeedRedundancyAlignment"]);
						device.ConnectWithPasspartout = Convert.ToBoolean(reader["ConnectWithPasspartout"]);

						devices.Add(device);
					}
			
			// Clearing drops @SystemID from the first query; a single @NetworkDeviceID parameter
			// is then added once and only its value changes per device.
			command.Parameters.Clear();
			command.Parameters.AddWithValue("@NetworkDeviceID", 0);
			foreach (NetworkDeviceModel device in devices)
			{
				command.CommandText = "SELECT TableRowID, HopA, HopB FROM RoutingTables WHERE NetworkDeviceID = @NetworkDeviceID";
				command.Parameters["@NetworkDeviceID"].Value = device.NetworkDeviceID;
				using (SQLiteDataReader reader = command.ExecuteReader())
					if (reader.HasRows)
						while (reader.Read())
						{
							// TableRowID is stored starting at 1 while RoutingTable is indexed
							// from 0, so row 1 goes to index 0 and row 16 to index 15, matching
							// the sixteen rows CreateNetworkDevice inserts.
							int rowOffset = Convert.ToInt32(reader["TableRowID"]) - 1;
							// A null hop column stays null in the row, which is how the empty rows
							// written at creation come back.
							byte? hopA = null;
							if (!Convert.IsDBNull(reader["HopA"]))
								hopA = Convert.ToByte(reader["HopA"]);
							byte? hopB = null;
							if (!Convert.IsDBNull(reader["HopB"]))
								hopB = Convert.ToByte(reader["HopB"]);

							device.RoutingTable[rowOffset] = new RoutingTableRow { HopA = hopA, HopB = hopB };
						}
			}

			return devices;
		}

		/// <summary>
		/// Counts stored devices of the system without loading them; ExecuteScalar returns the
		/// COUNT as a boxed integer, which is converted to int.
		/// </summary>
		public int GetNetworkDevicesCount(SystemModel system)
		{
			Debug.Assert(system != null);

			int res = 0;
			using (SQLiteConnection connection = new SQLiteConnection(this._connectionString))
			{
				connection.Open();

				using (SQLiteCommand command = connection.CreateCommand())
				{
					command.CommandText = "SELECT COUNT(*) FROM NetworkDevices WHERE SystemID = @SystemID";
					command.Parameters.AddWithValue("@SystemID", system.SystemID);
					var count = command.ExecuteScalar();
					res = Convert.ToInt32(count);
				}

				connection.Close();
			}
			return res;
		}

		/// <summary>
		/// Wraps _GetNetworkDevices in a transaction so the device query and every routing table
		/// query read the database in one consistent state.
		/// </summary>
		public IEnumerable<NetworkDeviceModel> GetNetworkDevices(SystemModel system)
		{
			Debug.Assert(system != null);

			List<NetworkDeviceModel> devices;
			using (SQLiteConnection connection = new SQLiteConnection(this._connectionString))
			{
				connection.Open();

				using (SQLiteTransaction transaction = connection.BeginTransaction())
				{
					try
					{
						using (SQLiteCommand command = connection.CreateCommand())
						{
							command.Transaction = transaction;

							devices = this._GetNetworkDevices(system, command);
						}

						transaction.Commit();
					}
					catch (SQLiteException ex)
					{
						// Only SQLite errors roll back here before being rethrown; the finally
						// block closes the connection on every path.
						transaction.Rollback();
						throw ex;
					}
					finally { connection.Close(); }
				}
			}

			return devices;
		}

		/// <summary>
		/// Builds a new device for the system, stores it with its routing table, and returns the
		/// model with its database id filled in. When autoAssignNumber is false the expander number
		/// is left as CreateDevice set it. All reads used to pick free values and all inserts share
		/// one transaction, so a failure partway leaves nothing stored.
		/// </summary>
		public NetworkDeviceModel CreateNetworkDevice(
			SystemModel system,
			DeviceIdentifier identifier,
			bool autoAssignNumber
		)
		{
			Debug.Assert(system != null);
			Debug.Assert(DeviceIdentifierHelper.GetDeviceType(identifier) == DeviceType.Network);

			var sDebug = $"{nameof(SQLiteService)}.{nameof(CreateNetworkDevice)}: SystemID={system.SystemID}, DeviceType={DeviceIdentifierHelper.GetDeviceType(identifier)}, DeviceSubtype={DeviceIdentifierHelper.GetDeviceSubtype_Operational(identifier)}";
			Debug.WriteLine(sDebug);

			NetworkDeviceModel device = NetworkDeviceModelHelper.CreateDevice(system, identifier, this._frequencyBand, this._oemVariant);
			// A fresh Guid is assigned before anything is stored so the inserted row carries it.
			device.GUID = Guid.NewGuid();

			using (SQLiteConnection connection = new SQLiteConnection(this._connectionString))
			{
				connection.Open();

				using (SQLiteTransaction transaction = connection.BeginTransaction())
				{
					try
					{
						using (SQLiteCommand command = connection.CreateCommand())
						{
							command.Transaction = transaction;

							// The virtual address is chosen inside the same transaction as the
							// insert, from rows visible to this command.
							device.VirtualAddress = _GetFirstAvailableVirtualAddress(system, command);

							if (autoAssignNumber)
							{
								// Collects the expander numbers already used in the system; rows
								// with a null ExpanderNumber are skipped, so they occupy no
								// number.
								command.CommandText = "SELECT ExpanderNumber FROM NetworkDevices WHERE SystemID = @SystemID ORDER BY ExpanderNumber";
								command.Parameters.AddWithValue("@SystemID", device.SystemID);
								using (SQLiteDataReader reader = command.ExecuteReader())
									if (reader.HasRows)
									{
										var list = new List<byte>();
										while (reader.Read())
										{
											if (Convert.IsDBNull(reader["ExpanderNumber"]))
												continue;
											byte expNumber = Convert.ToByte(reader["ExpanderNumber"]);
											list.Add(expNumber);
										}
										// A coordinator always takes number 1 and is refused if 1
										// is already taken; other devices take the lowest free
										// number from 2 to 16. For example, with 1, 2 and 4 in use
										// a new non-coordinator gets 3.
										if (DeviceIdentifierHelper.IsCoordinator(identifier))
										{
											if (list.Contains((byte)1))
												throw new Exception(GettextHelper.Catalog.GetString("Coordinator is already defined"));
											device.ExpanderNumber = (byte)1;
										}
										else
										{
											for (byte i = 2; i <= 16; i++)
												if (!list.Contains(i))
												{
													device.ExpanderNumber = i;
													break;
												}
											// If ExpanderNumber still has no value after the scan,
											// every number from 2 to 16 is in use and creation
											// stops with an exception, which is not an
											// SQLiteException and so is not caught by the rollback
											// handler below.
											if (!device.ExpanderNumber.HasValue)
												throw new Exception(GettextHelper.Catalog.GetString("System is full"));
										}
									}
									else
										device.ExpanderNumber = DeviceIdentifierHelper.IsCoordinator(identifier)
											? (byte)1
											: (byte)2;
							}

							// The A and B field channel lists are treated as parallel: one index
							// taken from the A list and the per-site usage counts selects the pair
							// at the same position in both lists.
							RadioChannel[] fieldChannelsA = RadioChannelHelper.GetFieldChannelsA(this._frequencyBand);
							RadioChannel[] fieldChannelsB = RadioChannelHelper.GetFieldChannelsB(this._frequencyBand);
							// Usage counts are gathered by SiteID, not SystemID, so channel choice
							// takes into account devices of every system on the same site.
							var chOccurencies = this._GetFieldChannelAOccurrencies(system.SiteID, command);
							int idx = this._GenerateLessUsedRandomIndex(fieldChannelsA, chOccurencies);
							device.FieldChannelA = fieldChannelsA[idx];
							device.FieldChannelB = fieldChannelsB[idx];
							// A new device starts on the system's network channels and on its own
							// chosen field channels as the current ones.
							device.CurrentNetworkChannelA = system.NetworkChannelA;
							device.CurrentNetworkChannelB = system.NetworkChannelB;
							device.CurrentFieldChannelA = device.FieldChannelA;
							device.CurrentFieldChannelB = device.FieldChannelB;

							command.CommandText =
								"INSERT INTO NetworkDevices (" +
									"SystemID, FloorID, Identifier, DeviceType, DeviceSubtype, " +
									"AppMCUFirmwareVersion, DevFirmwareVersion, ProductionLot, UniqueID, UniqueIDString, " +
									"ExpanderNumber, VirtualAddress, " +
									"CurrentNetworkChannelA, CurrentNetworkChannelB, FieldChannelA, FieldChannelB, " +
									"CurrentFieldChannelA, CurrentFieldChannelB, " +
									"TamperConfiguration, PSUConfiguration, Parameter01, Parameter02, Parameter03, Parameter04, Parameter05, Parameter06, Parameter07, Parameter08, Parameter09, Parameter10, " +
									"OffsetX, OffsetY, NeedProgramming, Comment, " +
									"FCPNumber, FCPLoopNumber, FCPZoneNumber, OtherUniqueID, OtherUniqueIDString, OtherVirtualAddress, GUID, ConnectWithPasspartout" +
								") VALUES (" +
									"@SystemID, @FloorID, @Identifier, @DeviceType, @DeviceSubtype, " +
									"@AppMCUFirmwareVersion, @DevFirmwareVersion, @ProductionLot, @UniqueID, @UniqueIDString, " +
									"@ExpanderNumber, @VirtualAddress, " +
									"@CurrentNetworkChannelA, @CurrentNetworkChannelB, @FieldChannelA, @FieldChannelB, " +
									"@CurrentFieldChannelA, @CurrentFieldChannelB, " +
									"@TamperConfiguration, @PSUConfiguration, @Parameter01, @Parameter02, @Parameter03, @Parameter04, @Parameter05, @Parameter06, @Parameter07, @Parameter08, @Parameter09, @Parameter10, " +
									"@OffsetX, @OffsetY, @NeedProgramming, @Comment, " +
									"@FCPNumber, @FCPLoopNumber, @FCPZoneNumber, @OtherUniqueID, @OtherUniqueIDString, @OtherVirtualAddress, @GUID, @ConnectWithPasspartout" +
								")"
								;
							// Clearing removes parameters left by the earlier queries so only the
							// insert's names are bound.
							command.Parameters.Clear();
							command.Parameters.AddWithValue("@SystemID", device.SystemID);
							// Nullable model values are bound as DBNull.Value when empty; an empty
							// Comment string is stored as null too, so it reads back unset rather
							// than as an empty string.
							if (device.FloorID.HasValue)
								command.Parameters.AddWithValue("@FloorID", device.FloorID);
							else
								command.Parameters.AddWithValue("@FloorID", DBNull.Value);
							command.Parameters.AddWithValue("@Identifier", device.Identifier);
							command.Parameters.AddWithValue("@DeviceType", device.DeviceType);
							command.Parameters.AddWithValue("@DeviceSubtype", device.DeviceSubtype);
							// Firmware versions are stored with three components only, which is
							// the form the loader parses back.
							command.Parameters.AddWithValue("@AppMCUFirmwareVersion", device.AppMCUFirmwareVersion.ToString(3));
							command.Parameters.AddWithValue("@DevFirmwareVersion", device.DevFirmwareVersion.ToString(3));
							command.Parameters.AddWithValue("@ProductionLot", device.ProductionLot.ToString());
							command.Parameters.AddWithValue("@UniqueID", device.UniqueID);
							command.Parameters.AddWithValue("@UniqueIDString", UniqueIDHelper.ToString(device.UniqueID));
							if (device.ExpanderNumber.HasValue)
								command.Parameters.AddWithValue("@ExpanderNumber", device.ExpanderNumber);
							else
								command.Parameters.AddWithValue("@ExpanderNumber", DBNull.Value);
							command.Parameters.AddWithValue("@VirtualAddress", device.VirtualAddress);
							command.Parameters.AddWithValue("@CurrentNetworkChannelA", device.CurrentNetworkChannelA);
							command.Parameters.AddWithValue("@CurrentNetworkChannelB", device.CurrentNetworkChannelB);
							command.Parameters.AddWithValue("@FieldChannelA", device.FieldChannelA);
							command.Parameters.AddWithValue("@FieldChannelB", device.FieldChannelB);
							command.Parameters.AddWithValue("@CurrentFieldChannelA", device.CurrentFieldChannelA);
							command.Parameters.AddWithValue("@CurrentFieldChannelB", device.CurrentFieldChannelB);
							command.Parameters.AddWithValue("@TamperConfiguration", device.RawTamperConfiguration);
							command.Parameters.AddWithValue("@PSUConfiguration", device.RawPSUConfiguration);
							command.Parameters.AddWithValue("@Parameter01", device.RawParameter01);
							command.Parameters.AddWithValue("@Parameter02", device.RawParameter02);
							command.Parameters.AddWithValue("@Parameter03", device.RawParameter03);
							command.Parameters.AddWithValue("@Parameter04", device.RawParameter04);
							command.Parameters.AddWithValue("@Parameter05", device.RawParameter05);
							command.Parameters.AddWithValue("@Parameter06", device.RawParameter06);
							command.Parameters.AddWithValue("@Parameter07", device.RawParameter07);
							command.Parameters.AddWithValue("@Parameter08", device.RawParameter08);
							command.Parameters.AddWithValue("@Parameter09", device.RawParameter09);
							command.Parameters.AddWithValue("@Parameter10", device.RawParameter10);
							command.Parameters.AddWithValue("@OffsetX", device.OffsetX);
							command.Parameters.AddWithValue("@OffsetY", device.OffsetY);
							command.Parameters.AddWithValue("@NeedProgramming", device.NeedProgramming);
							if (string.IsNullOrEmpty(device.Comment))
								command.Parameters.AddWithValue("@Comment", DBNull.Value);
							else
								command.Parameters.AddWithValue("@Comment", device.Comment);
							if (!device.FCPNumber.HasValue)
								command.Parameters.AddWithValue("@FCPNumber", DBNull.Value);
							else
								command.Parameters.AddWithValue("@FCPNumber", device.FCPNumber);
							if (!device.FCPLoopNumber.HasValue)
								command.Parameters.AddWithValue("@FCPLoopNumber", DBNull.Value);
							else
								command.Parameters.AddWithValue("@FCPLoopNumber", device.FCPLoopNumber);
							if (!device.FCPZoneNumber.HasValue)
								command.Parameters.AddWithValue("@FCPZoneNumber", DBNull.Value);
							else
								command.Parameters.AddWithValue("@FCPZoneNumber", device.FCPZoneNumber);
							// The other-unit columns are written only when redundancy is enabled;
							// otherwise all three are null.
							if (device.IsRedundancyEnabled)
							{
								command.Parameters.AddWithValue("@OtherUniqueID", device.OtherUniqueID);
								command.Parameters.AddWithValue("@OtherUniqueIDString", UniqueIDHelper.ToString(device.OtherUniqueID));
								command.Parameters.AddWithValue("@OtherVirtualAddress", device.OtherVirtualAddress);
							}
							else
							{
								command.Parameters.AddWithValue("@OtherUniqueID", DBNull.Value);
								command.Parameters.AddWithValue("@OtherUniqueIDString", DBNull.Value);
								command.Parameters.AddWithValue("@OtherVirtualAddress", DBNull.Value);
							}
							command.Parameters.AddWithValue("@GUID", device.GUID);
							command.Parameters.AddWithValue("@ConnectWithPasspartout", device.ConnectWithPasspartout);
							command.ExecuteNonQuery();

							// The new row's id is taken from the AUTOINCREMENT counter SQLite
							// keeps for NetworkDevices in sqlite_sequence, read inside the same
							// transaction right after the insert.
							command.CommandText = "SELECT seq FROM sqlite_sequence WHERE name = 'NetworkDevices'";
							var deviceID = command.ExecuteScalar();
							int iDeviceID = Convert.ToInt32(deviceID);
							device.NetworkDeviceID = iDeviceID;

							// Every new device gets sixteen routing rows numbered 1 to 16 with
							// null hops; the insert is prepared once and only TableRowID changes
							// on each run.
							command.CommandText = "INSERT INTO RoutingTables (NetworkDeviceID, TableRowID, HopA, HopB) VALUES (@NetworkDeviceID, @TableRowID, @HopA, @HopB)";
							command.Parameters.Clear();
							command.Parameters.AddWithValue("@NetworkDeviceID", iDeviceID);
							command.Parameters.AddWithValue("@TableRowID", 0);
							command.Parameters.AddWithValue("@HopA", DBNull.Value);
							command.Parameters.AddWithValue("@HopB", DBNull.Value);
							for (int i = 1; i <= 16; i++)
							{
								command.Parameters["@TableRowID"].Value = i;
								command.ExecuteNonQuery();
							}

						}

						transaction.Commit();
					}
					catch (SQLiteException ex)
					{
						transaction.Rollback();
						throw ex;
					}
					finally { connection.Close(); }
				}
			}

			// The returned model carries the assigned id, address, expander number and channels;
			// its RoutingTable is not filled here, so stored rows are seen only after a reload.
			return device;
		}
	}
}
