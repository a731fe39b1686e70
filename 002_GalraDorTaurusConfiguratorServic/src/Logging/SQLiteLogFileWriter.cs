/*
 * Writes timestamped link-quality and child-device samples into a newly created SQLite database
 * file, with one table per kind of record. Open deletes any file already at the path, creates a
 * new one, opens a connection in WAL journal mode with full sync, and creates four tables and
 * their timestamp indexes. Each Write method needs an open connection; on first use it builds and
 * caches a parameterized INSERT, then refills the parameters for every entry. Close, which Dispose
 * also calls, disposes the cached commands and then the connection, so the writer can be opened
 * again afterwards.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Data.SQLite;
using GalraDor.TaurusConfigurator.Data.ViewModels;

namespace GalraDor.TaurusConfigurator.Services.Logging
{
    /// <summary>
    /// A link-quality sample for a network device, written to the NetworkDeviceLinkQuality table.
    /// The four path properties are nullable and become NULL columns when unset. The four noise
    /// properties are not nullable because their columns are NOT NULL.
    /// </summary>
    public class NetworkDeviceLinkQualityLogEntry : NetworkDeviceLogEntry
    {
        public byte? ExpanderNumber_PrimaryPath { get; set; }
        public byte? ExpanderNumber_SecondaryPath { get; set; }
        public sbyte? RSSI_PrimaryPath { get; set; }
        public sbyte? RSSI_SecondaryPath { get; set; }
        public sbyte BackgroundNoise_NetworkChannelA { get; set; }
        public sbyte BackgroundNoise_NetworkChannelB { get; set; }
        public sbyte BackgroundNoise_FieldChannelA { get; set; }
        public sbyte BackgroundNoise_FieldChannelB { get; set; }


        /// <summary>
        /// Path fields start as null, so a sample with no path data is stored with NULL in those
        /// columns. The noise fields start at sbyte.MinValue (-128), so every NOT NULL noise column
        /// gets a value even if the caller never sets one.
        /// </summary>
        public NetworkDeviceLinkQualityLogEntry() : base()
        {
            ExpanderNumber_PrimaryPath = null;
            ExpanderNumber_SecondaryPath = null;
            RSSI_PrimaryPath = null;
            RSSI_SecondaryPath = null;
            BackgroundNoise_NetworkChannelA = -128;
            BackgroundNoise_NetworkChannelB = -128;
            BackgroundNoise_FieldChannelA = -128;
            BackgroundNoise_FieldChannelB = -128;
        }
    }

    public class SQLiteLogFileWriter : ILogFileWriter, IDisposable
    {
        /// <summary>
        /// Set by Open and cleared by Close. A null connection makes every Write method throw.
        /// </summary>
        private SQLiteConnection _connection = null;
        /// <summary>
        /// Each cached INSERT stays null until its Write method first runs. It is set back to null
        /// by Close, or after a failed insert, so the next write builds it again on the current
        /// connection.
        /// </summary>
        private SQLiteCommand _insertNetworkDeviceLinkQualityCommand = null;
        private SQLiteCommand _insertChildDeviceLinkQualityCommand = null;
        private SQLiteCommand _insertChildDeviceDataCommand = null;
        private SQLiteCommand _insertNetworkLinkQualityCommand = null;

        

        /// <summary>
        /// Internal, so only code in this assembly creates writers. The constructor does no work,
        /// and Open must run before any write.
        /// </summary>
        internal SQLiteLogFileWriter()
        {

        }
        

        public void Open(string logFilePath)
        {
            // The file is removed and the database is rebuilt empty because the CREATE TABLE
            // statements in CreateDatabase have no IF NOT EXISTS and would throw if the tables
            // were already there.
            if (File.Exists(logFilePath))
            {
                //Overwrite existing database file
                File.Delete(logFilePath);
            }
            
            SQLiteConnection.CreateFile(logFilePath);
            // Version 3 selects the SQLite 3 file format. WAL journaling lets readers open the
            // file while rows are being appended. Full synchronization makes SQLite flush to disk
            // at each commit, which favors durability over write speed.
            var connectionString = new SQLiteConnectionStringBuilder()
            {
                DataSource = logFilePath,
                Version = 3,
                JournalMode = SQLiteJournalModeEnum.Wal,
                SyncMode = SynchronizationModes.Full
            }.ToString();
            _connection = new SQLiteConnection(connectionString);
            _connection.Open();

            // Runs after the connection is open, because CreateDatabase issues its statements on
            // _connection.
            CreateDatabase();
        }

        

        /// <summary>
        /// Can be called repeatedly, because each field is nulled after disposal and is checked
        /// before use. The commands are disposed before the connection that created them. After
        /// Close, the Write methods throw until Open is called again.
        /// </summary>
        public void Close()
        {
            if (_insertNetworkDeviceLinkQualityCommand != null)
            {
                _insertNetworkDeviceLinkQualityCommand.Dispose();
                _insertNetworkDeviceLinkQualityCommand = null;
            }
            if (_insertChildDeviceLinkQualityCommand != null)
            {
                _insertChildDeviceLinkQualityCommand.Dispose();
                _insertChildDeviceLinkQualityCommand = null;
            }
            if (_insertChildDeviceDataCommand != null)
            {
                _insertChildDeviceDataCommand.Dispose();
                _insertChildDeviceDataCommand = null;
            }
            if (_insertNetworkLinkQualityCommand != null)
            {
                _insertNetworkLinkQualityCommand.Dispose();
                _insertNetworkLinkQualityCommand = null;
            }

            if (_connection != null)
            {
                _connection.Close();
                _connection.Dispose();
                _connection = null;
            }
        }


        /// <summary>
        /// Disposal closes the writer the same way Close does, so a using block closes the database
        /// file.
        /// </summary>
        public void Dispose()
        {
            Close();
        }


        /// <summary>
        /// Runs eight DDL statements in order on one reused command: each table is created before
        /// its Timestamp index. Every table has a composite primary key on Epoch plus device
        /// identity, so two rows with the same key cannot both be stored. The assert is checked
        /// only in debug builds.
        /// </summary>
        private void CreateDatabase()
        {
            Debug.Assert(_connection != null);

            using (var createCommand = _connection.CreateCommand())
            {
                // One row per (Epoch, ExpanderNumber). The four path columns allow NULL to match
                // the nullable properties of NetworkDeviceLinkQualityLogEntry. The noise columns
                // are NOT NULL.
                createCommand.CommandText = "CREATE TABLE NetworkDeviceLinkQuality ( " +
                    "Timestamp                          DATETIME NOT NULL, " +
                    "Epoch                              INTEGER NOT NULL, " +
                    "ExpanderNumber                     INTEGER NOT NULL, " +
                    "ExpanderNumber_PrimaryPath         INTEGER, " +
                    "ExpanderNumber_SecondaryPath       INTEGER, " +
                    "RSSI_PrimaryPath                   INTEGER, " +
                    "RSSI_SecondaryPath                 INTEGER, " +
                    "BackgroundNoise_NetworkChannelA    INTEGER NOT NULL, " +
                    "BackgroundNoise_NetworkChannelB    INTEGER NOT NULL, " +
                    "BackgroundNoise_FieldChannelA      INTEGER NOT NULL, " +
                    "BackgroundNoise_FieldChannelB      INTEGER NOT NULL, " +
                    "PRIMARY KEY(Epoch, ExpanderNumber) " +
                    ");";
                createCommand.ExecuteNonQuery();

                // Indexes Timestamp, so lookups by time on this table avoid a full scan. The
                // primary key already serves lookups by Epoch.
                createCommand.CommandText = "CREATE INDEX IDX_NetworkDeviceLinkQuality_Timestamp ON NetworkDeviceLinkQuality(Timestamp); ";
                createCommand.ExecuteNonQuery();

                // One row per (Epoch, ExpanderNumber, DeviceNumber), so several child devices
                // under the same expander can share an epoch. Every column is required.
                createCommand.CommandText = "CREATE TABLE ChildDeviceLinkQuality ( " +
                    "Timestamp                          DATETIME NOT NULL, " +
                    "Epoch                              INTEGER NOT NULL, " +
                    "ExpanderNumber                     INTEGER NOT NULL, " +
                    "DeviceNumber                       INTEGER NOT NULL, " +
                    "RSSI                               INTEGER NOT NULL, " +
                    "BackgroundNoise_ChannelA           INTEGER NOT NULL, " +
                    "BackgroundNoise_ChannelB           INTEGER NOT NULL, " +
                    "PRIMARY KEY(Epoch, ExpanderNumber, DeviceNumber) " +
                    ");";
                createCommand.ExecuteNonQuery();

                createCommand.CommandText = "CREATE INDEX IDX_ChildDeviceLinkQuality_Timestamp ON ChildDeviceLinkQuality(Timestamp); ";
                createCommand.ExecuteNonQuery();

                // Holds five analog readings per child device per epoch. It uses the same
                // three-part key as ChildDeviceLinkQuality.
                createCommand.CommandText = "CREATE TABLE ChildDeviceData ( " +
                    "Timestamp                          DATETIME NOT NULL, " +
                    "Epoch                              INTEGER NOT NULL, " +
                    "ExpanderNumber                     INTEGER NOT NULL, " +
                    "DeviceNumber                       INTEGER NOT NULL, " +
                    "AnalogValue1                       INTEGER NOT NULL, " +
                    "AnalogValue2                       INTEGER NOT NULL, " +
                    "AnalogValue3                       INTEGER NOT NULL, " +
                    "AnalogValue4                       INTEGER NOT NULL, " +
                    "AnalogValue5                       INTEGER NOT NULL, " +
                    "PRIMARY KEY(Epoch, ExpanderNumber, DeviceNumber) " +
                    ");";
                createCommand.ExecuteNonQuery();

                createCommand.CommandText = "CREATE INDEX IDX_ChildDeviceData_Timestamp ON ChildDeviceData(Timestamp); ";
                createCommand.ExecuteNonQuery();

                // One row per (Epoch, ExpanderNumber), with a column for each of sixteen
                // expanders. The RSSI columns allow NULL, so an expander with no reading is stored
                // as NULL.
                createCommand.CommandText = "CREATE TABLE NetworkLinkQuality ( " +
                    "Timestamp          DATETIME NOT NULL, " +
                    "Epoch              INTEGER NOT NULL, " +
                    "ExpanderNumber     INTEGER NOT NULL, " +
                    "RSSI_Expander_01   INTEGER, " +
                    "RSSI_Expander_02   INTEGER, " +
                    "RSSI_Expander_03   INTEGER, " +
                    "RSSI_Expander_04   INTEGER, " +
                    "RSSI_Expander_05   INTEGER, " +
                    "RSSI_Expander_06   INTEGER, " +
                    "RSSI_Expander_07   INTEGER, " +
                    "RSSI_Expander_08   INTEGER, " +
                    "RSSI_Expander_09   INTEGER, " +
                    "RSSI_Expander_10   INTEGER, " +
                    "RSSI_Expander_11   INTEGER, " +
                    "RSSI_Expander_12   INTEGER, " +
                    "RSSI_Expander_13   INTEGER, " +
                    "RSSI_Expander_14   INTEGER, " +
                    "RSSI_Expander_15   INTEGER, " +
                    "RSSI_Expander_16   INTEGER, " +
                    "PRIMARY KEY(Epoch, ExpanderNumber) " +
                    ");";
                createCommand.ExecuteNonQuery();

                createCommand.CommandText = "CREATE INDEX IDX_NetworkLinkQuality_Timestamp ON NetworkLinkQuality(Timestamp); ";
                createCommand.ExecuteNonQuery();
                
            }
        }

        
        /// <summary>
        /// Appends one row to NetworkDeviceLinkQuality. Any SQLiteException from the insert is
        /// caught, so the caller is not told when the entry was not stored.
        /// </summary>
        public void WriteNetworkDeviceLinkQualityEntry(NetworkDeviceLinkQualityLogEntry entry)
        {
            // This also throws after Close, because Close sets _connection to null.
            if (_connection == null)
            {
                throw new SQLiteException("Log file not opened");
            }

            // The command and its parameter list are built only once per connection. Later calls
            // only assign values, which keeps the per-sample cost low.
            if (_insertNetworkDeviceLinkQualityCommand == null)
            {
                _insertNetworkDeviceLinkQualityCommand = _connection.CreateCommand();
                _insertNetworkDeviceLinkQualityCommand.CommandText = "INSERT INTO NetworkDeviceLinkQuality ( Timestamp, Epoch, ExpanderNumber, ExpanderNumber_PrimaryPath, ExpanderNumber_SecondaryPath, RSSI_PrimaryPath, RSSI_SecondaryPath, " +
                    "BackgroundNoise_NetworkChannelA, BackgroundNoise_NetworkChannelB, BackgroundNoise_FieldChannelA, BackgroundNoise_FieldChannelB ) " +
                    "VALUES ( @Timestamp, @Epoch, @ExpanderNumber, @ExpanderNumber_PrimaryPath, @ExpanderNumber_SecondaryPath, @RSSI_PrimaryPath, @RSSI_SecondaryPath, " +
                    "@BackgroundNoise_NetworkChannelA, @BackgroundNoise_NetworkChannelB, @BackgroundNoise_FieldChannelA, @BackgroundNoise_FieldChannelB );";
                
                // The parameter names must match the @-placeholders in CommandText exactly,
                // because the assignments below look parameters up by these names.
                _insertNetworkDeviceLinkQualityCommand.Parameters.Add("@Timestamp", DbType.DateTime);
                _insertNetworkDeviceLinkQualityCommand.Parameters.Add("@Epoch", DbType.Int32);
                _insertNetworkDeviceLinkQualityCommand.Parameters.Add("@ExpanderNumber", DbType.Byte);
                _insertNetworkDeviceLinkQualityCommand.Parameters.Add("@ExpanderNumber_PrimaryPath", DbType.Byte);
                _insertNetworkDeviceLinkQualityCommand.Parameters.Add("@ExpanderNumber_SecondaryPath", DbType.Byte);
                _insertNetworkDeviceLinkQualityCommand.Parameters.Add("@RSSI_PrimaryPath", DbType.SByte);
                _insertNetworkDeviceLinkQualityCommand.Parameters.Add("@RSSI_SecondaryPath", DbType.SByte);
                _insertNetworkDeviceLinkQualityCommand.Parameters.Add("@BackgroundNoise_NetworkChannelA", DbType.SByte);
                _insertNetworkDeviceLinkQualityCommand.Parameters.Add("@BackgroundNoise_NetworkChannelB", DbType.SByte);
                _insertNetworkDeviceLinkQualityCommand.Parameters.Add("@BackgroundNoise_FieldChannelA", DbType.SByte);
                _insertNetworkDeviceLinkQualityCommand.Parameters.Add("@BackgroundNoise_FieldChannelB", DbType.SByte);
            }

            _insertNetworkDeviceLinkQualityCommand.Parameters["@Timestamp"].Value = entry.Timestamp;
            _insertNetworkDeviceLinkQualityCommand.Parameters["@Epoch"].Value = entry.Epoch;
            _insertNetworkDeviceLinkQualityCommand.Parameters["@ExpanderNumber"].Value = entry.ExpanderNumber;
            // The cast to object is needed so that ?? can combine a boxed nullable with
            // DBNull.Value. For example, a null ExpanderNumber_PrimaryPath boxes to null and is
            // stored as NULL, while a value of 3 is stored as 3.
            _insertNetworkDeviceLinkQualityCommand.Parameters["@ExpanderNumber_PrimaryPath"].Value = (object)entry.ExpanderNumber_PrimaryPath ?? DBNull.Value;
            _insertNetworkDeviceLinkQualityCommand.Parameters["@ExpanderNumber_SecondaryPath"].Value = (object)entry.ExpanderNumber_SecondaryPath ?? DBNull.Value;
            // RSSI values are sbyte, so they are stored as signed integers. A value of -70 stays
            // -70, and null becomes NULL.
            _insertNetworkDeviceLinkQualityCommand.Parameters["@RSSI_PrimaryPath"].Value = (object)entry.RSSI_PrimaryPath ?? DBNull.Value;
            _insertNetworkDeviceLinkQualityCommand.Parameters["@RSSI_SecondaryPath"].Value = (object)entry.RSSI_SecondaryPath ?? DBNull.Value;
            // The noise values are always present. An entry whose noise was never set writes -128,
            // the constructor default.
            _insertNetworkDeviceLinkQualityCommand.Parameters["@BackgroundNoise_NetworkChannelA"].Value = entry.BackgroundNoise_NetworkChannelA;
            _insertNetworkDeviceLinkQualityCommand.Parameters["@BackgroundNoise_NetworkChannelB"].Value = entry.BackgroundNoise_NetworkChannelB;
            _insertNetworkDeviceLinkQualityCommand.Parameters["@BackgroundNoise_FieldChannelA"].Value = entry.BackgroundNoise_FieldChannelA;
            _insertNetworkDeviceLinkQualityCommand.Parameters["@BackgroundNoise_FieldChannelB"].Value = entry.BackgroundNoise_FieldChannelB;

            // A second entry with the same Epoch and ExpanderNumber, for example Epoch 5 and
            // ExpanderNumber 2 twice, breaks the primary key. That raises SQLiteException, which
            // is caught here, so the row is not stored. Exceptions of other types reach the
            // caller.
            try
            {
                _insertNetworkDeviceLinkQualityCommand.ExecuteNonQuery();
            }
            catch (SQLiteException)
            {
                // On failure the cached command is dropped, so the next call rebuilds it from
                // scratch. The dropped instance is disposed first.
                _insertNetworkDeviceLinkQualityCommand.Dispose();
                _insertNetworkDeviceLinkQualityCommand = null;
            }
        }

        
        
        /// <summary>
        /// Appends one row to ChildDeviceLinkQuality. It follows the same steps as the
        /// network-device writer: it checks the connection, builds the INSERT once, fills in the
        /// values and swallows SQLiteException.
        /// </summary>
        public void WriteChildDeviceLinkQualityEntry(ChildDeviceLinkQualityLogEntry entry)
        {
            if (_connection == null)
            {
                throw new SQLiteException("Log file not opened");
            }

            // Built on first use for the current connection. Close or a failed insert sets it back
            // to null.
            if (_insertChildDeviceLinkQualityCommand == null)
            {
                _insertChildDeviceLinkQualityCommand = _connection.CreateCommand();
                _insertChildDeviceLinkQualityCommand.CommandText = "INSERT INTO ChildDeviceLinkQuality ( Timestamp, Epoch, ExpanderNumber, DeviceNumber, RSSI, BackgroundNoise_ChannelA, BackgroundNoise_ChannelB ) " +
                    "VALUES ( @Timestamp, @Epoch, @ExpanderNumber, @DeviceNumber, @RSSI, @BackgroundNoise_ChannelA, @BackgroundNoise_ChannelB );";

                // All seven columns are NOT NULL, so no DBNull mapping is needed. The entry's
                // values are assigned to these parameters directly below.
                _insertChildDeviceLinkQualityCommand.Parameters.Add("@Timestamp", DbType.DateTime);
                _insertChildDeviceLinkQualityCommand.Parameters.Add("@Epoch", DbType.Int32);
                _insertChildDeviceLinkQualityCommand.Parameters.Add("@ExpanderNumber", DbType.Byte);
                _insertChildDeviceLinkQualityCommand.Parameters.Add("@DeviceNumber", DbType.Byte);
                _insertChildDeviceLinkQualityCommand.Parameters.Add("@RSSI", DbType.SByte);
                _insertChildDeviceLinkQualityCommand.Parameters.Add("@BackgroundNoise_ChannelA", DbType.SByte);
                _insertChildDeviceLinkQualityCommand.Parameters.Add("@BackgroundNoise_ChannelB", DbType.SByte);
            }

            // Every value is copied from the entry on each call. Nothing carries over from the
            // previous sample, because each parameter is overwritten.
            _insertChildDeviceLinkQualityCommand.Parameters["@Timestamp"].Value = entry.Timestamp;
            _insertChildDeviceLinkQualityCommand.Parameters["@Epoch"].Value = entry.Epoch;
            _insertChildDeviceLinkQualityCommand.Parameters["@ExpanderNumber"].Value = entry.ExpanderNumber;
            _insertChildDeviceLinkQualityCommand.Parameters["@DeviceNumber"].Value = entry.DeviceNumber;
            _insertChildDeviceLinkQualityCommand.Parameters["@RSSI"].Value = entry.RSSI;
            _insertChildDeviceLinkQualityCommand.Parameters["@BackgroundNoise_ChannelA"].Value = entry.BackgroundNoise_ChannelA;
            _insertChildDeviceLinkQualityCommand.Parameters["@BackgroundNoise_ChannelB"].Value = entry.BackgroundNoise_ChannelB;
            
            // A repeated (Epoch, ExpanderNumber, DeviceNumber) breaks the primary key. The
            // SQLiteException is caught, the row is dropped and the cached command is discarded.
            try
            {
                _insertChildDeviceLinkQualityCommand.ExecuteNonQuery();
            }
            catch (SQLiteException)
            {
                _insertChildDeviceLinkQualityCommand.Dispose();
                _insertChildDeviceLinkQualityCommand = null;
            }
        }


        /// <summary>
        /// Appends one row of five analog readings to ChildDeviceData. It uses the same lazy
        /// command build and SQLiteException handling as the other Write methods.
        /// </summary>
        public void WriteChildDeviceDataEntry(ChildDeviceDataLogEntry entry)
        {
            if (_connection == null)
            {
                throw new SQLiteException("Log file not opened");
            }

            // The command is created on the current connection the first time it is needed, or
            // again after Close or a failed insert.
            if (_insertChildDeviceDataCommand == null)
            {
                _insertChildDeviceDataCommand = _connection.CreateCommand();
                _insertChildDeviceDataCommand.CommandText = "INSERT INTO ChildDeviceData ( Timestamp, Epoch, ExpanderNumber, DeviceNumber, AnalogValue1, AnalogValue2, AnalogValue3, AnalogValue4, AnalogValue5 ) " +
                    "VALUES ( @Timestamp, @Epoch, @ExpanderNumber, @DeviceNumber, @AnalogValue1, @AnalogValue2, @AnalogValue3, @AnalogValue4, @AnalogValue5 );";

                _insertChildDeviceDataCommand.Parameters.Add("@Timestamp", DbType.DateTime);
                _insertChildDeviceDataCommand.Parameters.Add("@Epoch", DbType.Int32);
                _insertChildDeviceDataCommand.Parameters.Add("@ExpanderNumber", DbType.Byte);
                _insertChildDeviceDataCommand.Parameters.Add("@DeviceNumber", DbType.Byte);
                // The five analog parameters are declared as Byte, while the table columns are
                // plain INTEGER NOT NULL.
                _insertChildDeviceDataCommand.Parameters.Add("@AnalogValue1", DbType.Byte);
                _insertChildDeviceDataCommand.Parameters.Add("@AnalogValue2", DbType.Byte);
                _insertChildDeviceDataCommand.Parameters.Add("@AnalogValue3", DbType.Byte);
                _insertChildDeviceDataCommand.Parameters.Add("@AnalogValue4", DbType.Byte);
                _insertChildDeviceDataCommand.Parameters.Add("@AnalogValue5", DbType.Byte);
            }

            // None of these values can be null, because every column in ChildDeviceData is NOT
            // NULL.
            _insertChildDeviceDataCommand.Parameters["@Timestamp"].Value = entry.Timestamp;
            _insertChildDeviceDataCommand.Parameters["@Epoch"].Value = entry.Epoch;
            _insertChildDeviceDataCommand.Parameters["@ExpanderNumber"].Value = entry.ExpanderNumber;
            _insertChildDeviceDataCommand.Parameters["@DeviceNumber"].Value = entry.DeviceNumber;
            _insertChildDeviceDataCommand.Parameters["@AnalogValue1"].Value = entry.AnalogValue1;
            _insertChildDeviceDataCommand.Parameters["@AnalogValue2"].Value = entry.AnalogValue2;
            _insertChildDeviceDataCommand.Parameters["@AnalogValue3"].Value = entry.AnalogValue3;
            _insertChildDeviceDataCommand.Parameters["@AnalogValue4"].Value = entry.AnalogValue4;
            _insertChildDeviceDataCommand.Parameters["@AnalogValue5"].Value = entry.AnalogValue5;
           
            // If the insert fails, for example because the three-part key is repeated for the same
            // epoch, the row is not stored. The caller gets no exception, and the command is
            // discarded so the next call builds it again.
            try
            {
                _insertChildDeviceDataCommand.ExecuteNonQuery();
            }
            catch (SQLiteException)
            {
                _insertChildDeviceDataCommand.Dispose();
                _insertChildDeviceDataCommand = null;
            }
        }


        /// <summary>
        /// Appends one row to NetworkLinkQuality, with one RSSI value per expander for the given
        /// Epoch and ExpanderNumber.
        /// </summary>
        public void WriteNetworkLinkQualityEntry(NetworkLinkQualityLogEntry entry)
        {
            if (_connection == null)
            {
                throw new SQLiteException("Log file not opened");
            }

            // The INSERT is built once and cached, together with nineteen parameters: Timestamp,
            // Epoch, ExpanderNumber and sixteen RSSI slots.
            if (_insertNetworkLinkQualityCommand == null)
            {
                _insertNetworkLinkQualityCommand = _connection.CreateCommand();
                _insertNetworkLinkQualityCommand.CommandText = "INSERT INTO NetworkLinkQuality ( Timestamp, Epoch, ExpanderNumber, RSSI_Expander_01, RSSI_Expander_02, RSSI_Expander_03, RSSI_Expander_04, RSSI_Expander_05, RSSI_Expander_06, RSSI_Expander_07, RSSI_Expander_08, RSSI_Expander_09, RSSI_Expander_10, RSSI_Expander_11, RSSI_Expander_12, RSSI_Expander_13, RSSI_Expander_14, RSSI_Expander_15, RSSI_Expander_16 ) " +
                    "VALUES ( @Timestamp, @Epoch, @ExpanderNumber, @RSSI_Expander_01, @RSSI_Expander_02, @RSSI_Expander_03, @RSSI_Expander_04, @RSSI_Expander_05, @RSSI_Expander_06, @RSSI_Expander_07, @RSSI_Expander_08, @RSSI_Expander_09, @RSSI_Expander_10, @RSSI_Expander_11, @RSSI_Expander_12, @RSSI_Expander_13, @RSSI_Expander_14, @RSSI_Expander_15, @RSSI_Expander_16 );";
                
                // Each RSSI slot is a signed byte. Its name must match both the placeholder in
                // CommandText and the lookup used in the assignments.
                _insertNetworkLinkQualityCommand.Parameters.Add("@Timestamp", DbType.DateTime);
                _insertNetworkLinkQualityCommand.Parameters.Add("@Epoch", DbType.Int32);
                _insertNetworkLinkQualityCommand.Parameters.Add("@ExpanderNumber", DbType.Byte);
                _insertNetworkLinkQualityCommand.Parameters.Add("@RSSI_Expander_01", DbType.SByte);
                _insertNetworkLinkQualityCommand.Parameters.Add("@RSSI_Expander_02", DbType.SByte);
                _insertNetworkLinkQualityCommand.Parameters.Add("@RSSI_Expander_03", DbType.SByte);
                _insertNetworkLinkQualityCommand.Parameters.Add("@RSSI_Expander_04", DbType.SByte);
                _insertNetworkLinkQualityCommand.Parameters.Add("@RSSI_Expander_05", DbType.SByte);
                _insertNetworkLinkQualityCommand.Parameters.Add("@RSSI_Expander_06", DbType.SByte);
                _insertNetworkLinkQualityCommand.Parameters.Add("@RSSI_Expander_07", DbType.SByte);
                _insertNetworkLinkQualityCommand.Parameters.Add("@RSSI_Expander_08", DbType.SByte);
                _insertNetworkLinkQualityCommand.Parameters.Add("@RSSI_Expander_09", DbType.SByte);
                _insertNetworkLinkQualityCommand.Parameters.Add("@RSSI_Expander_10", DbType.SByte);
                _insertNetworkLinkQualityCommand.Parameters.Add("@RSSI_Expander_11", DbType.SByte);
                _insertNetworkLinkQualityCommand.Parameters.Add("@RSSI_Expander_12", DbType.SByte);
                _insertNetworkLinkQualityCommand.Parameters.Add("@RSSI_Expander_13", DbType.SByte);
                _insertNetworkLinkQualityCommand.Parameters.Add("@RSSI_Expander_14", DbType.SByte);
                _insertNetworkLinkQualityCommand.Parameters.Add("@RSSI_Expander_15", DbType.SByte);
                _insertNetworkLinkQualityCommand.Parameters.Add("@RSSI_Expander_16", DbType.SByte);
            }

            _insertNetworkLinkQualityCommand.Parameters["@Timestamp"].Value = entry.Timestamp;
            _insertNetworkLinkQualityCommand.Parameters["@Epoch"].Value = entry.Epoch;
            _insertNetworkLinkQualityCommand.Parameters["@ExpanderNumber"].Value = entry.ExpanderNumber;
            // Each expander slot is mapped on its own. For example, if only RSSI_Expander_01 = -60
            // and RSSI_Expander_05 = -82 are set, those two columns hold the values and the other
            // fourteen are NULL.
            _insertNetworkLinkQualityCommand.Parameters["@RSSI_Expander_01"].Value = (object)entry.RSSI_Expander_01 ?? DBNull.Value;
            _insertNetworkLinkQualityCommand.Parameters["@RSSI_Expander_02"].Value = (object)entry.RSSI_Expander_02 ?? DBNull.Value;
            _insertNetworkLinkQualityCommand.Parameters["@RSSI_Expander_03"].Value = (object)entry.RSSI_Expander_03 ?? DBNull.Value;
            _insertNetworkLinkQualityCommand.Parameters["@RSSI_Expander_04"].Value = (object)entry.RSSI_Expander_04 ?? DBNull.Value;
            _insertNetworkLinkQualityCommand.Parameters["@RSSI_Expander_05"].Value = (object)entry.RSSI_Expander_05 ?? DBNull.Value;
            _insertNetworkLinkQualityCommand.Parameters["@RSSI_Expander_06"].Value = (object)entry.RSSI_Expander_06 ?? DBNull.Value;
            _insertNetworkLinkQualityCommand.Parameters["@RSSI_Expander_07"].Value = (object)entry.RSSI_Expander_07 ?? DBNull.Value;
            _insertNetworkLinkQualityCommand.Parameters["@RSSI_Expander_08"].Value = (object)entry.RSSI_Expander_08 ?? DBNull.Value;
            _insertNetworkLinkQualityCommand.Parameters["@RSSI_Expander_09"].Value = (object)entry.RSSI_Expander_09 ?? DBNull.Value;
            _insertNetworkLinkQualityCommand.Parameters["@RSSI_Expander_10"].Value = (object)entry.RSSI_Expander_10 ?? DBNull.Value;
            _insertNetworkLinkQualityCommand.Parameters["@RSSI_Expander_11"].Value = (object)entry.RSSI_Expander_11 ?? DBNull.Value;
            _insertNetworkLinkQualityCommand.Parameters["@RSSI_Expander_12"].Value = (object)entry.RSSI_Expander_12 ?? DBNull.Value;
            _insertNetworkLinkQualityCommand.Parameters["@RSSI_Expander_13"].Value = (object)entry.RSSI_Expander_13 ?? DBNull.Value;
            _insertNetworkLinkQualityCommand.Parameters["@RSSI_Expander_14"].Value = (object)entry.RSSI_Expander_14 ?? DBNull.Value;
            _insertNetworkLinkQualityCommand.Parameters["@RSSI_Expander_15"].Value = (object)entry.RSSI_Expander_15 ?? DBNull.Value;
            _insertNetworkLinkQualityCommand.Parameters["@RSSI_Expander_16"].Value = (object)entry.RSSI_Expander_16 ?? DBNull.Value;

            // A repeated (Epoch, ExpanderNumber), or any other SQLiteException, is swallowed here.
            // The row is not stored, and the command is disposed and rebuilt on the next call.
            try
            {
                _insertNetworkLinkQualityCommand.ExecuteNonQuery();
            }
            catch (SQLiteException)
            {
                _insertNetworkLinkQualityCommand.Dispose();
                _insertNetworkLinkQualityCommand = null;
            }
        }
    }
}
