/*
 * Persists network devices and their child devices in SQLite. It updates a network device together
 * with its sixteen routing-table rows, deletes a network device, counts child devices per system
 * or per network device, loads every child device of a system into typed models, and finds the
 * lowest free child device number under a network device. Each method opens its own connection
 * from _connectionString and closes it before returning, so no connection or command outlives a
 * call. Only the update uses a transaction, because it writes to two tables that must stay
 * consistent.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using GalraDor.TaurusConfigurator.Data.DataTypes;
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Data.Models;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes;
using CommunityToolkit.Mvvm.Messaging;
using GetText;
using System.Diagnostics;

namespace GalraDor.TaurusConfigurator.Services
{
    public partial class SQLiteService : IModelPersistenceService
    {
        // ==== МЕТОДЫ ДЛЯ УСТРОЙСТВ В СЕТИ (NETWORK DEVICES) ====
        public void UpdateNetworkDevice(NetworkDeviceModel device)
        {
            // Debug.Assert runs only in debug builds; in release a null device throws
            // NullReferenceException on the next line, where device.SystemID is read for the log
            // text.
            Debug.Assert(device != null);
            string methodName = $"{nameof(SQLiteService)}.{nameof(UpdateNetworkDevice)}: SystemID={device.SystemID}, FloorID={device.FloorID}, NetworkDeviceID={device.NetworkDeviceID}";
            Debug.WriteLine(methodName);

            // A new connection per call; the using block disposes it even when an exception
            // escapes the inner blocks.
            using (var connection = new SQLiteConnection(_connectionString))
            {
                connection.Open();
                // The device row and its routing rows are written under one transaction, so they
                // either all commit or, on a SQLiteException, all roll back.
                using (var transaction = connection.BeginTransaction())
                {
                    try
                    {
                        using (var command = connection.CreateCommand())
                        {
                            // The same command object is reused later for the routing-table
                            // updates, so this transaction and the parameters added below carry
                            // over to those statements.
                            command.Transaction = transaction;
                            // The WHERE clause matches on NetworkDeviceID alone. SystemID and
                            // FloorID are written, not matched, so this statement can move a
                            // device to another system or floor. The affected-row count is not
                            // checked, so an ID with no row leaves the table unchanged without
                            // raising an error.
                            command.CommandText =
                                "UPDATE NetworkDevices SET " +
                                "SystemID = @SystemID, FloorID = @FloorID, Identifier = @Identifier, " +
                                "DeviceType = @DeviceType, DeviceSubtype = @DeviceSubtype, AppMCUFirmwareVersion = @AppMCUFirmwareVersion, DevFirmwareVersion = @DevFirmwareVersion, ProductionLot = @ProductionLot, UniqueID = @UniqueID, UniqueIDString = @UniqueIDString, " +
                                "ExpanderNumber = @ExpanderNumber, VirtualAddress = @VirtualAddress, CurrentNetworkChannelA = @CurrentNetworkChannelA, CurrentNetworkChannelB = @CurrentNetworkChannelB, " +
                                "FieldChannelA = @FieldChannelA, FieldChannelB = @FieldChannelB, CurrentFieldChannelA = @CurrentFieldChannelA, CurrentFieldChannelB = @CurrentFieldChannelB, TamperConfiguration = @TamperConfiguration, PSUConfiguration = @PSUConfiguration, " +
                                "Parameter01 = @Parameter01, Parameter02 = @Parameter02, Parameter03 = @Parameter03, Parameter04 = @Parameter04, Parameter05 = @Parameter05, " +
                                "Parameter06 = @Parameter06, Parameter07 = @Parameter07, Parameter08 = @Parameter08, Parameter09 = @Parameter09, Parameter10 = @Parameter10, " +
                                "OffsetX = @OffsetX, OffsetY = @OffsetY, NeedProgramming = @NeedProgramming, Comment = @Comment, FCPNumber = @FCPNumber, FCPLoopNumber = @FCPLoopNumber, FCPZoneNumber = @FCPZoneNumber, " +
                                "OtherUniqueID = @OtherUniqueID, OtherUniqueIDString = @OtherUniqueIDString, OtherVirtualAddress = @OtherVirtualAddress, NeedRedundancyAlignment = @NeedRedundancyAlignment, ConnectWithPasspartout = @ConnectWithPasspartout " +
                                "WHERE NetworkDeviceID = @NetworkDeviceID";

                            // Parameters are bound by name, so the order in which they are added
                            // does not have to follow the column order. A FloorID without a value
                            // is sent as DBNull so the column receives SQL NULL.
                            command.Parameters.AddWithValue("@SystemID", device.SystemID);
                            if (device.FloorID.HasValue)
                                command.Parameters.AddWithValue("@FloorID", device.FloorID);
                            else
                                command.Parameters.AddWithValue("@FloorID", DBNull.Value);
                            command.Parameters.AddWithValue("@NetworkDeviceID", device.NetworkDeviceID);
                            command.Parameters.AddWithValue("@Identifier", device.Identifier);
                            command.Parameters.AddWithValue("@DeviceType", device.DeviceType);
                            command.Parameters.AddWithValue("@DeviceSubtype", device.DeviceSubtype);
                            command.Parameters.AddWithValue("@AppMCUFirmwareVersion", device.AppMCUFirmwareVersion.ToString(3));
                            command.Parameters.AddWithValue("@DevFirmwareVersion", device.DevFirmwareVersion.ToString(3));
                            command.Parameters.AddWithValue("@ProductionLot", device.ProductionLot.ToString());
                            command.Parameters.AddWithValue("@UniqueID", device.UniqueID);
                            // The unique ID is stored twice, as a number and as text from
                            // UniqueIDHelper, and this update keeps both columns in step.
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
                            // The Raw* properties are written as they stand, so tamper, PSU and
                            // parameter settings are not interpreted here.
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
                            // Both null and empty comments are stored as NULL, so an empty comment
                            // cannot be told apart from a missing one after it is saved.
                            if (string.IsNullOrEmpty(device.Comment))
                                command.Parameters.AddWithValue("@Comment", DBNull.Value);
                            else
                                command.Parameters.AddWithValue("@Comment", device.Comment);
                            // The FCP panel, loop and zone numbers are nullable, and each one
                            // without a value is stored as NULL.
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
                            // When redundancy is off, the partner ID, its text form and the
                            // partner address are cleared to NULL and the alignment flag is forced
                            // to false, whatever the model still holds. When redundancy is on, the
                            // model's partner values are written as they are.
                            if (device.IsRedundancyEnabled)
                            {
                                command.Parameters.AddWithValue("@OtherUniqueID", device.OtherUniqueID);
                                command.Parameters.AddWithValue("@OtherUniqueIDString", UniqueIDHelper.ToString(device.OtherUniqueID));
                                command.Parameters.AddWithValue("@OtherVirtualAddress", device.OtherVirtualAddress);
                                command.Parameters.AddWithValue("@NeedRedundancyAlignment", device.NeedRedundancyAlignment);
                            }
                            else
                            {
                                command.Parameters.AddWithValue("@OtherUniqueID", DBNull.Value);
                                command.Parameters.AddWithValue("@OtherUniqueIDString", DBNull.Value);
                                command.Parameters.AddWithValue("@OtherVirtualAddress", DBNull.Value);
                                command.Parameters.AddWithValue("@NeedRedundancyAlignment", false);
                            }
                            command.Parameters.AddWithValue("@ConnectWithPasspartout", device.ConnectWithPasspartout);
                            // This first execution writes the device row. The command is then
                            // repurposed for the routing rows below.
                            command.ExecuteNonQuery();

                            // Маршрутные таблицы.
                            command.Parameters.AddWithValue("@TableRowID", 0);
                            command.Parameters.AddWithValue("@HopA", DBNull.Value);
                            command.Parameters.AddWithValue("@HopB", DBNull.Value);
                            // The model's RoutingTable is indexed 0 to 15 while the database rows
                            // are numbered 1 to 16, so index 0 updates TableRowID 1 and index 15
                            // updates TableRowID 16. RoutingTable needs at least 16 entries. The
                            // routing rows must already exist, because UPDATE inserts nothing.
                            for (int tableRowID = 0; tableRowID < 16; tableRowID++)
                            {
                                // The text is the same on every pass; it replaces the device
                                // UPDATE that the command held before the loop.
                                command.CommandText = "UPDATE RoutingTables SET HopA = @HopA, HopB = @HopB WHERE NetworkDeviceID = @NetworkDeviceID AND TableRowID = @TableRowID";
                                command.Parameters["@TableRowID"].Value = tableRowID + 1;
                                // A hop without a value is written as NULL, so an empty route
                                // entry is stored as NULL rather than as a number.
                                if (device.RoutingTable[tableRowID].HopA.HasValue)
                                    command.Parameters["@HopA"].Value = device.RoutingTable[tableRowID].HopA;
                                else
                                    command.Parameters["@HopA"].Value = DBNull.Value;
                                if (device.RoutingTable[tableRowID].HopB.HasValue)
                                    command.Parameters["@HopB"].Value = device.RoutingTable[tableRowID].HopB;
                                else
                                    command.Parameters["@HopB"].Value = DBNull.Value;
                                command.ExecuteNonQuery();
                            }
                        }
                        // The commit is reached only after the device update and all sixteen
                        // routing updates have run without throwing.
                        transaction.Commit();
                    }
                    catch (SQLiteException e)
                    {
                        // Only SQLiteException is caught here. Any other exception thrown inside
                        // the try leaves the transaction uncommitted, and disposing the
                        // transaction then discards its changes.
                        transaction.Rollback();
                        throw e;
                    }
                    finally
                    {
                        // The connection is closed on every path, including after a rollback and
                        // rethrow.
                        connection.Close();
                    }
                }
            }
        }

        /// <summary>
        /// The delete runs without a transaction and matches only NetworkDeviceID. An ID with no
        /// row is a silent no-op.
        /// </summary>
        public void DeleteNetworkDevice(NetworkDeviceModel device)
        {
            Debug.Assert(device != null);
            string methodName = $"{nameof(SQLiteService)}.{nameof(DeleteNetworkDevice)}: SystemID={device.SystemID}, FloorID={device.FloorID}, NetworkDeviceID={device.NetworkDeviceID}";
            Debug.WriteLine(methodName);

            using (var connection = new SQLiteConnection(_connectionString))
            {
                connection.Open();
                using (var command = connection.CreateCommand())
                {
                    command.CommandText = "DELETE FROM NetworkDevices WHERE NetworkDeviceID = @NetworkDeviceID";
                    command.Parameters.AddWithValue("@NetworkDeviceID", device.NetworkDeviceID);
                    command.ExecuteNonQuery();
                }
                connection.Close();
            }
        }

        // ==== МЕТОДЫ ДЛЯ ДОЧЕРНИХ УСТРОЙСТВ (CHILD DEVICES) ====

        public int GetChildDevicesCount(SystemModel system)
        {
            // Counts every child device in the system, whatever its network device. It returns 0
            // when there are none.
            Debug.Assert(system != null);
            int count = 0;
            using (var connection = new SQLiteConnection(_connectionString))
            {
                connection.Open();
                using (var command = connection.CreateCommand())
                {
                    command.CommandText = "SELECT COUNT(*) " +
                        "FROM ChildDevices " +
                        "WHERE SystemID = @SystemID";
                    command.Parameters.AddWithValue("@SystemID", system.SystemID);
                    // COUNT(*) always yields one row, so ExecuteScalar returns a number here and
                    // never null. Convert.ToInt32 narrows the 64-bit count SQLite returns.
                    object result = command.ExecuteScalar();
                    count = Convert.ToInt32(result);
                }
                connection.Close();
            }
            return count;
        }

        public int GetChildDevicesCount(NetworkDeviceModel networkDevice)
        {
            Debug.Assert(networkDevice != null);
            int count = 0;
            using (var connection = new SQLiteConnection(_connectionString))
            {
                connection.Open();
                using (var command = connection.CreateCommand())
                {
                    // Narrows the count to one network device. SystemID is matched as well as
                    // NetworkDeviceID.
                    command.CommandText = "SELECT COUNT(*) " +
                        "FROM ChildDevices " +
                        "WHERE SystemID = @SystemID AND NetworkDeviceID = @NetworkDeviceID";
                    command.Parameters.AddWithValue("@SystemID", networkDevice.SystemID);
                    command.Parameters.AddWithValue("@NetworkDeviceID", networkDevice.NetworkDeviceID);
                    object result = command.ExecuteScalar();
                    count = Convert.ToInt32(result);
                }
                connection.Close();
            }
            return count;
        }

        /// <summary>
        /// Returns a fully built list rather than a lazy sequence, so the reader and connection are
        /// closed before the caller enumerates. The list is empty when the system has no child
        /// devices. There is no null assert here; a null system throws when system.SystemID is
        /// read.
        /// </summary>
        public IEnumerable<ChildDeviceModel> GetChildDevices(SystemModel system)
        {
            List<ChildDeviceModel> childDevices = new List<ChildDeviceModel>();
            using (var connection = new SQLiteConnection(_connectionString))
            {
                connection.Open();
                using (var command = connection.CreateCommand())
                {
                    command.CommandText = "SELECT FloorID, NetworkDeviceID, ChildDeviceID, " +
                        "Identifier, FirmwareVersion, ProductionLot, UniqueID, ExpanderNumber, DeviceNumber, LinkIndex, VirtualAddress, SupervisionPeriod, LinkFaultTimeout, " +
                        "LedConfiguration, TamperConfiguration, AlarmConfiguration, AutoShutdownPeriod, " +
                        "Parameter01, Parameter02, Parameter03, Parameter04, Parameter05, Parameter06, Parameter07, Parameter08, Parameter09, Parameter10, " +
                        "Parameter11, Parameter12, Parameter13, Parameter14, Parameter15, OffsetX, OffsetY, NeedLink, NeedUpdate, " +
                        "Comment, FCPZoneNumber, " +
                        "GUID FROM ChildDevices WHERE SystemID = @SystemID";
                    command.Parameters.AddWithValue("@SystemID", system.SystemID);
                    using (var reader = command.ExecuteReader())
                    {
                        if (reader.HasRows)
                        {
                            while (reader.Read())
                            {
                                // Типизируем и создает дочернее устройство,
                                DeviceIdentifier deviceIdentifier = (DeviceIdentifier)Convert.ToUInt32(reader["Identifier"]);
                                ChildDeviceModel childDevice = ChildDeviceModelHelper.CreateDevice(system, deviceIdentifier, _oemVariant);
                                // Задаются значения свойств, которые всегда есть.
                                int childDeviceID = Convert.ToInt32(reader["ChildDeviceID"]);
                                childDevice.ChildDeviceID = childDeviceID;
                                // FloorID and NetworkDeviceID are nullable columns. On NULL the
                                // model keeps whatever value CreateDevice gave it.
                                if (!Convert.IsDBNull(reader["FloorID"]))
                                    childDevice.FloorID = Convert.ToInt32(reader["FloorID"]);
                            	if (!Convert.IsDBNull(reader["NetworkDeviceID"]))
                                	childDevice.NetworkDeviceID = Convert.ToInt32(reader["NetworkDeviceID"]);
                                // Firmware versions are stored as text and parsed back into
                                // System.Version. A NULL column becomes an empty string, which
                                // System.Version rejects with ArgumentException, and malformed
                                // text is rejected the same way.
                                string firmwareVersion = Convert.ToString(reader["FirmwareVersion"]);
                                childDevice.FirmwareVersion = new System.Version(firmwareVersion);
                                string productionLot = Convert.ToString(reader["ProductionLot"]);
                                childDevice.ProductionLot = new ProductionLot(productionLot);
                                // Required columns are converted without a NULL check.
                                // Convert.ToByte and its siblings throw InvalidCastException on
                                // DBNull, and OverflowException when a stored value does not fit,
                                // such as 300 in a byte.
                                childDevice.UniqueID = Convert.ToUInt64(reader["UniqueID"]);
                                // ExpanderNumber and DeviceNumber may be NULL in storage and are
                                // left unset on the model in that case.
                                if (!Convert.IsDBNull(reader["ExpanderNumber"]))
                                    childDevice.ExpanderNumber = Convert.ToByte(reader["ExpanderNumber"]);
                                if (!Convert.IsDBNull(reader["DeviceNumber"]))
                                    childDevice.DeviceNumber = Convert.ToByte(reader["DeviceNumber"]);
                                childDevice.LinkIndex = Convert.ToByte(reader["LinkIndex"]);
                                childDevice.VirtualAddress = Convert.ToUInt16(reader["VirtualAddress"]);
                                childDevice.SupervisionPeriod = Convert.ToByte(reader["SupervisionPeriod"]);
                                childDevice.LinkFaultTimeout = Convert.ToByte(reader["LinkFaultTimeout"]);
                                // The Raw* configuration and parameter values are copied as bytes
                                // without interpretation, which mirrors how the network device
                                // update writes its own Raw* fields.
                                childDevice.RawLedConfiguration = Convert.ToByte(reader["LedConfiguration"]);
                                childDevice.RawTamperConfiguration = Convert.ToByte(reader["TamperConfiguration"]);
                                childDevice.RawAlarmConfiguration = Convert.ToByte(reader["AlarmConfiguration"]);
                                childDevice.AutoShutdownPeriod = Convert.ToByte(reader["AutoShutdownPeriod"]);
                                childDevice.RawParameter01 = Convert.ToByte(reader["Parameter01"]);
                                childDevice.RawParameter02 = Convert.ToByte(reader["Parameter02"]);
                                childDevice.RawParameter03 = Convert.ToByte(reader["Parameter03"]);
                                childDevice.RawParameter04 = Convert.ToByte(reader["Parameter04"]);
                                childDevice.RawParameter05 = Convert.ToByte(reader["Parameter05"]);
                                childDevice.RawParameter06 = Convert.ToByte(reader["Parameter06"]);
                                childDevice.RawParameter07 = Convert.ToByte(reader["Parameter07"]);
                                childDevice.RawParameter08 = Convert.ToByte(reader["Parameter08"]);
                                childDevice.RawParameter09 = Convert.ToByte(reader["Parameter09"]);
                                childDevice.RawParameter10 = Convert.ToByte(reader["Parameter10"]);
                                childDevice.RawParameter11 = Convert.ToByte(reader["Parameter11"]);
                                childDevice.RawParameter12 = Convert.ToByte(reader["Parameter12"]);
                                childDevice.RawParameter13 = Convert.ToByte(reader["Parameter13"]);
                                childDevice.RawParameter14 = Convert.ToByte(reader["Parameter14"]);
                                childDevice.RawParameter15 = Convert.ToByte(reader["Parameter15"]);
                                childDevice.OffsetX = Convert.ToDouble(reader["OffsetX"]);
                                childDevice.OffsetY = Convert.ToDouble(reader["OffsetY"]);
                                // SQLite stores these flags as integers, and Convert.ToBoolean
                                // maps 0 to false and any other value to true.
                                childDevice.NeedLink = Convert.ToBoolean(reader["NeedLink"]);
                                childDevice.NeedUpdate = Convert.ToBoolean(reader["NeedUpdate"]);
                                // Задаются значения опциональных свойств.
                                if (!Convert.IsDBNull(reader["Comment"]))
                                    childDevice.Comment = Convert.ToString(reader["Comment"]);
                                if (!Convert.IsDBNull(reader["FCPZoneNumber"]))
                                    childDevice.FCPZoneNumber = Convert.ToUInt16(reader["FCPZoneNumber"]);
                                // The GUID is set only when the column holds a blob. NULL or any
                                // other stored type leaves the model's GUID unchanged. new
                                // Guid(byte[]) throws ArgumentException unless the array is
                                // exactly 16 bytes long.
                                if (reader["GUID"] is byte[] guidArray)
                                    childDevice.GUID = new Guid(guidArray);
                                // Сохраняется созданное устройство в список дочерних устройств.
                                childDevices.Add(childDevice);
                            }
                        }
                    }
                }
                connection.Close();
            }
            return childDevices;
        }

        /// <summary>
        /// Returns the lowest device number from 1 to 32 not yet used by a child of this network
        /// device, or throws when all 32 are taken.
        /// </summary>
        public byte GetFirstAvailableChildDeviceNumber(NetworkDeviceModel networkDevice)
        {
            byte? firstAvailableChildDeviceNumber = null;
            Debug.Assert(networkDevice != null);
            using (var connection = new SQLiteConnection(_connectionString))
            {
                connection.Open();
                using (var command = connection.CreateCommand())
                {
                    // Only this network device's children within its system are considered, so
                    // numbers are unique per network device and not per system.
                    command.CommandText = "SELECT DeviceNumber FROM ChildDevices WHERE SystemID = @SystemID AND NetworkDeviceID = @NetworkDeviceID ORDER BY DeviceNumber";
                    command.Parameters.AddWithValue("@SystemID", networkDevice.SystemID);
                    command.Parameters.AddWithValue("@NetworkDeviceID", networkDevice.NetworkDeviceID);
                    using (var reader = command.ExecuteReader())
                    {
                        // With no child rows at all, the else branch below returns 1 directly.
                        if (reader.HasRows)
                        {
                            List<byte> existingNumbers = new List<byte>();
                            while (reader.Read())
                            {
                                // Rows with a NULL DeviceNumber are skipped and do not occupy any
                                // number.
                                if (Convert.IsDBNull(reader["DeviceNumber"]))
                                    continue;
                                byte deviceNumber = Convert.ToByte(reader["DeviceNumber"]);
                                existingNumbers.Add(deviceNumber);
                            }
                            // The scan tests each candidate against the collected numbers, so
                            // stored numbers outside 1 to 32, such as 0, never block a candidate.
                            // For existing numbers {1, 2, 4} the loop stops at 3; for {2, 3} it
                            // stops at 1. The bound 32 keeps the byte counter from wrapping.
                            for (byte number = 1; number <= 32; number++)
                            {
                                if (!existingNumbers.Contains(number))
                                {
                                    firstAvailableChildDeviceNumber = number;
                                    break;
                                }
                            }
                            // All 32 numbers are in use. The message goes through the gettext
                            // catalog so it can be localized.
                            if (!firstAvailableChildDeviceNumber.HasValue)
                                throw new Exception(GettextHelper.Catalog.GetString("Network device is full"));
                        }
                        else
                        {
                            // If rows exist but every DeviceNumber is NULL, the list stays empty
                            // and the scan above also yields 1.
                            firstAvailableChildDeviceNumber = 1;
                        }
                    }
                }
                connection.Close();
            }
            // .Value cannot fail here, because every path above either assigns a number or throws.
            return firstAvailableChildDeviceNumber.Value;
        }
    } // SQLiteService.
} // GalraDor.TaurusConfigurator.Services.
