/*
 * Reads link-quality records from a SQLite log database opened in WAL mode, covering the
 * NetworkLinkQuality, NetworkDeviceLinkQuality and ChildDeviceLinkQuality tables. Open must
 * succeed before any query, because every query method checks the connection and throws
 * SQLiteException when it is missing. Epoch and timestamp queries are built once on the shared
 * connection, cached in fields and rebound with new parameter values per call, while range and
 * processor queries use a throwaway command. Row-to-object mapping is shared between the
 * list-returning readers and the processor-driven methods; the latter stream rows to the processor
 * instead of collecting them.
 */
namespace GalraDor.TaurusConfigurator.Services.Logging
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Data;
    using System.Data.SQLite;

    public class SQLiteLogFileReader : ILogFileReader
    {
        /// <summary>
        /// Null until Open succeeds and again after Close; each query method treats a null here as
        /// "not opened".
        /// </summary>
        private SQLiteConnection _connection = null;

        /// <summary>
        /// Commands are created lazily on first use and tied to _connection. The TryClose helpers
        /// dispose them and reset them to null, so after Close and a new Open they are rebuilt on
        /// the new connection rather than reused on a closed one.
        /// </summary>
        private SQLiteCommand _selectChildDeviceCommonEpochCommand = null;
        private SQLiteCommand _selectChildDeviceEpochCommand = null;
        private SQLiteCommand _selectChildDeviceByTimestampCommand = null;
        private SQLiteCommand _selectChildDeviceByEpochCommand = null;
        private SQLiteCommand _selectNetworkEpochCommand = null;
        private SQLiteCommand _selectNetworkByEpochCommand = null;

        // NetworkDeviceLinkQuality
        private SQLiteCommand _selectNetworkDeviceCommonEpochCommand = null;
        private SQLiteCommand _selectNetworkDeviceEpochCommand = null;
        private SQLiteCommand _selectNetworkDeviceByTimestampCommand = null;
        private SQLiteCommand _selectNetworkDeviceByEpochCommand = null;

        internal SQLiteLogFileReader()
        {
        }

        public void Open(string logFilePath)
        {
            // Checked up front because SQLite opens a missing path by creating an empty database.
            // The exception carries only the file name, not the directory.
            if (!File.Exists(logFilePath))
            {
                string fileName = Path.GetFileName(logFilePath);
                throw new FileNotFoundException("Log file not found", fileName);
            }

            // Version 3 selects the SQLite 3 format. WAL journal mode lets this reader query the
            // file while another connection writes to it.
            var builder = new SQLiteConnectionStringBuilder
            {
                DataSource = logFilePath,
                Version = 3,
                JournalMode = SQLiteJournalModeEnum.Wal,
            };

            var connectionString = builder.ToString();

            // The connection stays open for the reader's lifetime and is shared by every cached
            // and throwaway command.
            _connection = new SQLiteConnection(connectionString);
            _connection.Open();
        }

        /// <summary>
        /// Commands are disposed before the connection they were created on. Every step is guarded
        /// by a null check, so calling Close twice, or before Open, does nothing further.
        /// </summary>
        public void Close()
        {
            TryCloseNetworkDeviceCommands();
            TryCloseChildDeviceCommands();
            TryCloseNetworkCommands();
            if (_connection != null)
            {
                _connection.Close();
                _connection.Dispose();
                _connection = null;
            }
        }

        /// <summary>
        /// Disposing is the same as Close, so a using block around the reader closes the connection
        /// and all cached commands.
        /// </summary>
        public void Dispose() => Close();

        /// <summary>
        /// Disposes and clears each cached child-device command, skipping any that were never
        /// created.
        /// </summary>
        private void TryCloseChildDeviceCommands()
        {
            if (_selectChildDeviceCommonEpochCommand != null)
            {
                _selectChildDeviceCommonEpochCommand.Dispose();
                _selectChildDeviceCommonEpochCommand = null;
            }

            if (_selectChildDeviceEpochCommand != null)
            {
                _selectChildDeviceEpochCommand.Dispose();
                _selectChildDeviceEpochCommand = null;
            }

            if (_selectChildDeviceByTimestampCommand != null)
            {
                _selectChildDeviceByTimestampCommand.Dispose();
                _selectChildDeviceByTimestampCommand = null;
            }

            if (_selectChildDeviceByEpochCommand != null)
            {
                _selectChildDeviceByEpochCommand.Dispose();
                _selectChildDeviceByEpochCommand = null;
            }
        }

        /// <summary>
        /// Matches one expander and device within an inclusive epoch range: startEpoch 5 and
        /// endEpoch 7 return rows of epochs 5, 6 and 7, ordered by timestamp. If startEpoch is
        /// greater than endEpoch, BETWEEN matches nothing and an empty list is returned.
        /// </summary>
        public IEnumerable<ChildDeviceLinkQualityLogEntry> ReadChildDeviceLinkQualityEntries(byte expanderNumber, byte deviceNumber, int startEpoch, int endEpoch)
        {
            if (_connection == null)
            {
                throw new SQLiteException("Log file not opened");
            }

            IEnumerable<ChildDeviceLinkQualityLogEntry> result;
            using (var command = _connection.CreateCommand())
            {
                command.CommandText = "SELECT * FROM ChildDeviceLinkQuality WHERE ExpanderNumber = @ExpanderNumber AND DeviceNumber = @DeviceNumber AND Epoch BETWEEN @StartEpoch AND @EndEpoch ORDER BY Timestamp";
                command.Parameters.AddWithValue("@ExpanderNumber", expanderNumber);
                command.Parameters.AddWithValue("@DeviceNumber", deviceNumber);
                command.Parameters.AddWithValue("@StartEpoch", startEpoch);
                command.Parameters.AddWithValue("@EndEpoch", endEpoch);

                // The entries are read fully into a list here, before the using block disposes the
                // command, so the result stays usable after this method returns.
                result = GetChildDeviceEntries(command);
            }

            return result;
        }

        /// <summary>
        /// Returns only rows strictly newer than lastTimestamp. Passing the timestamp of the newest
        /// entry already held therefore fetches just the entries added since, without repeating
        /// that one.
        /// </summary>
        public IEnumerable<ChildDeviceLinkQualityLogEntry> ReadLastChildDeviceLinkQualityEntries(byte expanderNumber, byte deviceNumber, DateTime lastTimestamp)
        {
            if (_connection == null)
            {
                throw new SQLiteException("Log file not opened");
            }

            // Built once and reused; later calls only replace the three parameter values.
            if (_selectChildDeviceByTimestampCommand == null)
            {
                _selectChildDeviceByTimestampCommand = _connection.CreateCommand();
                _selectChildDeviceByTimestampCommand.CommandText = "SELECT * FROM ChildDeviceLinkQuality WHERE ExpanderNumber = @ExpanderNumber AND DeviceNumber = @DeviceNumber AND Timestamp > @LastTimestamp ORDER BY Timestamp";
                _selectChildDeviceByTimestampCommand.Parameters.Add("@ExpanderNumber", DbType.Byte);
                _selectChildDeviceByTimestampCommand.Parameters.Add("@DeviceNumber", DbType.Byte);
                _selectChildDeviceByTimestampCommand.Parameters.Add("@LastTimestamp", DbType.DateTime);
            }

            _selectChildDeviceByTimestampCommand.Parameters["@ExpanderNumber"].Value = expanderNumber;
            _selectChildDeviceByTimestampCommand.Parameters["@DeviceNumber"].Value = deviceNumber;
            _selectChildDeviceByTimestampCommand.Parameters["@LastTimestamp"].Value = lastTimestamp;

            IEnumerable<ChildDeviceLinkQualityLogEntry> result = GetChildDeviceEntries(_selectChildDeviceByTimestampCommand);
            return result;
        }

        /// <summary>
        /// Finds the highest epoch holding at least expectedOccurrencies rows, counted across all
        /// expanders and devices. For example, if epoch 8 has 2 rows, epoch 7 has 3 and the
        /// argument is 3, HAVING drops epoch 8 and the descending order puts 7 first, so 7 is
        /// returned. If no epoch qualifies, the result stays 0.
        /// </summary>
        public int ReadLastValidChildDeviceLinkQualityCommonEpoch(int expectedOccurrencies)
        {
            int result = 0;
            if (_connection == null)
            {
                throw new SQLiteException("Log file not opened");
            }

            if (_selectChildDeviceCommonEpochCommand == null)
            {
                _selectChildDeviceCommonEpochCommand = _connection.CreateCommand();
                _selectChildDeviceCommonEpochCommand.CommandText = "SELECT Epoch, COUNT(*) AS Occurrencies FROM ChildDeviceLinkQuality GROUP BY Epoch HAVING Occurrencies >= @ExpectedOccurrencies ORDER BY Epoch DESC";
                _selectChildDeviceCommonEpochCommand.Parameters.Add("@ExpectedOccurrencies", DbType.Int32);
            }

            _selectChildDeviceCommonEpochCommand.Parameters["@ExpectedOccurrencies"].Value = expectedOccurrencies;
            using (SQLiteDataReader reader = _selectChildDeviceCommonEpochCommand.ExecuteReader())
            {
                // Only the first row is read, since the query sorts qualifying epochs from highest
                // down.
                if (reader.Read())
                {
                    result = Convert.ToInt32(reader["Epoch"]);
                }
            }

            return result;
        }

        /// <summary>
        /// Returns the highest epoch logged for one expander and device pair, whatever its row
        /// count.
        /// </summary>
        public int ReadLastValidChildDeviceLinkQualityEpoch(byte expanderNumber, byte deviceNumber)
        {
            int result = 0;
            if (_connection == null)
            {
                throw new SQLiteException("Log file not opened");
            }

            if (_selectChildDeviceEpochCommand == null)
            {
                _selectChildDeviceEpochCommand = _connection.CreateCommand();
                _selectChildDeviceEpochCommand.CommandText = "SELECT MAX(Epoch) AS Epoch FROM ChildDeviceLinkQuality WHERE ExpanderNumber = @ExpanderNumber AND DeviceNumber = @DeviceNumber";
                _selectChildDeviceEpochCommand.Parameters.Add("@ExpanderNumber", DbType.Int32);
                _selectChildDeviceEpochCommand.Parameters.Add("@DeviceNumber", DbType.Int32);
            }

            _selectChildDeviceEpochCommand.Parameters["@ExpanderNumber"].Value = expanderNumber;
            _selectChildDeviceEpochCommand.Parameters["@DeviceNumber"].Value = deviceNumber;
            // MAX over no matching rows still returns one row holding NULL, which leaves the
            // result at 0, so an unknown device yields 0 rather than throwing.
            using (SQLiteDataReader reader = _selectChildDeviceEpochCommand.ExecuteReader())
            {
                if (reader.Read() && !Convert.IsDBNull(reader["Epoch"]))
                {
                    result = Convert.ToInt32(reader["Epoch"]);
                }
            }

            return result;
        }

        /// <summary>
        /// Runs the given command and maps every row into a list, so the entries remain valid after
        /// the reader and command are disposed. No matching rows yields an empty list.
        /// </summary>
        private IEnumerable<ChildDeviceLinkQualityLogEntry> GetChildDeviceEntries(SQLiteCommand command)
        {
            Debug.Assert(_connection != null);
            Debug.Assert(command != null);

            List<ChildDeviceLinkQualityLogEntry> result = new List<ChildDeviceLinkQualityLogEntry>();
            using (SQLiteDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    ChildDeviceLinkQualityLogEntry entry = CreateChildDeviceLinkQualityLogEntry(reader);
                    result.Add(entry);
                }
            }

            return result;
        }

        /// <summary>
        /// Every column here is required. A NULL in any of them makes the conversion throw, and a
        /// stored RSSI or noise value outside -128..127 makes Convert.ToSByte throw
        /// OverflowException.
        /// </summary>
        private ChildDeviceLinkQualityLogEntry CreateChildDeviceLinkQualityLogEntry(SQLiteDataReader reader)
        {
            Debug.Assert(reader != null);

            ChildDeviceLinkQualityLogEntry entry = new ChildDeviceLinkQualityLogEntry
            {
                Timestamp = Convert.ToDateTime(reader["Timestamp"]),
                Epoch = Convert.ToInt32(reader["Epoch"]),
                ExpanderNumber = Convert.ToByte(reader["ExpanderNumber"]),
                DeviceNumber = Convert.ToByte(reader["DeviceNumber"]),
                RSSI = Convert.ToSByte(reader["RSSI"]),
                BackgroundNoise_ChannelA = Convert.ToSByte(reader["BackgroundNoise_ChannelA"]),
                BackgroundNoise_ChannelB = Convert.ToSByte(reader["BackgroundNoise_ChannelB"]),
            };

            return entry;
        }

        /// <summary>
        /// Disposes and clears the cached network-link commands, skipping any that were never
        /// created.
        /// </summary>
        private void TryCloseNetworkCommands()
        {
            if (_selectNetworkEpochCommand != null)
            {
                _selectNetworkEpochCommand.Dispose();
                _selectNetworkEpochCommand = null;
            }

            if (_selectNetworkByEpochCommand != null)
            {
                _selectNetworkByEpochCommand.Dispose();
                _selectNetworkByEpochCommand = null;
            }
        }

        /// <summary>
        /// Streams NetworkLinkQuality rows to the processor one at a time while the reader is open,
        /// instead of building a list. The epoch range comes from the processor's StartEpoch and
        /// EndEpoch, and both bounds are inclusive.
        /// </summary>
        public void ProcessNetworkLinkQualityEntries(IEnumerable<byte> expanderNumbers, ILogEntryProcessor<NetworkLinkQualityLogEntry> processor)
        {
            if (_connection == null)
            {
                throw new SQLiteException("Log file not opened");
            }

            if (expanderNumbers == null)
            {
                throw new ArgumentNullException(nameof(expanderNumbers));
            }

            if (processor == null)
            {
                throw new ArgumentNullException(nameof(processor));
            }

            // An empty expander set is treated as expander 1 alone.
            if (expanderNumbers.Count() == 0)
            {
                expanderNumbers = new byte[] { 1 };
            }

            using (SQLiteCommand command = _connection.CreateCommand())
            {
                // The byte values are written straight into the SQL text as an IN list, so { 1, 3
                // } becomes "1, 3"; only the epoch bounds are bound as parameters.
                string expanders = string.Join(", ", expanderNumbers);
                // Ordering by expander first and then by timestamp hands the processor each
                // expander's entries as one contiguous, time-ordered run.
                command.CommandText = "SELECT * FROM NetworkLinkQuality WHERE ExpanderNumber IN ( " + expanders + " ) AND Epoch BETWEEN @StartEpoch AND @EndEpoch ORDER BY ExpanderNumber, Timestamp";
                command.Parameters.AddWithValue("@StartEpoch", processor.StartEpoch);
                command.Parameters.AddWithValue("@EndEpoch", processor.EndEpoch);

                using (SQLiteDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        NetworkLinkQualityLogEntry entry = CreateNetworkLinkEntry(reader);

                        processor.ProcessEntry(entry);
                    }
                }
            }
        }

        /// <summary>
        /// Same rule as the child-device common epoch, applied to NetworkLinkQuality: the highest
        /// epoch with at least expectedOccurrencies rows, or 0 when none qualifies.
        /// </summary>
        public int ReadLastValidNetworkLinkQualityEpoch(int expectedOccurrencies)
        {
            int result = 0;
            if (_connection == null)
            {
                throw new SQLiteException("Log file not opened");
            }

            if (_selectNetworkEpochCommand == null)
            {
                _selectNetworkEpochCommand = _connection.CreateCommand();
                _selectNetworkEpochCommand.CommandText = "SELECT Epoch, COUNT(*) AS Occurrencies FROM NetworkLinkQuality GROUP BY Epoch HAVING Occurrencies >= @ExpectedOccurrencies ORDER BY Epoch DESC";
                _selectNetworkEpochCommand.Parameters.Add("@ExpectedOccurrencies", DbType.Int32);
            }

            _selectNetworkEpochCommand.Parameters["@ExpectedOccurrencies"].Value = expectedOccurrencies;
            using (SQLiteDataReader reader = _selectNetworkEpochCommand.ExecuteReader())
            {
                if (reader.Read())
                {
                    result = Convert.ToInt32(reader["Epoch"]);
                }
            }

            return result;
        }

        /// <summary>
        /// Timestamp, Epoch and ExpanderNumber are required. Each of the sixteen per-expander RSSI
        /// columns may be NULL, in which case that property is left as the entry was constructed.
        /// </summary>
        private NetworkLinkQualityLogEntry CreateNetworkLinkEntry(SQLiteDataReader reader)
        {
            Debug.Assert(reader != null);

            NetworkLinkQualityLogEntry entry = new NetworkLinkQualityLogEntry
            {
                Timestamp = Convert.ToDateTime(reader["Timestamp"]),
                Epoch = Convert.ToInt32(reader["Epoch"]),
                ExpanderNumber = Convert.ToByte(reader["ExpanderNumber"]),
            };

            // Each RSSI column is tested for DBNull first, because Convert.ToSByte cannot convert
            // a NULL value.
            if (!Convert.IsDBNull(reader["RSSI_Expander_01"]))
                entry.RSSI_Expander_01 = Convert.ToSByte(reader["RSSI_Expander_01"]);

            if (!Convert.IsDBNull(reader["RSSI_Expander_02"]))
                entry.RSSI_Expander_02 = Convert.ToSByte(reader["RSSI_Expander_02"]);

            if (!Convert.IsDBNull(reader["RSSI_Expander_03"]))
                entry.RSSI_Expander_03 = Convert.ToSByte(reader["RSSI_Expander_03"]);

            if (!Convert.IsDBNull(reader["RSSI_Expander_04"]))
                entry.RSSI_Expander_04 = Convert.ToSByte(reader["RSSI_Expander_04"]);

            if (!Convert.IsDBNull(reader["RSSI_Expander_05"]))
                entry.RSSI_Expander_05 = Convert.ToSByte(reader["RSSI_Expander_05"]);

            if (!Convert.IsDBNull(reader["RSSI_Expander_06"]))
                entry.RSSI_Expander_06 = Convert.ToSByte(reader["RSSI_Expander_06"]);

            if (!Convert.IsDBNull(reader["RSSI_Expander_07"]))
                entry.RSSI_Expander_07 = Convert.ToSByte(reader["RSSI_Expander_07"]);

            if (!Convert.IsDBNull(reader["RSSI_Expander_08"]))
                entry.RSSI_Expander_08 = Convert.ToSByte(reader["RSSI_Expander_08"]);

            if (!Convert.IsDBNull(reader["RSSI_Expander_09"]))
                entry.RSSI_Expander_09 = Convert.ToSByte(reader["RSSI_Expander_09"]);

            if (!Convert.IsDBNull(reader["RSSI_Expander_10"]))
                entry.RSSI_Expander_10 = Convert.ToSByte(reader["RSSI_Expander_10"]);

            if (!Convert.IsDBNull(reader["RSSI_Expander_11"]))
                entry.RSSI_Expander_11 = Convert.ToSByte(reader["RSSI_Expander_11"]);

            if (!Convert.IsDBNull(reader["RSSI_Expander_12"]))
                entry.RSSI_Expander_12 = Convert.ToSByte(reader["RSSI_Expander_12"]);

            if (!Convert.IsDBNull(reader["RSSI_Expander_13"]))
                entry.RSSI_Expander_13 = Convert.ToSByte(reader["RSSI_Expander_13"]);

            if (!Convert.IsDBNull(reader["RSSI_Expander_14"]))
                entry.RSSI_Expander_14 = Convert.ToSByte(reader["RSSI_Expander_14"]);

            if (!Convert.IsDBNull(reader["RSSI_Expander_15"]))
                entry.RSSI_Expander_15 = Convert.ToSByte(reader["RSSI_Expander_15"]);

            if (!Convert.IsDBNull(reader["RSSI_Expander_16"]))
                entry.RSSI_Expander_16 = Convert.ToSByte(reader["RSSI_Expander_16"]);

            return entry;
        }

        /// <summary>
        /// Disposes and clears each cached network-device command, skipping any that were never
        /// created.
        /// </summary>
        private void TryCloseNetworkDeviceCommands()
        {
            if (_selectNetworkDeviceCommonEpochCommand != null)
            {
                _selectNetworkDeviceCommonEpochCommand.Dispose();
                _selectNetworkDeviceCommonEpochCommand = null;
            }
            if (_selectNetworkDeviceEpochCommand != null)
            {
                _selectNetworkDeviceEpochCommand.Dispose();
                _selectNetworkDeviceEpochCommand = null;
            }

            if (_selectNetworkDeviceByTimestampCommand != null)
            {
                _selectNetworkDeviceByTimestampCommand.Dispose();
                _selectNetworkDeviceByTimestampCommand = null;
            }

            if (_selectNetworkDeviceByEpochCommand != null)
            {
                _selectNetworkDeviceByEpochCommand.Dispose();
                _selectNetworkDeviceByEpochCommand = null;
            }
        }

        /// <summary>
        /// Works like the child-device range read but filters by expander only. Epoch bounds are
        /// inclusive, rows come back ordered by timestamp, and the result is a fully built list.
        /// </summary>
        public IEnumerable<NetworkDeviceLinkQualityLogEntry> ReadNetworkDeviceLinkQualityEntries(byte expanderNumber, int startEpoch, int endEpoch)
        {
            if (_connection == null)
            {
                throw new SQLiteException("Log file not opened");
            }

            IEnumerable<NetworkDeviceLinkQualityLogEntry> result;
            using (var command = _connection.CreateCommand())
            {
                command.CommandText = "SELECT * FROM NetworkDeviceLinkQuality WHERE ExpanderNumber = @ExpanderNumber AND Epoch BETWEEN @StartEpoch AND @EndEpoch ORDER BY Timestamp";
                command.Parameters.AddWithValue("@ExpanderNumber", expanderNumber);
                command.Parameters.AddWithValue("@StartEpoch", startEpoch);
                command.Parameters.AddWithValue("@EndEpoch", endEpoch);

                result = GetNetworkDeviceEntries(command);
            }

            return result;
        }

        /// <summary>
        /// Unlike the network-link variant, rows are ordered by timestamp alone, so entries from
        /// different expanders arrive interleaved in time order.
        /// </summary>
        public void ProcessNetworkDeviceLinkQualityEntries(IEnumerable<byte> expanderNumbers, ILogEntryProcessor<NetworkDeviceLinkQualityLogEntry> processor)
        {
            if (_connection == null)
            {
                throw new SQLiteException("Log file not opened");
            }

            if (expanderNumbers == null)
            {
                throw new ArgumentNullException(nameof(expanderNumbers));
            }

            if (processor == null)
            {
                throw new ArgumentNullException(nameof(processor));
            }

            // An empty expander set is treated as expander 1 alone, matching
            // ProcessNetworkLinkQualityEntries.
            if (expanderNumbers.Count() == 0)
            {
                expanderNumbers = new byte[] { 1 };
            }

            using (SQLiteCommand command = _connection.CreateCommand())
            {
                string expanders = string.Join(", ", expanderNumbers);
                command.CommandText = "SELECT * FROM NetworkDeviceLinkQuality WHERE ExpanderNumber IN ( " + expanders + " ) AND Epoch BETWEEN @StartEpoch AND @EndEpoch ORDER BY Timestamp";
                command.Parameters.AddWithValue("@StartEpoch", processor.StartEpoch);
                command.Parameters.AddWithValue("@EndEpoch", processor.EndEpoch);

                using (SQLiteDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        NetworkDeviceLinkQualityLogEntry entry = CreateNetworkDeviceEntry(reader);

                        processor.ProcessEntry(entry);
                    }
                }
            }
        }

        /// <summary>
        /// Fetches entries for one expander that are strictly newer than lastTimestamp, using a
        /// command cached on first use and rebound on each call.
        /// </summary>
        public IEnumerable<NetworkDeviceLinkQualityLogEntry> ReadLastNetworkDeviceLinkQualityEntries(byte expanderNumber, DateTime lastTimestamp)
        {
            if (_connection == null)
            {
                throw new SQLiteException("Log file not opened");
            }

            if (_selectNetworkDeviceByTimestampCommand == null)
            {
                _selectNetworkDeviceByTimestampCommand = _connection.CreateCommand();
                _selectNetworkDeviceByTimestampCommand.CommandText = "SELECT * FROM NetworkDeviceLinkQuality WHERE ExpanderNumber = @ExpanderNumber AND Timestamp > @LastTimestamp ORDER BY Timestamp";
                _selectNetworkDeviceByTimestampCommand.Parameters.Add("@ExpanderNumber", DbType.Byte);
                _selectNetworkDeviceByTimestampCommand.Parameters.Add("@LastTimestamp", DbType.DateTime);
            }

            _selectNetworkDeviceByTimestampCommand.Parameters["@ExpanderNumber"].Value = expanderNumber;
            _selectNetworkDeviceByTimestampCommand.Parameters["@LastTimestamp"].Value = lastTimestamp;

            IEnumerable<NetworkDeviceLinkQualityLogEntry> result = GetNetworkDeviceEntries(_selectNetworkDeviceByTimestampCommand);
            return result;
        }

        /// <summary>
        /// Counts rows per epoch across all expanders in NetworkDeviceLinkQuality and returns the
        /// highest epoch reaching expectedOccurrencies, or 0 when none does.
        /// </summary>
        public int ReadLastValidNetworkDeviceLinkQualityCommonEpoch(int expectedOccurrencies)
        {
            int result = 0;
            if (_connection == null)
            {
                throw new SQLiteException("Log file not opened");
            }

            if (_selectNetworkDeviceCommonEpochCommand == null)
            {
                _selectNetworkDeviceCommonEpochCommand = _connection.CreateCommand();
                _selectNetworkDeviceCommonEpochCommand.CommandText = "SELECT Epoch, COUNT(*) AS Occurrencies FROM NetworkDeviceLinkQuality GROUP BY Epoch HAVING Occurrencies >= @ExpectedOccurrencies ORDER BY Epoch DESC";
                _selectNetworkDeviceCommonEpochCommand.Parameters.Add("@ExpectedOccurrencies", DbType.Int32);
            }

            _selectNetworkDeviceCommonEpochCommand.Parameters["@ExpectedOccurrencies"].Value = expectedOccurrencies;
            using (SQLiteDataReader reader = _selectNetworkDeviceCommonEpochCommand.ExecuteReader())
            {
                if (reader.Read())
                {
                    result = Convert.ToInt32(reader["Epoch"]);
                }
            }

            return result;
        }

        /// <summary>
        /// Returns the highest epoch logged for one expander, regardless of how many rows that
        /// epoch has.
        /// </summary>
        public int ReadLastValidNetworkDeviceLinkQualityEpoch(byte expanderNumber)
        {
            int result = 0;
            if (_connection == null)
            {
                throw new SQLiteException("Log file not opened");
            }

            if (_selectNetworkDeviceEpochCommand == null)
            {
                _selectNetworkDeviceEpochCommand = _connection.CreateCommand();
                _selectNetworkDeviceEpochCommand.CommandText = "SELECT MAX(Epoch) AS Epoch FROM NetworkDeviceLinkQuality WHERE ExpanderNumber = @ExpanderNumber";
                _selectNetworkDeviceEpochCommand.Parameters.Add("@ExpanderNumber", DbType.Int32);
            }

            _selectNetworkDeviceEpochCommand.Parameters["@ExpanderNumber"].Value = expanderNumber;
            // As with child devices, no rows for the expander gives a NULL maximum, which leaves
            // the result at 0.
            using (SQLiteDataReader reader = _selectNetworkDeviceEpochCommand.ExecuteReader())
            {
                if (reader.Read() && !Convert.IsDBNull(reader["Epoch"]))
                {
                    result = Convert.ToInt32(reader["Epoch"]);
                }
            }

            return result;
        }

        /// <summary>
        /// Collects every row into a list before the reader is disposed, so callers can enumerate
        /// the result after a throwaway command is gone.
        /// </summary>
        private IEnumerable<NetworkDeviceLinkQualityLogEntry> GetNetworkDeviceEntries(SQLiteCommand command)
        {
            Debug.Assert(_connection != null);
            Debug.Assert(command != null);

            List<NetworkDeviceLinkQualityLogEntry> result = new List<NetworkDeviceLinkQualityLogEntry>();
            using (SQLiteDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    NetworkDeviceLinkQualityLogEntry entry = CreateNetworkDeviceEntry(reader);
                    result.Add(entry);
                }
            }

            return result;
        }

        /// <summary>
        /// The four background-noise columns are required and throw on NULL. The primary and
        /// secondary path expander numbers and RSSI values may be NULL, and such properties are
        /// then left unassigned.
        /// </summary>
        private NetworkDeviceLinkQualityLogEntry CreateNetworkDeviceEntry(SQLiteDataReader reader)
        {
            Debug.Assert(reader != null);

            NetworkDeviceLinkQualityLogEntry entry = new NetworkDeviceLinkQualityLogEntry
            {
                Timestamp = Convert.ToDateTime(reader["Timestamp"]),
                Epoch = Convert.ToInt32(reader["Epoch"]),
                ExpanderNumber = Convert.ToByte(reader["ExpanderNumber"]),
                BackgroundNoise_NetworkChannelA = Convert.ToSByte(reader["BackgroundNoise_NetworkChannelA"]),
                BackgroundNoise_NetworkChannelB = Convert.ToSByte(reader["BackgroundNoise_NetworkChannelB"]),
                BackgroundNoise_FieldChannelA = Convert.ToSByte(reader["BackgroundNoise_FieldChannelA"]),
                BackgroundNoise_FieldChannelB = Convert.ToSByte(reader["BackgroundNoise_FieldChannelB"]),
            };

            if (!Convert.IsDBNull(reader["ExpanderNumber_PrimaryPath"]))
                entry.ExpanderNumber_PrimaryPath = Convert.ToByte(reader["ExpanderNumber_PrimaryPath"]);

            if (!Convert.IsDBNull(reader["ExpanderNumber_SecondaryPath"]))
                entry.ExpanderNumber_SecondaryPath = Convert.ToByte(reader["ExpanderNumber_SecondaryPath"]);

            if (!Convert.IsDBNull(reader["RSSI_PrimaryPath"]))
                entry.RSSI_PrimaryPath = Convert.ToSByte(reader["RSSI_PrimaryPath"]);

            if (!Convert.IsDBNull(reader["RSSI_SecondaryPath"]))
                entry.RSSI_SecondaryPath = Convert.ToSByte(reader["RSSI_SecondaryPath"]);

            return entry;
        }
    }
}
