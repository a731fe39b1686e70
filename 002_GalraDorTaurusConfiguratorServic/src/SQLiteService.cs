/*
 * Keeps application models in one SQLite file per frequency band and brings older files up to the
 * current schema. The constructor works out the file path, moves a file with the legacy base name
 * to the current path, and builds a connection string that turns on foreign keys and WAL
 * journaling. It then either upgrades and repairs an existing file, or creates an empty file and
 * fills it with the schema and sample data. Each _UpgradeToVn step changes the schema through a
 * command supplied by the caller. Several steps build on tables or columns added by earlier steps;
 * for example, V5 alters the DiscoveryData table that V3 creates. Steps that read rows while
 * writing others run the writes on a second command that shares the caller's transaction.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Diagnostics;
using System.IO;
using GalraDor.TaurusConfigurator.Data;
using GalraDor.TaurusConfigurator.Data.DataTypes;
using GalraDor.TaurusConfigurator.Data.Models;
using GalraDor.TaurusConfigurator.Shared;

namespace GalraDor.TaurusConfigurator.Services
{
    public partial class SQLiteService : IModelPersistenceService
    {
        /// <summary>
        /// Legacy base name for the database file. The constructor moves a file with this name to
        /// the current path, but only if no file exists there yet.
        /// </summary>
        private const string DB_FILENAME_OLD = "TauREX";
        private const string DB_EXTENSION = "sqlite";

        /// <summary>
        /// Set once in the constructor; selects which per-band database file this instance uses.
        /// </summary>
        private readonly FrequencyBand _frequencyBand;
        /// <summary>
        /// Always set to OEMVariant.Default by the constructor shown here.
        /// </summary>
        private readonly OEMVariant _oemVariant;
        /// <summary>
        /// Built in the constructor for the band's file, with foreign keys enforced and WAL
        /// journaling.
        /// </summary>
        private readonly string _connectionString;

        #region Upgrade to later database version

        /// <summary>
        /// Gives every site that has no building a new building, then attaches that site's
        /// unassigned floors to it. Site IDs are read on the caller's command, and the writes go
        /// through a second command. While the reader is open, the first command cannot run other
        /// statements.
        /// </summary>
        private void _TryFixMissingBuildings_v0_10_0( SQLiteCommand command )
        {
            Debug.Assert( command != null );

            // Buildings.SiteID is declared NOT NULL in _UpgradeToV9, so the NOT IN subquery never
            // sees a NULL. A NULL there would make NOT IN match no rows at all.
            command.CommandText = "SELECT SiteID FROM Sites WHERE SiteID NOT IN ( SELECT DISTINCT SiteID FROM Buildings )";
            using( SQLiteDataReader reader = command.ExecuteReader() )
            {
                // When every site already has a building, no second command is created and nothing
                // is written.
                if( reader.HasRows )
                {
                    SQLiteCommand cmd = command.Connection.CreateCommand();
                    // Joins the caller's transaction, so the new buildings and floor links commit
                    // or roll back together with the rest of the upgrade.
                    cmd.Transaction = command.Transaction;
                    cmd.Parameters.Add( "@SiteID", DbType.Int32 );
                    cmd.Parameters.Add( "@BuildingID", DbType.Int32 );

                    while( reader.Read() )
                    {
                        int siteID = Convert.ToInt32( reader[ "SiteID" ] );
                        // _CreateBuilding is given the same command that carries the @SiteID and
                        // @BuildingID parameters. The UPDATE text below is assigned after the
                        // call, on each pass.
                        BuildingModel building = this._CreateBuilding( siteID, cmd );

                        // Only floors whose BuildingID is NULL are moved. The V9 trigger leaves
                        // floors in that state after their building is deleted. Example: site 5
                        // has no building, and _CreateBuilding returns building 12. Floors of site
                        // 5 with a NULL BuildingID then get 12, and floors that already point to a
                        // building keep it.
                        cmd.CommandText = "UPDATE Floors SET BuildingID = @BuildingID WHERE SiteID = @SiteID AND BuildingID IS NULL";
                        cmd.Parameters[ "@SiteID" ].Value = siteID;
                        cmd.Parameters[ "@BuildingID" ].Value = building.BuildingID;
                        cmd.ExecuteNonQuery();
                    }

                    cmd.Dispose();
                }
            }
        }

        /// <summary>
        /// RENAME COLUMN keeps the stored values and only changes the column's name. SQLite
        /// supports it only from version 3.25 on.
        /// </summary>
        private void _UpgradeToV2( SQLiteCommand command )
        {
            Debug.Assert( command != null );

            command.CommandText = "ALTER TABLE NetworkDevices RENAME COLUMN NetMCUFirmwareVersion TO DevFirmwareVersion";
            command.ExecuteNonQuery();
        }

        private void _UpgradeToV3( SQLiteCommand command )
        {
            Debug.Assert( command != null );

            // Stores discovery matrices as text, per system. There is no primary key, so one
            // system can have several rows. With foreign keys on, deleting or renumbering a system
            // cascades to its rows.
            command.CommandText = "CREATE TABLE DiscoveryData (" +
                                  "SystemID                   INTEGER NOT NULL, " +
                                  "DateTime                   DATETIME NOT NULL, " +
                                  "LinkQualityMatrix          TEXT NOT NULL, " +
                                  "PacketReceivedRatioMatrix  TEXT NOT NULL, " +
                                  "DistanceMatrix             TEXT NOT NULL, " +
                                  "WorkingDistanceMatrix      TEXT NOT NULL, " +
                                  "FOREIGN KEY(SystemID) " +
                                  "REFERENCES Systems(SystemID)" +
                                  "ON UPDATE CASCADE " +
                                  "ON DELETE CASCADE )";
            command.ExecuteNonQuery();
        }

        /// <summary>
        /// Gives each row of tableName its own new GUID. Key values are read on command and the
        /// updates run on receiver, because the reader keeps command busy. Table and column names
        /// are joined into the SQL text, so callers pass fixed identifiers; every call shown uses
        /// string literals.
        /// </summary>
        private void _GenerateGUIDs( SQLiteCommand command, string tableName, string keyColumnName )
        {
            Debug.Assert( command != null );
            Debug.Assert( !string.IsNullOrWhiteSpace( tableName ) );
            Debug.Assert( !string.IsNullOrWhiteSpace( keyColumnName ) );

            using( SQLiteCommand receiver = command.Connection.CreateCommand() )
            {
                command.CommandText = "SELECT " + keyColumnName + " FROM " + tableName;
                using( SQLiteDataReader reader = command.ExecuteReader() )
                {
                    if( reader.HasRows )
                    {
                        // The parameter name is built from the key column. For example, "SiteID"
                        // gives "@SiteID", and the filter reads "WHERE SiteID = @SiteID".
                        string keycolumn = "@" + keyColumnName;

                        receiver.Parameters.Add( "@GUID", DbType.Guid );
                        receiver.Parameters.Add( keycolumn, DbType.Int32 );

                        while( reader.Read() )
                        {
                            int id = Convert.ToInt32( reader[ keyColumnName ] );
                            // The UPDATE text is the same for every row. Only the two parameter
                            // values change from one row to the next.
                            receiver.CommandText = "UPDATE " + tableName +
                                                   " SET GUID = @GUID" +
                                                   " WHERE " + keyColumnName + " = " + keycolumn;
                            // A fresh GUID is made per row, so no two rows share one. The value is
                            // typed as DbType.Guid and stored in the BLOB column.
                            receiver.Parameters[ "@GUID" ].Value = Guid.NewGuid();
                            receiver.Parameters[ keycolumn ].Value = id;
                            receiver.ExecuteNonQuery();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds a nullable GUID column and an index to five tables, then fills the column for
        /// existing rows. Each CommandText holds two statements separated by semicolons, and both
        /// run in one ExecuteNonQuery. The column has to exist before _GenerateGUIDs writes to it,
        /// so each ALTER comes before the matching fill.
        /// </summary>
        private void _UpgradeToV4( SQLiteCommand command )
        {
            command.CommandText = "ALTER TABLE Sites " +
                                  "ADD COLUMN GUID BLOB; " +
                                  "CREATE INDEX IDX_Sites_GUID ON Sites(GUID); ";
            command.ExecuteNonQuery();
            this._GenerateGUIDs( command, "Sites", "SiteID" );

            command.CommandText = "ALTER TABLE Systems " +
                                  "ADD COLUMN GUID BLOB; " +
                                  "CREATE INDEX IDX_Systems_GUID ON Systems(GUID); ";
            command.ExecuteNonQuery();
            this._GenerateGUIDs( command, "Systems", "SystemID" );

            command.CommandText = "ALTER TABLE Floors " +
                                  "ADD COLUMN GUID BLOB; " +
                                  "CREATE INDEX IDX_Floors_GUID ON Floors(GUID); ";
            command.ExecuteNonQuery();
            this._GenerateGUIDs( command, "Floors", "FloorID" );

            command.CommandText = "ALTER TABLE NetworkDevices " +
                                  "ADD COLUMN GUID BLOB; " +
                                  "CREATE INDEX IDX_NetworkDevices_GUID ON NetworkDevices(GUID); ";
            command.ExecuteNonQuery();
            this._GenerateGUIDs( command, "NetworkDevices", "NetworkDeviceID" );

            command.CommandText = "ALTER TABLE ChildDevices " +
                                  "ADD COLUMN GUID BLOB; " +
                                  "CREATE INDEX IDX_ChildDevices_GUID ON ChildDevices(GUID); ";
            command.ExecuteNonQuery();
            this._GenerateGUIDs( command, "ChildDevices", "ChildDeviceID" );
        }

        /// <summary>
        /// SQLite accepts ADD COLUMN with NOT NULL only when a default is given. Existing discovery
        /// rows therefore read as 0 for the new flag.
        /// </summary>
        private void _UpgradeToV5( SQLiteCommand command )
        {
            command.CommandText = "ALTER TABLE DiscoveryData " +
                                  "ADD COLUMN IsMark2Included BIT NOT NULL DEFAULT 0; ";
            command.ExecuteNonQuery();
        }

        /// <summary>
        /// Adds a nullable checksum column to Systems and builds LinkIndexTables. The table is
        /// first filled with a full grid of zero link indexes for every system, and the grid is
        /// then overwritten with the link indexes stored on child devices. The composite primary
        /// key allows one row per system, expander and device.
        /// </summary>
        private void _UpgradeToV6( SQLiteCommand command )
        {
            command.CommandText = "ALTER TABLE Systems ADD COLUMN LastChecksum INTEGER;";
            command.ExecuteNonQuery();

            command.CommandText = "CREATE TABLE LinkIndexTables (" +
                                  "SystemID                   INTEGER NOT NULL, " +
                                  "ExpanderNumber             TINYINT NOT NULL, " +
                                  "DeviceNumber               TINYINT NOT NULL, " +
                                  "LinkIndex                  TINYINT NOT NULL DEFAULT 0, " +
                                  "PRIMARY KEY(SystemID, ExpanderNumber, DeviceNumber), " +
                                  "FOREIGN KEY(SystemID) " +
                                  "REFERENCES Systems(SystemID)" +
                                  "ON UPDATE CASCADE " +
                                  "ON DELETE CASCADE )";
            command.ExecuteNonQuery();

            // Second command on the same transaction, so inserts and updates can run while a
            // reader on command is open.
            SQLiteCommand cmd = command.Connection.CreateCommand();
            cmd.Transaction = command.Transaction;

            cmd.Parameters.Add( "@SystemID", DbType.Int32 );
            cmd.Parameters.Add( "@ExpanderNumber", DbType.Byte );
            cmd.Parameters.Add( "@DeviceNumber", DbType.Byte );
            // Starts at 0, so every prefilled row gets link index 0. The second pass overwrites
            // this parameter for each child device.
            cmd.Parameters.AddWithValue( "@LinkIndex", 0 );

            // First of all create all entries based an existing SystemID
            command.CommandText = "SELECT SystemID FROM Systems";
            using( SQLiteDataReader reader = command.ExecuteReader() )
            {
                if( reader.HasRows )
                {
                    // The INSERT text is set once, and the nested loops below change only the
                    // parameter values.
                    cmd.CommandText = "INSERT INTO LinkIndexTables ( SystemID, ExpanderNumber, DeviceNumber, LinkIndex ) VALUES ( @SystemID, @ExpanderNumber, " +
                                      "@DeviceNumber, @LinkIndex )";

                    while( reader.Read() )
                    {
                        int systemID = Convert.ToInt32( reader[ "SystemID" ] );
                        cmd.Parameters[ "@SystemID" ].Value = systemID;
                        // Expanders 1 to 16 times devices 1 to 32 gives 512 rows per system. For
                        // example, 3 systems give 1536 inserts.
                        for( byte expanderNumber = 1; expanderNumber <= 16; expanderNumber++ )
                        {
                            cmd.Parameters[ "@ExpanderNumber" ].Value = expanderNumber;
                            for( byte deviceNumber = 1; deviceNumber <= 32; deviceNumber++ )
                            {
                                cmd.Parameters[ "@DeviceNumber" ].Value = deviceNumber;

                                cmd.ExecuteNonQuery();
                            }
                        }
                    }
                }
            }

            // Rows without a DeviceNumber are skipped. For the other columns, Convert.ToByte
            // throws on a DBNull value or on a value above 255.
            command.CommandText = "SELECT " +
                                  "SystemID, " +
                                  "ExpanderNumber, " +
                                  "DeviceNumber, " +
                                  "LinkIndex " +
                                  "FROM ChildDevices " +
                                  "WHERE DeviceNumber IS NOT NULL";
            using( SQLiteDataReader reader = command.ExecuteReader() )
            {
                if( reader.HasRows )
                {
                    // Updates the prefilled row for the same system, expander and device. Example:
                    // a child on expander 2, device 7, with link index 4 sets that grid cell to 4.
                    // A child outside the 1–16 or 1–32 range matches no row, so nothing changes.
                    cmd.CommandText = "UPDATE LinkIndexTables " +
                                      "SET LinkIndex = @LinkIndex " +
                                      "WHERE SystemID = @SystemID " +
                                      "AND ExpanderNumber = @ExpanderNumber AND DeviceNumber = @DeviceNumber";

                    while( reader.Read() )
                    {
                        int systemID = Convert.ToInt32( reader[ "SystemID" ] );
                        byte expander = Convert.ToByte( reader[ "ExpanderNumber" ] );
                        byte device = Convert.ToByte( reader[ "DeviceNumber" ] );
                        byte linkIndex = Convert.ToByte( reader[ "LinkIndex" ] );

                        cmd.Parameters[ "@SystemID" ].Value = systemID;
                        cmd.Parameters[ "@ExpanderNumber" ].Value = expander;
                        cmd.Parameters[ "@DeviceNumber" ].Value = device;
                        cmd.Parameters[ "@LinkIndex" ].Value = linkIndex;

                        cmd.ExecuteNonQuery();
                    }
                }
            }

            cmd.Dispose();
        }

        private void _UpgradeToV7( SQLiteCommand command )
        {
            command.CommandText = "ALTER TABLE NetworkDevices ADD COLUMN FCPNumber SMALLINT;";
            command.ExecuteNonQuery();

            command.CommandText = "ALTER TABLE NetworkDevices ADD COLUMN FCPLoopNumber SMALLINT;";
            command.ExecuteNonQuery();

            command.CommandText = "ALTER TABLE NetworkDevices ADD COLUMN FCPZoneNumber SMALLINT;";
            command.ExecuteNonQuery();

            command.CommandText = "ALTER TABLE ChildDevices ADD COLUMN FCPZoneNumber SMALLINT;";
            command.ExecuteNonQuery();
        }

        /// <summary>
        /// Creates one manufacturing-data row per network device and one per child device, keyed by
        /// the device ID. Every other column is filled from its declared default. The cascades
        /// remove or renumber these rows along with their device.
        /// </summary>
        private void _UpgradeToV8( SQLiteCommand command )
        {
            command.CommandText = "CREATE TABLE NetworkDeviceManufacturingData (" +
                                  " NetworkDeviceID        INTEGER NOT NULL PRIMARY KEY," +
                                  " CustomerCode           TINYINT NOT NULL DEFAULT 255," +
                                  " CustomerName           VARCHAR(255) NOT NULL DEFAULT 'GALRADOR'," +
                                  " CustomerCodeFamily     TINYINT NOT NULL DEFAULT 1," +
                                  " CustomerFamilyName     VARCHAR(255) NOT NULL DEFAULT 'Taurus'," +
                                  " FOREIGN KEY(NetworkDeviceID) REFERENCES NetworkDevices(NetworkDeviceID) ON UPDATE CASCADE ON DELETE CASCADE )";
            command.ExecuteNonQuery();

            // Only the key is listed, so the other columns take their DEFAULT values. SQLite
            // matches identifiers without regard to letter case, so this name refers to the table
            // created above.
            command.CommandText = "INSERT INTO NetworKDeviceManufacturingData(NetworkDeviceID) " +
                                  "SELECT NetworkDeviceID FROM NetworkDevices ORDER BY NetworkDeviceID";
            command.ExecuteNonQuery();

            command.CommandText = "CREATE TABLE ChildDeviceManufacturingData (" +
                                  " ChildDeviceID          INTEGER NOT NULL PRIMARY KEY," +
                                  " CustomerCode           TINYINT NOT NULL DEFAULT 255," +
                                  " CustomerName           VARCHAR(255) NOT NULL DEFAULT 'GALRADOR'," +
                                  " CustomerCodeFamily     TINYINT NOT NULL DEFAULT 1," +
                                  " CustomerFamilyName     VARCHAR(255) NOT NULL DEFAULT 'Taurus'," +
                                  " FOREIGN KEY(ChildDeviceID) REFERENCES ChildDevices(ChildDeviceID) ON UPDATE CASCADE ON DELETE CASCADE )";
            command.ExecuteNonQuery();

            command.CommandText = "INSERT INTO ChildDeviceManufacturingData(ChildDeviceID) " +
                                  "SELECT ChildDeviceID FROM ChildDevices ORDER BY ChildDeviceID";
            command.ExecuteNonQuery();
        }

        /// <summary>
        /// Adds Buildings, gives Floors a BuildingID column, and creates exactly one building per
        /// site. All floors of each site are linked to that building. A trigger then clears floor
        /// links when a building is deleted.
        /// </summary>
        private void _UpgradeToV9( SQLiteCommand command )
        {
            command.CommandText = "CREATE TABLE Buildings (" +
                                  " SiteID                     INTEGER NOT NULL," +
                                  " BuildingID                 INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT," +
                                  " Description                VARCHAR(255) NOT NULL," +
                                  " GUID                       BLOB," +
                                  " FOREIGN KEY(SiteID) REFERENCES Sites(SiteID) ON UPDATE CASCADE ON DELETE CASCADE )";
            command.ExecuteNonQuery();

            command.CommandText = "CREATE INDEX IDX_Buildings_GUID ON Buildings(GUID)";
            command.ExecuteNonQuery();

            // Added with ALTER TABLE and no foreign key clause. The trigger at the end of this
            // method stands in for ON DELETE SET NULL.
            command.CommandText = "ALTER TABLE Floors ADD BuildingID INTEGER";
            command.ExecuteNonQuery();

            // Site IDs are collected and the reader is closed first. The same command runs the
            // inserts below, and it cannot do so while its reader is open.
            List<int> sites = new List<int>();

            command.CommandText = "SELECT SiteID FROM Sites ";
            using( SQLiteDataReader reader = command.ExecuteReader() )
            {
                while( reader.Read() )
                {
                    int siteID = Convert.ToInt32( reader[ "SiteID" ] );
                    sites.Add( siteID );
                }
            }

            foreach( int siteID in sites )
            {
                // The new building takes its Description from BuildingModel's default for this
                // constructor call, and gets a new GUID.
                BuildingModel building = new BuildingModel( siteID, 0 )
                {
                    GUID = Guid.NewGuid()
                };

                command.CommandText = "INSERT INTO Buildings ( SiteID, Description, GUID ) VALUES ( @SiteID, @Description, @GUID )";
                // Clears parameters left from the previous statement before adding the ones this
                // INSERT needs.
                command.Parameters.Clear();
                command.Parameters.AddWithValue( "@SiteID", siteID );
                command.Parameters.AddWithValue( "@Description", building.Description );
                command.Parameters.AddWithValue( "@GUID", building.GUID );
                command.ExecuteNonQuery();

                // With AUTOINCREMENT, sqlite_sequence holds the largest ID issued for Buildings,
                // which is the row just inserted. For example, the first site's building gets seq
                // 1.
                command.CommandText = "SELECT seq FROM sqlite_sequence WHERE name = 'Buildings'";
                object key = command.ExecuteScalar();
                int buildingID = Convert.ToInt32( key );
                building.BuildingID = buildingID;

                // No NULL check is needed here, because the column was just added and every
                // floor's BuildingID is still NULL.
                command.CommandText = "UPDATE Floors SET BuildingID = @BuildingID WHERE SiteID = @SiteID ";
                command.Parameters.Clear();
                command.Parameters.AddWithValue( "@SiteID", siteID );
                command.Parameters.AddWithValue( "@BuildingID", building.BuildingID );
                command.ExecuteNonQuery();
            }

            // After a building is deleted, its floors get a NULL BuildingID instead of pointing at
            // a row that no longer exists.
            command.CommandText = "CREATE TRIGGER TRG_Floors_BuildingID_FK " +
                                  "AFTER DELETE ON Buildings " +
                                  "BEGIN " +
                                  "UPDATE Floors " +
                                  "SET BuildingID = NULL " +
                                  "WHERE BuildingID = OLD.BuildingID; " +
                                  "END";
            command.ExecuteNonQuery();
        }

        /// <summary>
        /// Adds a connect flag that defaults to 0, then rewrites the site and discovery timestamps
        /// in UTC. The rows are read on command and updated on a second command that shares the
        /// transaction.
        /// </summary>
        private void _UpgradeToV10( SQLiteCommand command )
        {
            SQLiteCommand cmd = command.Connection.CreateCommand();
            cmd.Transaction = command.Transaction;

            command.CommandText = "ALTER TABLE NetworkDevices ADD COLUMN ConnectWithPasspartout TINYINT NOT NULL DEFAULT 0;";
            command.ExecuteNonQuery();

            command.CommandText = "SELECT SiteID, CreationDateTime, LastModificationDateTime FROM Sites";
            using( SQLiteDataReader reader = command.ExecuteReader() )
            {
                if( reader.HasRows )
                {
                    cmd.CommandText = "UPDATE Sites SET CreationDateTime = @CreationDateTime, LastModificationDateTime = @LastModificationDateTime WHERE SiteID = @SiteID";
                    cmd.Parameters.Clear();

                    cmd.Parameters.Add( "@SiteID", DbType.Int32 );
                    cmd.Parameters.Add( "@CreationDateTime", DbType.DateTime );
                    cmd.Parameters.Add( "@LastModificationDateTime", DbType.DateTime );

                    while( reader.Read() )
                    {
                        int siteID = Convert.ToInt32( reader[ "SiteID" ] );

                        // ToUniversalTime treats values of Local or Unspecified kind as local time
                        // and shifts them by the machine's offset. For example, at +02:00 a time
                        // of 10:00 becomes 08:00. A value already marked Utc stays as it is.
                        DateTime creationDateTime = Convert.ToDateTime( reader[ "CreationDateTime" ] ).ToUniversalTime();
                        DateTime lastModificationDateTime = Convert.ToDateTime( reader[ "LastModificationDateTime" ] ).ToUniversalTime();

                        cmd.Parameters[ "@SiteID" ].Value = siteID;
                        cmd.Parameters[ "@CreationDateTime" ].Value = creationDateTime;
                        cmd.Parameters[ "@LastModificationDateTime" ].Value = lastModificationDateTime;
                        cmd.ExecuteNonQuery();
                    }
                }
            }

            command.CommandText = "SELECT SystemID, DateTime FROM DiscoveryData";
            using( SQLiteDataReader reader = command.ExecuteReader() )
            {
                if( reader.HasRows )
                {
                    cmd.CommandText = "UPDATE DiscoveryData SET DateTime = @DateTime WHERE SystemID = @SystemID";
                    cmd.Parameters.Clear();

                    cmd.Parameters.Add( "@SystemID", DbType.Int32 );
                    cmd.Parameters.Add( "@DateTime", DbType.DateTime );

                    while( reader.Read() )
                    {
                        int systemID = Convert.ToInt32( reader[ "SystemID" ] );
                        DateTime dateTime = Convert.ToDateTime( reader[ "DateTime" ] ).ToUniversalTime();

                        cmd.Parameters[ "@SystemID" ].Value = systemID;
                        cmd.Parameters[ "@DateTime" ].Value = dateTime;
                        cmd.ExecuteNonQuery();
                    }
                }
            }

            // The command is disposed only here, after both passes have finished.
            cmd.Dispose();
        }

        /// <summary>
        /// This step makes no change to the file and does not use the command.
        /// </summary>
        private void _UpgradeToV11( SQLiteCommand command )
        {
            // No difference in database model
        }

        /// <summary>
        /// Three nullable columns are added, one per statement, so existing network devices read
        /// NULL for each.
        /// </summary>
        private void _UpgradeToV12( SQLiteCommand command )
        {
            command.CommandText = "ALTER TABLE NetworkDevices ADD COLUMN OtherUniqueID INTEGER;";
            command.ExecuteNonQuery();

            command.CommandText = "ALTER TABLE NetworkDevices ADD COLUMN OtherUniqueIDString VARCHAR(8);";
            command.ExecuteNonQuery();

            command.CommandText = "ALTER TABLE NetworkDevices ADD COLUMN OtherVirtualAddress INTEGER;";
            command.ExecuteNonQuery();
        }

        /// <summary>
        /// Existing network devices get the default of 0 for the new flag.
        /// </summary>
        private void _UpgradeToV13( SQLiteCommand command )
        {
            command.CommandText = "ALTER TABLE NetworkDevices ADD COLUMN NeedRedundancyAlignment BIT NOT NULL DEFAULT 0;";
            command.ExecuteNonQuery();
        }

        /// <summary>
        /// This step makes no change to the file and does not use the command.
        /// </summary>
        private void _UpgradeToV14( SQLiteCommand command )
        {
            // No difference in database model
        }

        #endregion

        /// <summary>
        /// Chooses the database file for the band and opens its lifecycle: an existing file is
        /// upgraded and repaired, and a missing file is created, given a schema and sample data.
        /// </summary>
        public SQLiteService( FrequencyBand frequencyBand )
        {
            this._oemVariant = OEMVariant.Default;

            this._frequencyBand = frequencyBand;

            string oldFilePath = ApplicationDataHelper.GetDatabaseFilePath( DB_FILENAME_OLD, frequencyBand );
            string filePath = ApplicationDataHelper.GetDatabaseFilePath( frequencyBand );

            // The legacy file is moved only when the current path is free, so an existing current
            // file is never replaced.
            if( File.Exists( oldFilePath ) && !File.Exists( filePath ) )
            {
                File.Move( oldFilePath, filePath );
            }

            // SQLite turns off foreign key checks on each new connection by default. ForeignKeys =
            // true is what makes the cascades and references declared in the upgrade steps take
            // effect.
            SQLiteConnectionStringBuilder builder = new SQLiteConnectionStringBuilder
                                                    {
                                                        DataSource = filePath,
                                                        Version = 3,
                                                        ForeignKeys = true,
                                                        JournalMode = SQLiteJournalModeEnum.Wal,
                                                    };
            this._connectionString = builder.ToString();

            // Checked after the possible move, so a legacy file that was just moved goes down the
            // upgrade path.
            if( File.Exists( filePath ) )
            {
                // The schema is upgraded first. Data repairs such as
                // _TryFixMissingBuildings_v0_10_0 read tables and columns like Buildings and
                // Floors.BuildingID, which an upgrade step adds.
                this._TryUpgradeDatabase();
                this._TryFixDatabaseData();
            }
            else
            {
                // Creates an empty file at the path; the two calls after it supply the schema and
                // the sample data.
                SQLiteConnection.CreateFile( filePath );

                this._CreateDatabase();
                this._CreateDummyData();
            }
        }
    }
}
