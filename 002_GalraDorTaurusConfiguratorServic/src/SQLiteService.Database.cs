/*
 * Creates, upgrades and corrects the SQLite database behind the persistence service, and counts
 * how often each radio channel is already used at a site. _CreateDatabase builds the whole schema
 * and stamps it as user_version 14, while _TryUpgradeDatabase reads the stored user_version and
 * runs each step delta from there up to 14. _CreateDatabase, _TryUpgradeDatabase and
 * _TryFixDatabaseData each open their own connection from _connectionString, do all work in one
 * transaction, roll back and rethrow on SQLiteException, and close the connection in finally. The
 * two occurrence helpers instead run on a command the caller supplies, so they use its connection
 * and transaction, and they overwrite its text and parameters.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using GalraDor.TaurusConfigurator.Data.DataTypes;
using GalraDor.TaurusConfigurator.Data.Models;
using System.Data.SQLite;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Windows.Media;


namespace GalraDor.TaurusConfigurator.Services
{
    public partial class SQLiteService : IModelPersistenceService
    {
        #region [Common]

        /// <summary>
        /// Builds every table and index of the schema in one transaction, so either the whole
        /// schema exists afterwards or none of it does. The CREATE statements have no IF NOT
        /// EXISTS, so on a database that already holds these tables the first duplicate raises
        /// SQLiteException and everything, including the user_version stamp, is rolled back.
        /// </summary>
        private void _CreateDatabase()
        {
            using (SQLiteConnection connection = new SQLiteConnection(_connectionString))
            {
                connection.Open();

                using (SQLiteTransaction transaction = connection.BeginTransaction())
                {
                    try
                    {
                        using (SQLiteCommand command = connection.CreateCommand())
                        {
                            command.Transaction = transaction;

                            // This number must match the last step in _TryUpgradeDatabase. A
                            // freshly created database then reads back as 14, and every upgrade
                            // block there is skipped.
                            command.CommandText = "PRAGMA user_version = 14";
                            command.ExecuteNonQuery();

                            // Sites is the root table. Systems, Buildings and Floors point at
                            // SiteID with ON DELETE CASCADE, so deleting a site removes everything
                            // under it. In SQLite these foreign key actions only run when the
                            // connection has foreign key enforcement turned on.
                            command.CommandText = "CREATE TABLE Sites ( SiteID                     INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT, Name                       VARCHAR(255) NOT NULL, Description                VARCHAR(255) NOT NULL, CreationDateTime           DATETIME NOT NULL, LastModificationDateTime   DATETIME NOT NULL, CreatorName                VARCHAR(255), CreatorContacts            VARCHAR(255), MantainerName              VARCHAR(255), MantainerContacts          VARCHAR(255), GUID                       BLOB )";
                            command.ExecuteNonQuery();

                            command.CommandText = "CREATE INDEX IDX_Sites_GUID ON Sites(GUID)";
                            command.ExecuteNonQuery();

                            // Each system belongs to one site. The channel columns are TINYINT,
                            // and _GetNetworkChannelAOccurrencies later reads NetworkChannelA back
                            // as a byte. The backup channel columns and LastChecksum are the only
                            // nullable columns apart from GUID.
                            command.CommandText = "CREATE TABLE Systems ( SiteID                     INTEGER NOT NULL, SystemID                   INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT, Color                      VARCHAR(8) NOT NULL, Description                VARCHAR(255) NOT NULL, SystemCode                 TINYINT NOT NULL, NetworkChannelA            TINYINT NOT NULL, NetworkChannelB            TINYINT NOT NULL, ExternalJammingLevel       TINYINT NOT NULL, ExternalJammingDuration    TINYINT NOT NULL, ExternalJammingAction      TINYINT NOT NULL, BackupNetworkChannelC      TINYINT, BackupNetworkChannelD      TINYINT, BackupNetworkChannelE      TINYINT, BackupFieldsChannelC       TINYINT, BackupFieldsChannelD       TINYINT, BackupFieldsChannelE       TINYINT, LastEditSource             TINYINT NOT NULL, NeedDiscovery              BIT NOT NULL, PasswordView               SMALLINT NOT NULL, PasswordEdit               SMALLINT NOT NULL, GUID                       BLOB, LastChecksum               INTEGER, FOREIGN KEY(SiteID) REFERENCES Sites(SiteID) ON UPDATE CASCADE ON DELETE CASCADE )";
                            command.ExecuteNonQuery();

                            // Two CREATE INDEX statements share one CommandText.
                            // System.Data.SQLite runs every statement in the text on a single
                            // ExecuteNonQuery.
                            command.CommandText = "CREATE INDEX IDX_Systems_SystemCode ON Systems(SystemCode); CREATE INDEX IDX_Systems_GUID ON Systems(GUID); ";
                            command.ExecuteNonQuery();

                            // The composite primary key allows one LinkIndex per (system,
                            // expander, device) slot. Inserting the same slot twice fails on the
                            // key, and a slot without an explicit LinkIndex gets 0.
                            command.CommandText = "CREATE TABLE LinkIndexTables (SystemID                   INTEGER NOT NULL, ExpanderNumber             TINYINT NOT NULL, DeviceNumber               TINYINT NOT NULL, LinkIndex                  TINYINT NOT NULL DEFAULT 0, PRIMARY KEY(SystemID, ExpanderNumber, DeviceNumber), FOREIGN KEY(SystemID) REFERENCES Systems(SystemID)ON UPDATE CASCADE ON DELETE CASCADE )";
                            command.ExecuteNonQuery();

                            // Buildings belong to a site and are removed with it through the
                            // cascade.
                            command.CommandText = "CREATE TABLE Buildings ( SiteID                     INTEGER NOT NULL, BuildingID                 INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT, Description                VARCHAR(255) NOT NULL, GUID                       BLOB, FOREIGN KEY(SiteID) REFERENCES Sites(SiteID) ON UPDATE CASCADE ON DELETE CASCADE )";
                            command.ExecuteNonQuery();

                            command.CommandText = "CREATE INDEX IDX_Buildings_GUID ON Buildings(GUID)";
                            command.ExecuteNonQuery();

                            // BuildingID is nullable and uses ON DELETE SET NULL. Deleting a
                            // building therefore leaves its floors attached to the site only,
                            // while deleting the site removes the floors.
                            // BackgroundImageScaleFactor is NOT NULL with no default, so every
                            // insert must supply it.
                            command.CommandText = "CREATE TABLE Floors ( SiteID                     INTEGER NOT NULL, FloorID                    INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT, BuildingID                 INTEGER, Description                VARCHAR(255) NOT NULL, BackgroundImage            BLOB, BackgroundImageScaleFactor DOUBLE NOT NULL, GUID                       BLOB, FOREIGN KEY(SiteID) REFERENCES Sites(SiteID) ON UPDATE CASCADE ON DELETE CASCADE, FOREIGN KEY(BuildingID) REFERENCES Buildings(BuildingID) ON UPDATE CASCADE ON DELETE SET NULL )";
                            command.ExecuteNonQuery();

                            command.CommandText = "CREATE INDEX IDX_Floors_GUID ON Floors(GUID)";
                            command.ExecuteNonQuery();

                            // Network devices are deleted with their system. FloorID uses ON
                            // DELETE SET NULL, so removing a floor only detaches the devices from
                            // it. ConnectWithPasspartout and NeedRedundancyAlignment default to 0
                            // when an insert leaves them out; the other NOT NULL columns have no
                            // default and must be given.
                            command.CommandText = "CREATE TABLE NetworkDevices ( SystemID                   INTEGER NOT NULL, FloorID                    INTEGER, NetworkDeviceID            INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT, Identifier                 INTEGER NOT NULL, DeviceType                 TINYINT NOT NULL, DeviceSubtype              TINYINT NOT NULL, AppMCUFirmwareVersion      VARCHAR(255) NOT NULL, DevFirmwareVersion         VARCHAR(255) NOT NULL, ProductionLot              VARCHAR(255) NOT NULL, UniqueID                   INTEGER NOT NULL, UniqueIDString             VARCHAR(8) NOT NULL, ExpanderNumber             TINYINT, VirtualAddress             INTEGER NOT NULL, CurrentNetworkChannelA     TINYINT NOT NULL, CurrentNetworkChannelB     TINYINT NOT NULL, FieldChannelA              TINYINT NOT NULL, FieldChannelB              TINYINT NOT NULL, CurrentFieldChannelA       TINYINT NOT NULL, CurrentFieldChannelB       TINYINT NOT NULL, TamperConfiguration        TINYINT NOT NULL, PSUConfiguration           TINYINT NOT NULL, Parameter01                TINYINT NOT NULL, Parameter02                TINYINT NOT NULL, Parameter03                TINYINT NOT NULL, Parameter04                TINYINT NOT NULL, Parameter05                TINYINT NOT NULL, Parameter06                TINYINT NOT NULL, Parameter07                TINYINT NOT NULL, Parameter08                TINYINT NOT NULL, Parameter09                TINYINT NOT NULL, Parameter10                TINYINT NOT NULL, OffsetX                    REAL NOT NULL, OffsetY                    REAL NOT NULL, NeedProgramming            BIT NOT NULL, Comment                    VARCHAR(255), FCPNumber                  SMALLINT, FCPLoopNumber              SMALLINT, FCPZoneNumber              SMALLINT, GUID                       BLOB, ConnectWithPasspartout     TINYINT NOT NULL DEFAULT 0, OtherUniqueID              INTEGER, OtherUniqueIDString        VARCHAR(8), OtherVirtualAddress        INTEGER, NeedRedundancyAlignment    BIT NOT NULL DEFAULT 0, FOREIGN KEY(SystemID) REFERENCES Systems(SystemID)ON UPDATE CASCADE ON DELETE CASCADE, FOREIGN KEY(FloorID) REFERENCES Floors(FloorID)ON UPDATE CASCADE ON DELETE SET NULL )";
                            command.ExecuteNonQuery();

                            command.CommandText = "CREATE INDEX IDX_NetworkDevices_ExpanderNumber ON NetworkDevices(ExpanderNumber); CREATE INDEX IDX_NetworkDevices_VirtualAddress ON NetworkDevices(VirtualAddress); CREATE INDEX IDX_NetworkDevices_GUID ON NetworkDevices(GUID); ";
                            command.ExecuteNonQuery();

                            // NetworkDeviceID is both the primary key and the foreign key here, so
                            // a device has at most one manufacturing row, and the row is deleted
                            // with the device. Each column has a default, so an insert naming only
                            // NetworkDeviceID is enough.
                            command.CommandText = "CREATE TABLE NetworkDeviceManufacturingData ( NetworkDeviceID        INTEGER NOT NULL PRIMARY KEY, CustomerCode           TINYINT NOT NULL DEFAULT 255, CustomerName           VARCHAR(255) NOT NULL DEFAULT 'GALRADOR', CustomerCodeFamily     TINYINT NOT NULL DEFAULT 1, CustomerFamilyName     VARCHAR(255) NOT NULL DEFAULT 'Taurus', FOREIGN KEY(NetworkDeviceID) REFERENCES NetworkDevices(NetworkDeviceID) ON UPDATE CASCADE ON DELETE CASCADE )";
                            command.ExecuteNonQuery();

                            // The primary key includes SystemID, but the separate
                            // UNIQUE(SourceNetworkDeviceID, TargetNetworkDeviceID) means a given
                            // source/target pair can be stored only once, whatever the system.
                            // Deleting either device or the system removes the row.
                            command.CommandText = "CREATE TABLE NetworkDeviceDeniedLinks ( SystemID                   INTEGER NOT NULL, SourceNetworkDeviceID      INTEGER NOT NULL, TargetNetworkDeviceID      INTEGER NOT NULL, PRIMARY KEY(SystemID, SourceNetworkDeviceID, TargetNetworkDeviceID), UNIQUE (SourceNetworkDeviceID, TargetNetworkDeviceID), FOREIGN KEY(SystemID) REFERENCES Systems(SystemID) ON UPDATE CASCADE ON DELETE CASCADE, FOREIGN KEY(SourceNetworkDeviceID) REFERENCES NetworkDevices(NetworkDeviceID) ON UPDATE CASCADE ON DELETE CASCADE, FOREIGN KEY(TargetNetworkDeviceID) REFERENCES NetworkDevices(NetworkDeviceID) ON UPDATE CASCADE ON DELETE CASCADE )";
                            command.ExecuteNonQuery();

                            // Each device owns a set of rows numbered by TableRowID. Both hop
                            // columns are nullable, and the rows are deleted with the device.
                            command.CommandText = "CREATE TABLE RoutingTables ( NetworkDeviceID            INTEGER NOT NULL, TableRowID                 INTEGER NOT NULL, HopA                       TINYINT, HopB                       TINYINT, PRIMARY KEY(NetworkDeviceID, TableRowID), FOREIGN KEY(NetworkDeviceID) REFERENCES NetworkDevices(NetworkDeviceID) ON UPDATE CASCADE ON DELETE CASCADE )";
                            command.ExecuteNonQuery();

                            // A child device is deleted with its system. NetworkDeviceID and
                            // FloorID are nullable with ON DELETE SET NULL, so removing the parent
                            // network device or the floor leaves the child in place, just
                            // unassigned.
                            command.CommandText = "CREATE TABLE ChildDevices ( SystemID                   INTEGER NOT NULL, FloorID                    INTEGER, NetworkDeviceID            INTEGER, ChildDeviceID              INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT, Identifier                 INTEGER NOT NULL, DeviceType                 TINYINT NOT NULL, DeviceSubtype              TINYINT NOT NULL, FirmwareVersion            VARCHAR(255) NOT NULL, ProductionLot              VARCHAR(255) NOT NULL, UniqueID                   INTEGER NOT NULL, UniqueIDString             VARCHAR(8) NOT NULL, ExpanderNumber             TINYINT, DeviceNumber               TINYINT, LinkIndex                  TINYINT NOT NULL, VirtualAddress             INTEGER NOT NULL, SupervisionPeriod          TINYINT NOT NULL, LinkFaultTimeout           TINYINT NOT NULL, LedConfiguration           TINYINT NOT NULL, TamperConfiguration        TINYINT NOT NULL, AlarmConfiguration         TINYINT NOT NULL, AutoShutdownPeriod         TINYINT NOT NULL, Parameter01                TINYINT NOT NULL, Parameter02                TINYINT NOT NULL, Parameter03                TINYINT NOT NULL, Parameter04                TINYINT NOT NULL, Parameter05                TINYINT NOT NULL, Parameter06                TINYINT NOT NULL, Parameter07                TINYINT NOT NULL, Parameter08                TINYINT NOT NULL, Parameter09                TINYINT NOT NULL, Parameter10                TINYINT NOT NULL, Parameter11                TINYINT NOT NULL, Parameter12                TINYINT NOT NULL, Parameter13                TINYINT NOT NULL, Parameter14                TINYINT NOT NULL, Parameter15                TINYINT NOT NULL, OffsetX                    REAL NOT NULL, OffsetY                    REAL NOT NULL, NeedLink                   BIT NOT NULL, NeedUpdate                 BIT NOT NULL, Comment                    VARCHAR(255), FCPZoneNumber              SMALLINT, GUID                       BLOB, FOREIGN KEY(SystemID) REFERENCES Systems(SystemID)ON UPDATE CASCADE ON DELETE CASCADE, FOREIGN KEY(FloorID) REFERENCES Floors(FloorID)ON UPDATE CASCADE ON DELETE SET NULL, FOREIGN KEY(NetworkDeviceID) REFERENCES NetworkDevices(NetworkDeviceID) ON UPDATE CASCADE ON DELETE SET NULL )";
                            command.ExecuteNonQuery();

                            // These indexes cover the columns a child device is looked up by:
                            // expander number, device number, virtual address and GUID.
                            command.CommandText = "CREATE INDEX IDX_ChildDevices_ExpanderNumber ON ChildDevices(ExpanderNumber); CREATE INDEX IDX_ChildDevices_DeviceNumber ON ChildDevices(DeviceNumber); CREATE INDEX IDX_ChildDevices_VirtualAddress ON ChildDevices(VirtualAddress); CREATE INDEX IDX_ChildDevices_GUID ON ChildDevices(GUID); ";
                            command.ExecuteNonQuery();

                            // This mirrors NetworkDeviceManufacturingData: one row per child
                            // device at most, filled from the column defaults when omitted, and
                            // deleted with the child.
                            command.CommandText = "CREATE TABLE ChildDeviceManufacturingData ( ChildDeviceID          INTEGER NOT NULL PRIMARY KEY, CustomerCode           TINYINT NOT NULL DEFAULT 255, CustomerName           VARCHAR(255) NOT NULL DEFAULT 'GALRADOR', CustomerCodeFamily     TINYINT NOT NULL DEFAULT 1, CustomerFamilyName     VARCHAR(255) NOT NULL DEFAULT 'Taurus', FOREIGN KEY(ChildDeviceID) REFERENCES ChildDevices(ChildDeviceID) ON UPDATE CASCADE ON DELETE CASCADE )";
                            command.ExecuteNonQuery();

                            // DiscoveryData has no primary key, so any number of rows per system
                            // can accumulate, and they are removed only with the system. The four
                            // matrices are stored as TEXT.
                            command.CommandText = "CREATE TABLE DiscoveryData (SystemID                   INTEGER NOT NULL, DateTime                   DATETIME NOT NULL, IsMark2Included            BIT NOT NULL, LinkQualityMatrix          TEXT NOT NULL, PacketReceivedRatioMatrix  TEXT NOT NULL, DistanceMatrix             TEXT NOT NULL, WorkingDistanceMatrix      TEXT NOT NULL, FOREIGN KEY(SystemID) REFERENCES Systems(SystemID)ON UPDATE CASCADE ON DELETE CASCADE )";
                            command.ExecuteNonQuery();
                        }

                        // Commit runs only after every CREATE has succeeded, so a database is
                        // never left with part of the schema.
                        transaction.Commit();
                    }
                    catch (SQLiteException)
                    {
                        transaction.Rollback();

                        throw;
                    }
                    finally
                    {
                        // The finally block closes the connection on both paths, after Commit or
                        // after Rollback and rethrow.
                        connection.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Creates a sample hierarchy through the service's own Create methods. The calls must stay
        /// in this order: the site comes first, because the system, the building and the floor all
        /// need it, and the building must exist before the floor that refers to it.
        /// </summary>
        private void _CreateDummyData()
        {
            SiteModel site = CreateSite();

            SystemModel system = CreateSystem(site);

            BuildingModel building = CreateBuilding(site);

            FloorModel floor = CreateFloor(site, building);
        }
        #endregion

        #region [Common SQL]

        /// <summary>
        /// Brings an existing database up to user_version 14 one step at a time. For example, a
        /// stored value of 11 runs the steps for 12, 13 and 14 and then writes 14. A stored value
        /// of 14 or higher runs no step and writes nothing. All steps share one command and one
        /// transaction, so a failure in any step rolls back the earlier steps too, and user_version
        /// keeps its old value.
        /// </summary>
        private void _TryUpgradeDatabase()
        {
            using (SQLiteConnection connection = new SQLiteConnection(_connectionString))
            {
                connection.Open();

                using (SQLiteTransaction transaction = connection.BeginTransaction())
                {
                    try
                    {
                        using (SQLiteCommand command = connection.CreateCommand())
                        {
                            command.Transaction = transaction;

                            // SQLite returns 0 for a database whose user_version was never set, so
                            // such a database runs every step from 2 upward.
                            command.CommandText = "PRAGMA user_version";
                            object userVersionObj = command.ExecuteScalar();
                            int originalVersion = Convert.ToInt32(userVersionObj);
                            int newVersion = originalVersion;
                            Debug.WriteLine("SQLiteService: user_version = " + newVersion);

                            //
                            // Upgrade versione Sqlite DB v1 > v2
                            //
                            if (newVersion < 2)
                            {
                                // newVersion rises to each step's number as the step is entered,
                                // so it always holds the highest step applied so far. The blocks
                                // must stay in ascending order, and each runs only when newVersion
                                // is below its number. If a step throws, the transaction rolls
                                // back and newVersion is discarded.
                                newVersion = 2;
                                _UpgradeToV2(command);
                                Debug.WriteLine("SQLiteService: applied delta to user_version 2");
                            }

                            //
                            // Upgrade versione Sqlite DB v2 > v3
                            //
                            if (newVersion < 3)
                            {
                                newVersion = 3;
                                _UpgradeToV3(command);
                                Debug.WriteLine("SQLiteService: applied delta to user_version 3");
                            }

                            //
                            // Upgrade versione Sqlite DB v3 > v4
                            //
                            if (newVersion < 4)
                            {
                                newVersion = 4;
                                _UpgradeToV4(command);
                                Debug.WriteLine("SQLiteService: applied delta to user_version 4");
                            }

                            //
                            // Upgrade versione Sqlite DB v4 > v5
                            //
                            if (newVersion < 5)
                            {
                                newVersion = 5;
                                _UpgradeToV5(command);
                                Debug.WriteLine("SQLiteService: applied delta to user_version 5");
                            }

                            //
                            // Upgrade versione Sqlite DB v5 > v6
                            //
                            if (newVersion < 6)
                            {
                                newVersion = 6;
                                _UpgradeToV6(command);
                                Debug.WriteLine("SQLiteService: applied delta to user_version 6");
                            }

                            //
                            // Upgrade versione Sqlite DB v6 > v7
                            //
                            if (newVersion < 7)
                            {
                                newVersion = 7;
                                _UpgradeToV7(command);
                                Debug.WriteLine("SQLiteService: applied delta to user_version 7");
                            }

                            //
                            // Upgrade versione Sqlite DB v7 > v8
                            //
                            if (newVersion < 8)
                            {
                                newVersion = 8;
                                _UpgradeToV8(command);
                                Debug.WriteLine("SQLiteService: applied delta to user_version 8");
                            }

                            //
                            // Upgrade versione Sqlite DB v8 > v9
                            //
                            if (newVersion < 9)
                            {
                                newVersion = 9;
                                _UpgradeToV9(command);
                                Debug.WriteLine("SQLiteService: applied delta to user_version 9");
                            }

                            //
                            // Upgrade versione Sqlite DB v9 > v10
                            //
                            if (newVersion < 10)
                            {
                                newVersion = 10;
                                _UpgradeToV10(command);
                                Debug.WriteLine("SQLiteService: applied delta to user_version 10");
                            }


                            //
                            // Upgrade versione Sqlite DB v10 > v11
                            //
                            if (newVersion < 11)
                            {
                                newVersion = 11;
                                _UpgradeToV11(command);
                                Debug.WriteLine("SQLiteService: applied delta to user_version 11");
                            }

                            //
                            // Upgrade versione Sqlite DB v11 > v12
                            //
                            if (newVersion < 12)
                            {
                                newVersion = 12;
                                _UpgradeToV12(command);
                                Debug.WriteLine("SQLiteService: applied delta to user_version 12");
                            }

                            //
                            // Upgrade versione Sqlite DB v12 > v13
                            //
                            if (newVersion < 13)
                            {
                                newVersion = 13;
                                _UpgradeToV13(command);
                                Debug.WriteLine("SQLiteService: applied delta to user_version 13");
                            }

                            //
                            // Upgrade versione Sqlite DB v13 > v14
                            //
                            if (newVersion < 14)
                            {
                                newVersion = 14;
                                _UpgradeToV14(command);
                                Debug.WriteLine("SQLiteService: applied delta to user_version 14");
                            }

                            // Validazione versione database con versione applicazione

                            if (originalVersion != newVersion)
                            {
                                command.CommandText = "PRAGMA user_version = " + newVersion;
                                command.ExecuteNonQuery();
                                Debug.WriteLine("SQLiteService: database upgraded from  user_version " + originalVersion + " to " + newVersion);
                            }
                        }

                        // The steps and the new user_version become visible together, and only
                        // here.
                        transaction.Commit();
                    }
                    catch (SQLiteException)
                    {
                        // A failing step leaves the database exactly as it was before the call,
                        // and the exception reaches the caller unchanged.
                        transaction.Rollback();

                        throw;
                    }
                    finally
                    {
                        connection.Close();
                    }
                }
            }
        }
        /// <summary>
        /// Runs data corrections on an already open database in a single transaction. It follows
        /// the same connection, transaction, rollback and close pattern as _CreateDatabase and
        /// _TryUpgradeDatabase.
        /// </summary>
        private void _TryFixDatabaseData()
        {
            // Correzioni a seguito di bug di altre versione che hanno prodotto database con dati non corretti

            using (SQLiteConnection connection = new SQLiteConnection(_connectionString))
            {
                connection.Open();

                using (SQLiteTransaction transaction = connection.BeginTransaction())
                {
                    try
                    {
                        using (SQLiteCommand command = connection.CreateCommand())
                        {
                            command.Transaction = transaction;

                            // The called method gets a command already attached to the
                            // transaction. Everything it writes is committed or rolled back as one
                            // unit.
                            _TryFixMissingBuildings_v0_10_0(command);
                        }

                        transaction.Commit();
                    }
                    catch (SQLiteException)
                    {
                        transaction.Rollback();

                        throw;
                    }
                    finally
                    {
                        connection.Close();
                    }
                }
            }
        }

        #endregion
        #region [Channel occurrencies SQL]

        /// <summary>
        /// Returns every network A channel allowed for _frequencyBand, paired with the number of
        /// systems at the site that use it, ordered from least used to most used. Channels no
        /// system uses stay at 0. For example, with allowed channels P, Q and R and three systems
        /// on Q, Q and P, the result is R:0, P:1, Q:2. The caller must supply a command with an
        /// open connection.
        /// </summary>
        private IList<RadioChannelOccurrencies> _GetNetworkChannelAOccurrencies(Int32 siteID, SQLiteCommand command)
        {
            Debug.Assert(command != null);

            // Seeding every allowed channel with 0 before the query ensures that unused channels
            // still appear in the result, and do so at the front.
            RadioChannel[] channels = RadioChannelHelper.GetNetworkChannelsA(_frequencyBand);

            Dictionary<RadioChannel, Int32> occurrenciesByRadioChannel = channels.ToDictionary(n => n, n => 0);

            command.CommandText = "SELECT NetworkChannelA, COUNT(*) AS Occurrencies FROM Systems WHERE SiteID = @SiteID GROUP BY NetworkChannelA ";

            // The command is shared with other callers, so the parameters a previous use left
            // behind are removed before @SiteID is added.
            command.Parameters.Clear();
            command.Parameters.AddWithValue("@SiteID", siteID);

            using (SQLiteDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    // The channel is stored as an integer and is turned into a byte before being
                    // cast to RadioChannel. Convert.ToByte throws OverflowException for a value
                    // outside 0 to 255.
                    RadioChannel channel = (RadioChannel)Convert.ToByte(reader["NetworkChannelA"]);
                    Int32 occurrencies = Convert.ToInt32(reader["Occurrencies"]);

                    // A stored channel that is not in the allowed list for the current band is
                    // dropped. The result therefore always holds exactly the band's channels, each
                    // once.
                    if (occurrenciesByRadioChannel.ContainsKey(channel))
                    {
                        occurrenciesByRadioChannel[channel] = occurrencies;
                    }
                }
            }

            // OrderBy sorts ascending by count, so the first entries are the least-used channels.
            // The list is built here, so changes made to the dictionary afterwards do not reach
            // it.
            IList<RadioChannelOccurrencies> radioChannelOccurrencies = occurrenciesByRadioChannel.Select(kvp => new RadioChannelOccurrencies(kvp.Key, kvp.Value)).OrderBy(o => o.Occurrencies).ToList();

            return radioChannelOccurrencies;
        }

        /// <summary>
        /// Works like _GetNetworkChannelAOccurrencies, but counts network devices rather than
        /// systems, grouped by FieldChannelA, across every system at the site. For example, two
        /// systems at the site with three devices each on field channel P give P a count of 6.
        /// </summary>
        private IList<RadioChannelOccurrencies> _GetFieldChannelAOccurrencies(Int32 siteID, SQLiteCommand command)
        {
            Debug.Assert(command != null);

            RadioChannel[] channels = RadioChannelHelper.GetFieldChannelsA(_frequencyBand);

            Dictionary<RadioChannel, Int32> occurrenciesByRadioChannel = channels.ToDictionary(n => n, n => 0);

            // The inner join limits the count to devices whose system belongs to @SiteID. A device
            // without a matching Systems row is not counted.
            command.CommandText = "SELECT d.FieldChannelA, COUNT(*) AS Occurrencies FROM NetworkDevices d INNER JOIN Systems s ON d.SystemID = s.SystemID WHERE s.SiteID = @SiteID GROUP BY d.FieldChannelA ";

            command.Parameters.Clear();
            command.Parameters.AddWithValue("@SiteID", siteID);

            using (SQLiteDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    // The same byte conversion and overflow rule as for the network channel apply
                    // to FieldChannelA.
                    RadioChannel channel = (RadioChannel)Convert.ToByte(reader["FieldChannelA"]);
                    Int32 occurrencies = Convert.ToInt32(reader["Occurrencies"]);

                    // Field channels outside the allowed set for the band are dropped, exactly as
                    // in the network version.
                    if (occurrenciesByRadioChannel.ContainsKey(channel))
                    {
                        occurrenciesByRadioChannel[channel] = occurrencies;
                    }
                }
            }

            // The least-used field channels come first. All allowed channels are listed, including
            // those no device uses, which keep a count of 0.
            IList<RadioChannelOccurrencies> radioChannelOccurrencies = occurrenciesByRadioChannel.Select(kvp => new RadioChannelOccurrencies(kvp.Key, kvp.Value)).OrderBy(o => o.Occurrencies).ToList();

            return radioChannelOccurrencies;
        }
        #endregion
    }
}
