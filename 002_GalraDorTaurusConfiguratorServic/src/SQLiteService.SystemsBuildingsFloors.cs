/*
 * Stores a site's systems, buildings and floors in a SQLite database and counts the devices of a
 * system. Every public method opens its own connection from _connectionString and closes it before
 * returning. The three create methods run their inserts inside a transaction, read the new row's
 * ID back from sqlite_sequence and return the model with that ID filled in. CreateSystem also
 * picks a system code, a pair of network channels and a display colour from what the site's
 * existing systems already use, and seeds a 16 by 32 grid of link index rows for the new system.
 * Updates and deletes each run one statement keyed by the model's ID, and the read methods load
 * every row of the given site into a list.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Drawing;
using System.Linq;
using GalraDor.TaurusConfigurator.Data.DataTypes;
using GalraDor.TaurusConfigurator.Data.Models;

namespace GalraDor.TaurusConfigurator.Services
{
    public partial class SQLiteService : IModelPersistenceService
    {
        // SYSTEM

        public SystemModel CreateSystem(SiteModel site)
        {
            // Debug.Assert only checks in debug builds; in a release build a null site fails at
            // site.SiteID with a NullReferenceException instead. The same holds for the asserts in
            // the other methods.
            System.Diagnostics.Debug.Assert(site != null);

            // The model starts with ID 0 and a fresh GUID. The ID is overwritten with the value
            // read from sqlite_sequence after the insert. _frequencyBand is a class field and also
            // selects the channel tables used below.
            SystemModel system = new SystemModel(site.SiteID, 0, _frequencyBand)
            {
                GUID = Guid.NewGuid()
            };

            using (SQLiteConnection connection = new SQLiteConnection(_connectionString))
            {
                connection.Open();

                using (SQLiteTransaction transaction = connection.BeginTransaction())
                {
                    try
                    {
                        using (SQLiteCommand command = connection.CreateCommand())
                        {
                            // The command is bound to the transaction, so the helper queries that
                            // receive it, the Systems insert and the 512 link index inserts all
                            // run in the same transaction.
                            command.Transaction = transaction;

                            // The site's existing systems drive every choice below, and the
                            // command passed in is reused afterwards for the inserts.
                            List<SystemModel> systems = _GetSystems(site, command);

                            // For the first system of a site nothing is chosen here, so the code,
                            // channels and colour stay as the constructor and property defaults
                            // set them.
                            if (systems.Count > 0)
                            {
                                // One Random with a time-based default seed serves both the code
                                // draw and the colour pick.
                                Random random = new Random();

                                // The codes are copied into a local list, so adding to it inside
                                // the loop never changes the loaded models.
                                List<byte> systemCodes = systems.Select(s => s.SystemCode).ToList();
                                // Next(256) returns 0 to 255, so the cast to byte never truncates.
                                // For example, a draw of 255 stays 255 and a draw of 0 stays 0.
                                system.SystemCode = (byte)random.Next(byte.MaxValue + 1);
                                // Draws another random code while the current one is already
                                // taken. The loop stops only when a free code is drawn or when all
                                // 256 distinct codes are in use. In that last case the drawn value
                                // is kept and duplicates an existing system's code.
                                while (systemCodes.Contains(system.SystemCode) && systemCodes.Distinct().Count() <= byte.MaxValue)
                                {
                                    systemCodes.Add(system.SystemCode);
                                    system.SystemCode = (byte)random.Next(byte.MaxValue + 1);
                                }

                                RadioChannel[] channelsA = RadioChannelHelper.GetNetworkChannelsA(_frequencyBand);
                                RadioChannel[] channelsB = RadioChannelHelper.GetNetworkChannelsB(_frequencyBand);
                                // The occurrence counts are read for channel A only, within this
                                // site and through the same transaction-bound command.
                                IList<RadioChannelOccurrencies> radioChannelOccurrencies = _GetNetworkChannelAOccurrencies(site.SiteID, command);
                                // The helper returns a position in channelsA that is chosen from
                                // the occurrence counts. The same position is then used for both
                                // channel arrays.
                                int index = _GenerateLessUsedRandomIndex(channelsA, radioChannelOccurrencies);
                                // A and B are paired by array position. channelsB must therefore
                                // have at least as many entries as channelsA, or the next line
                                // throws IndexOutOfRangeException.
                                system.NetworkChannelA = channelsA[index];
                                system.NetworkChannelB = channelsB[index];

                                // Colours already used by other systems of the site are left out
                                // of the pick below, unless every named colour is already used.
                                List<Color> usedColors = systems.Select(s => ColorTranslator.FromHtml(s.Color)).ToList();
                                // Enumerates the public static Color properties, which are the
                                // named colours, and excludes White and Transparent. The query
                                // is lazy and is re-run by both Count() and ElementAt().
                                IEnumerable<Color> namedColors = typeof(Color).GetProperties(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public).
                                    Where(p => p.PropertyType == typeof(Color)).
                                    Select(p => (Color)p.GetValue(null)).
                                    Where(c => !c.Equals(Color.White) && !c.Equals(Color.Transparent));
                                // Only the RGB part is compared, because the alpha byte is masked
                                // off. Red's ToArgb is 0xFFFF0000, which masks to 0xFF0000, so a
                                // stored colour with those RGB values excludes Red. Named colours
                                // that share RGB values, such as Aqua and Cyan, are both excluded
                                // once either one is used.
                                IEnumerable<Color> availableColors = namedColors.Where(c => !usedColors.Any(u => (u.ToArgb() & 0xFFFFFF) == (c.ToArgb() & 0xFFFFFF)));
                                // When every named colour is already taken, the full list is used
                                // again, so two systems can end up with the same colour.
                                if (!availableColors.Any())
                                    availableColors = namedColors;
                                // Next(n) returns 0 to n-1, so ElementAt stays in range. Count and
                                // ElementAt each re-run the reflection query, but the set of named
                                // colours is fixed, so the index still points at the same entry.
                                index = random.Next(availableColors.Count());
                                Color color = availableColors.ElementAt(index);
                                // The text stored here is parsed with ColorTranslator.FromHtml
                                // when the next system is created for this site, so ToHexString
                                // must produce a form that FromHtml accepts.
                                system.Color = color.ToHexString();
                            }

                            // SystemID is not in the column list, so the database assigns it.
                            command.CommandText = "INSERT INTO Systems ( SiteID, Color, Description, SystemCode, NetworkChannelA, NetworkChannelB, ExternalJammingLevel, ExternalJammingDuration, ExternalJammingAction, BackupNetworkChannelC, BackupNetworkChannelD, BackupNetworkChannelE, BackupFieldsChannelC, BackupFieldsChannelD, BackupFieldsChannelE, LastEditSource, NeedDiscovery, PasswordView, PasswordEdit, GUID, LastChecksum ) " +
                                                  "VALUES ( @SiteID, @Color, @Description, @SystemCode, @NetworkChannelA, @NetworkChannelB, @ExternalJammingLevel, @ExternalJammingDuration, @ExternalJammingAction, @BackupNetworkChannelC, @BackupNetworkChannelD, @BackupNetworkChannelE, @BackupFieldsChannelC, @BackupFieldsChannelD, @BackupFieldsChannelE, @LastEditSource, @NeedDiscovery, @PasswordView, @PasswordEdit, @GUID, @LastChecksum )";

                            // Removes any parameters the earlier helper queries left on the shared
                            // command, so the insert starts from an empty set.
                            command.Parameters.Clear();
                            command.Parameters.AddWithValue("@SiteID", system.SiteID);
                            command.Parameters.AddWithValue("@Color", system.Color);
                            command.Parameters.AddWithValue("@Description", system.Description);
                            command.Parameters.AddWithValue("@SystemCode", system.SystemCode);
                            command.Parameters.AddWithValue("@NetworkChannelA", system.NetworkChannelA);
                            command.Parameters.AddWithValue("@NetworkChannelB", system.NetworkChannelB);
                            command.Parameters.AddWithValue("@ExternalJammingLevel", system.ExternalJammingLevel);
                            command.Parameters.AddWithValue("@ExternalJammingDuration", system.ExternalJammingDuration);
                            command.Parameters.AddWithValue("@ExternalJammingAction", system.ExternalJammingAction);
                            // Each of the six backup channels is optional. A null is sent as
                            // DBNull so that the column stores SQL NULL.
                            if (system.BackupNetworkChannelC != null)
                                command.Parameters.AddWithValue("@BackupNetworkChannelC", system.BackupNetworkChannelC);
                            else
                                command.Parameters.AddWithValue("@BackupNetworkChannelC", DBNull.Value);
                            if (system.BackupNetworkChannelD != null)
                                command.Parameters.AddWithValue("@BackupNetworkChannelD", system.BackupNetworkChannelD);
                            else
                                command.Parameters.AddWithValue("@BackupNetworkChannelD", DBNull.Value);
                            if (system.BackupNetworkChannelE != null)
                                command.Parameters.AddWithValue("@BackupNetworkChannelE", system.BackupNetworkChannelE);
                            else
                                command.Parameters.AddWithValue("@BackupNetworkChannelE", DBNull.Value);
                            if (system.BackupFieldsChannelC != null)
                                command.Parameters.AddWithValue("@BackupFieldsChannelC", system.BackupFieldsChannelC);
                            else
                                command.Parameters.AddWithValue("@BackupFieldsChannelC", DBNull.Value);
                            if (system.BackupFieldsChannelD != null)
                                command.Parameters.AddWithValue("@BackupFieldsChannelD", system.BackupFieldsChannelD);
                            else
                                command.Parameters.AddWithValue("@BackupFieldsChannelD", DBNull.Value);
                            if (system.BackupFieldsChannelE != null)
                                command.Parameters.AddWithValue("@BackupFieldsChannelE", system.BackupFieldsChannelE);
                            else
                                command.Parameters.AddWithValue("@BackupFieldsChannelE", DBNull.Value);
                            command.Parameters.AddWithValue("@LastEditSource", system.LastEditSource);
                            command.Parameters.AddWithValue("@NeedDiscovery", system.NeedDiscovery);
                            command.Parameters.AddWithValue("@PasswordView", system.PasswordView);
                            command.Parameters.AddWithValue("@PasswordEdit", system.PasswordEdit);
                            command.Parameters.AddWithValue("@GUID", system.GUID);
                            // LastChecksum is a nullable value. Value unwraps it, and the null
                            // case is stored as SQL NULL.
                            if (system.LastChecksum != null)
                                command.Parameters.AddWithValue("@LastChecksum", system.LastChecksum.Value);
                            else
                                command.Parameters.AddWithValue("@LastChecksum", DBNull.Value);

                            // The Systems row is written here, but it only becomes visible to
                            // other connections when the transaction commits.
                            command.ExecuteNonQuery();

                            // sqlite_sequence holds the largest AUTOINCREMENT ID used per table.
                            // Read right after the insert in the same transaction, it gives this
                            // row's ID: if the last system had ID 7, the insert gets 8 and seq
                            // reads 8. The table must be declared AUTOINCREMENT for this row to
                            // exist. With no row, ExecuteScalar returns null and Convert.ToInt32
                            // turns it into 0.
                            command.CommandText = "SELECT seq FROM sqlite_sequence WHERE name = 'Systems'";
                            object result = command.ExecuteScalar();
                            int lastID = Convert.ToInt32(result);
                            system.SystemID = lastID;

                            // Seeds the link index table for the new system. These rows are
                            // committed together with the Systems row.
                            command.CommandText = "INSERT INTO LinkIndexTables ( SystemID, ExpanderNumber, DeviceNumber, LinkIndex ) " +
                                                  "VALUES ( @SystemID, @ExpanderNumber, @DeviceNumber, @LinkIndex )";

                            // The collection is not cleared here, so the Systems insert parameters
                            // stay on the command alongside these four.
                            command.Parameters.AddWithValue("@SystemID", lastID);
                            // Byte-typed parameters are created once, and only their values change
                            // inside the loops. This lets one command object run every insert.
                            command.Parameters.Add("@ExpanderNumber", System.Data.DbType.Byte);
                            command.Parameters.Add("@DeviceNumber", System.Data.DbType.Byte);
                            command.Parameters.AddWithValue("@LinkIndex", 0);

                            // 16 expanders times 32 devices gives 512 rows, numbered from 1 on
                            // both axes, each with LinkIndex 0. The byte counters stop at 17 and
                            // 33, well below 255, so they cannot wrap.
                            for (byte expanderNumber = 1; expanderNumber <= 16; ++expanderNumber)
                            {
                                command.Parameters["@ExpanderNumber"].Value = expanderNumber;
                                for (byte deviceNumber = 1; deviceNumber <= 32; ++deviceNumber)
                                {
                                    command.Parameters["@DeviceNumber"].Value = deviceNumber;
                                    command.ExecuteNonQuery();
                                }
                            }
                        }

                        // Commits the system row and all 512 link rows together. A SQLiteException
                        // raised earlier leaves none of them in the database.
                        transaction.Commit();
                    }
                    catch (SQLiteException exception)
                    {
                        // Only SQLiteException is caught. The rollback discards the partial
                        // inserts before the exception reaches the caller.
                        transaction.Rollback();
                        throw exception;
                    }
                    finally
                    {
                        // The connection closes whether the commit succeeded or an exception is
                        // propagating.
                        connection.Close();
                    }
                }
            }

            // When this is reached, the returned model carries the database-assigned SystemID and
            // the chosen code, channels and colour.
            return system;
        }

        /// <summary>
        /// Overwrites every editable column of one system row without a transaction. SiteID and
        /// GUID are not written, so they keep the values from the insert.
        /// </summary>
        public void UpdateSystem(SystemModel system)
        {
            System.Diagnostics.Debug.Assert(system != null);

            using (SQLiteConnection connection = new SQLiteConnection(_connectionString))
            {
                connection.Open();

                using (SQLiteCommand command = connection.CreateCommand())
                {
                    command.CommandText = "UPDATE Systems " +
                                          "SET Color = @Color, " +
                                              "Description = @Description, " +
                                              "SystemCode = @SystemCode, " +
                                              "NetworkChannelA = @NetworkChannelA, " +
                                              "NetworkChannelB = @NetworkChannelB, " +
                                              "ExternalJammingLevel = @ExternalJammingLevel, " +
                                              "ExternalJammingDuration = @ExternalJammingDuration, " +
                                              "ExternalJammingAction = @ExternalJammingAction, " +
                                              "BackupNetworkChannelC = @BackupNetworkChannelC, " +
                                              "BackupNetworkChannelD = @BackupNetworkChannelD, " +
                                              "BackupNetworkChannelE = @BackupNetworkChannelE, " +
                                              "BackupFieldsChannelC = @BackupFieldsChannelC, " +
                                              "BackupFieldsChannelD = @BackupFieldsChannelD, " +
                                              "BackupFieldsChannelE = @BackupFieldsChannelE, " +
                                              "LastEditSource = @LastEditSource, " +
                                              "NeedDiscovery = @NeedDiscovery, " +
                                              "PasswordView = @PasswordView, " +
                                              "PasswordEdit = @PasswordEdit, " +
                                              "LastChecksum = @LastChecksum " +
                                          "WHERE SystemID = @SystemID";

                    // The parameters are named, so the order they are added in does not need to
                    // match the SQL text.
                    command.Parameters.AddWithValue("@SystemID", system.SystemID);
                    command.Parameters.AddWithValue("@Color", system.Color);
                    command.Parameters.AddWithValue("@Description", system.Description);
                    command.Parameters.AddWithValue("@SystemCode", system.SystemCode);
                    command.Parameters.AddWithValue("@NetworkChannelA", system.NetworkChannelA);
                    command.Parameters.AddWithValue("@NetworkChannelB", system.NetworkChannelB);
                    command.Parameters.AddWithValue("@ExternalJammingLevel", system.ExternalJammingLevel);
                    command.Parameters.AddWithValue("@ExternalJammingDuration", system.ExternalJammingDuration);
                    command.Parameters.AddWithValue("@ExternalJammingAction", system.ExternalJammingAction);
                    // The nullable columns use the same null-to-DBNull mapping as the insert in
                    // CreateSystem.
                    if (system.BackupNetworkChannelC != null)
                        command.Parameters.AddWithValue("@BackupNetworkChannelC", system.BackupNetworkChannelC);
                    else
                        command.Parameters.AddWithValue("@BackupNetworkChannelC", DBNull.Value);
                    if (system.BackupNetworkChannelD != null)
                        command.Parameters.AddWithValue("@BackupNetworkChannelD", system.BackupNetworkChannelD);
                    else
                        command.Parameters.AddWithValue("@BackupNetworkChannelD", DBNull.Value);
                    if (system.BackupNetworkChannelE != null)
                        command.Parameters.AddWithValue("@BackupNetworkChannelE", system.BackupNetworkChannelE);
                    else
                        command.Parameters.AddWithValue("@BackupNetworkChannelE", DBNull.Value);
                    if (system.BackupFieldsChannelC != null)
                        command.Parameters.AddWithValue("@BackupFieldsChannelC", system.BackupFieldsChannelC);
                    else
                        command.Parameters.AddWithValue("@BackupFieldsChannelC", DBNull.Value);
                    if (system.BackupFieldsChannelD != null)
                        command.Parameters.AddWithValue("@BackupFieldsChannelD", system.BackupFieldsChannelD);
                    else
                        command.Parameters.AddWithValue("@BackupFieldsChannelD", DBNull.Value);
                    if (system.BackupFieldsChannelE != null)
                        command.Parameters.AddWithValue("@BackupFieldsChannelE", system.BackupFieldsChannelE);
                    else
                        command.Parameters.AddWithValue("@BackupFieldsChannelE", DBNull.Value);
                    command.Parameters.AddWithValue("@LastEditSource", system.LastEditSource);
                    command.Parameters.AddWithValue("@NeedDiscovery", system.NeedDiscovery);
                    command.Parameters.AddWithValue("@PasswordView", system.PasswordView);
                    command.Parameters.AddWithValue("@PasswordEdit", system.PasswordEdit);
                    if (system.LastChecksum != null)
                        command.Parameters.AddWithValue("@LastChecksum", system.LastChecksum.Value);
                    else
                        command.Parameters.AddWithValue("@LastChecksum", DBNull.Value);

                    // The affected-row count is ignored, so a SystemID with no row updates nothing
                    // and raises no error.
                    command.ExecuteNonQuery();
                }

                connection.Close();
            }
        }

        /// <summary>
        /// Issues one delete on Systems by SystemID. No other table is touched here, so what
        /// happens to that system's link index and device rows depends on the schema.
        /// </summary>
        public void DeleteSystem(SystemModel system)
        {
            System.Diagnostics.Debug.Assert(system != null);

            using (SQLiteConnection connection = new SQLiteConnection(_connectionString))
            {
                connection.Open();

                using (SQLiteCommand command = connection.CreateCommand())
                {
                    command.CommandText = "DELETE FROM Systems " +
                                          "WHERE SystemID = @SystemID";

                    command.Parameters.AddWithValue("@SystemID", system.SystemID);

                    command.ExecuteNonQuery();
                }

                connection.Close();
            }
        }


        // BUILDING

        public IEnumerable<BuildingModel> GetBuildings(SiteModel site)
        {
            // Loads every building of the site into a list. The list is complete before the
            // connection closes, so callers can enumerate it afterwards.
            System.Diagnostics.Debug.Assert(site != null);

            List<BuildingModel> buildings = new List<BuildingModel>();

            using (SQLiteConnection connection = new SQLiteConnection(_connectionString))
            {
                connection.Open();

                using (SQLiteCommand command = connection.CreateCommand())
                {
                    command.CommandText = "SELECT BuildingID, Description, GUID FROM Buildings WHERE SiteID = @SiteID";
                    command.Parameters.AddWithValue("@SiteID", site.SiteID);

                    using (SQLiteDataReader reader = command.ExecuteReader())
                    {
                        // An empty result skips the loop and returns an empty list.
                        if (reader.HasRows)
                        {
                            while (reader.Read())
                            {
                                // SQLite returns INTEGER columns as Int64, hence the conversion to
                                // int.
                                int buildingID = Convert.ToInt32(reader["BuildingID"]);

                                // Convert.ToString turns a NULL Description into an empty string.
                                BuildingModel building = new BuildingModel(site.SiteID, buildingID)
                                {
                                    Description = Convert.ToString(reader["Description"]),
                                };

                                // The GUID is stored as a blob. For a NULL column the as-cast
                                // yields null, and the building keeps the GUID its constructor
                                // gave it.
                                byte[] bytes = reader["GUID"] as byte[];
                                if (bytes != null) building.GUID = new Guid(bytes);

                                buildings.Add(building);
                            }

                        }
                    }
                }

                connection.Close();
            }

            return buildings;
        }

        /// <summary>
        /// Inserts one building using the caller's command, so the insert and the ID read run in
        /// whatever transaction the caller bound to that command.
        /// </summary>
        private BuildingModel _CreateBuilding(int siteID, SQLiteCommand command)
        {
            System.Diagnostics.Debug.Assert(command != null);

            // The ID stays 0 until it is read back from sqlite_sequence below.
            BuildingModel building = new BuildingModel(siteID, 0)
            {
                GUID = Guid.NewGuid()
            };

            command.CommandText = "INSERT INTO Buildings ( SiteID, Description, GUID ) " +
                                  "VALUES ( @SiteID, @Description, @GUID )";

            // Parameters are added without clearing, so the command passed in must not already
            // carry @SiteID, @Description or @GUID.
            command.Parameters.AddWithValue("@SiteID", siteID);
            command.Parameters.AddWithValue("@Description", building.Description);
            command.Parameters.AddWithValue("@GUID", building.GUID);

            command.ExecuteNonQuery();

            // Same ID read-back as for Systems. It relies on Buildings being an AUTOINCREMENT
            // table and on no other insert happening in between.
            command.CommandText = "SELECT seq FROM sqlite_sequence WHERE name = 'Buildings'";
            object result = command.ExecuteScalar();
            int lastID = Convert.ToInt32(result);
            building.BuildingID = lastID;

            return building;
        }

        /// <summary>
        /// Wraps _CreateBuilding in its own connection and transaction.
        /// </summary>
        public BuildingModel CreateBuilding(SiteModel site)
        {
            System.Diagnostics.Debug.Assert(site != null);

            // building stays null only when an exception is thrown. That exception propagates, so
            // the return below is never reached with null.
            BuildingModel building = null;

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
                            // The command already carries the transaction, so the helper's insert
                            // is committed or rolled back together with it.
                            building = _CreateBuilding(site.SiteID, command);
                        }

                        transaction.Commit();
                    }
                    catch (SQLiteException exception)
                    {
                        transaction.Rollback();
                        throw exception;
                    }
                    finally
                    {
                        connection.Close();
                    }
                }
            }

            return building;
        }

        /// <summary>
        /// Only Description is written. SiteID, GUID and the ID keep their stored values.
        /// </summary>
        public void UpdateBuilding(BuildingModel building)
        {
            System.Diagnostics.Debug.Assert(building != null);

            using (SQLiteConnection connection = new SQLiteConnection(_connectionString))
            {
                connection.Open();

                using (SQLiteCommand command = connection.CreateCommand())
                {
                    command.CommandText = "UPDATE Buildings " +
                                          "SET Description = @Description " +
                                          "WHERE BuildingID = @BuildingID";

                    command.Parameters.AddWithValue("@BuildingID", building.BuildingID);
                    command.Parameters.AddWithValue("@Description", building.Description);

                    command.ExecuteNonQuery();
                }

                connection.Close();
            }
        }

        /// <summary>
        /// Deletes only the Buildings row. Floors whose BuildingID points at it are not changed by
        /// this method.
        /// </summary>
        public void DeleteBuilding(BuildingModel building)
        {
            System.Diagnostics.Debug.Assert(building != null);

            using (SQLiteConnection connection = new SQLiteConnection(_connectionString))
            {
                connection.Open();

                using (SQLiteCommand command = connection.CreateCommand())
                {
                    command.CommandText = "DELETE FROM Buildings " +
                                          "WHERE BuildingID = @BuildingID";

                    command.Parameters.AddWithValue("@BuildingID", building.BuildingID);

                    command.ExecuteNonQuery();
                }

                connection.Close();
            }
        }


        // FLOOR

        public IEnumerable<FloorModel> GetFloors(SiteModel site)
        {
            // Loads every floor of the site, whether or not it belongs to a building, into a fully
            // built list.
            System.Diagnostics.Debug.Assert(site != null);

            List<FloorModel> floors = new List<FloorModel>();

            using (SQLiteConnection connection = new SQLiteConnection(_connectionString))
            {
                connection.Open();

                using (SQLiteCommand command = connection.CreateCommand())
                {
                    // BuildingID and BackgroundImage may be NULL and are checked below.
                    // BackgroundImageScaleFactor is not checked.
                    command.CommandText = "SELECT FloorID, BuildingID, Description, BackgroundImage, BackgroundImageScaleFactor, GUID FROM Floors WHERE SiteID = @SiteID";
                    command.Parameters.AddWithValue("@SiteID", site.SiteID);

                    using (SQLiteDataReader reader = command.ExecuteReader())
                    {
                        if (reader.HasRows)
                        {
                            while (reader.Read())
                            {
                                int floorID = Convert.ToInt32(reader["FloorID"]);

                                FloorModel floor = new FloorModel(site.SiteID, floorID, null)
                                {
                                    Description = Convert.ToString(reader["Description"]),
                                    BackgroundImageScaleFactor = Convert.ToDouble(reader["BackgroundImageScaleFactor"])
                                };

                                // A NULL BuildingID leaves the floor's BuildingID as the
                                // constructor set it, which means the floor is not tied to any
                                // building.
                                if (Convert.IsDBNull(reader["BuildingID"]) == false) floor.BuildingID = Convert.ToInt32(reader["BuildingID"]);
                                // The image blob is taken as-is; a NULL column leaves
                                // BackgroundImage unset.
                                if (Convert.IsDBNull(reader["BackgroundImage"]) == false) floor.BackgroundImage = (byte[])reader["BackgroundImage"];
                                // As for buildings, a non-blob GUID leaves the constructor's value
                                // in place.
                                byte[] bytes = reader["GUID"] as byte[];
                                if (bytes != null) floor.GUID = new Guid(bytes);

                                floors.Add(floor);
                            }
                        }
                    }
                }

                connection.Close();
            }

            return floors;
        }

        /// <summary>
        /// The building is optional. Without one, the floor is stored with a NULL BuildingID.
        /// </summary>
        public FloorModel CreateFloor(SiteModel site, BuildingModel building = null)
        {
            System.Diagnostics.Debug.Assert(site != null);

            FloorModel floor = new FloorModel(site.SiteID, 0, null)
            {
                GUID = Guid.NewGuid()
            };

            if (building != null)
            {
                // Only the building's ID is kept; the building itself is not read or changed.
                floor.BuildingID = building.BuildingID;
            }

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

                            // FloorID is not listed, so the database assigns it, and it is read
                            // back below.
                            command.CommandText = "INSERT INTO Floors ( SiteID, BuildingID, Description, BackgroundImage, BackgroundImageScaleFactor, GUID ) " +
                                                  "VALUES ( @SiteID, @BuildingID, @Description, @BackgroundImage, @BackgroundImageScaleFactor, @GUID )";

                            command.Parameters.AddWithValue("@SiteID", floor.SiteID);
                            // When HasValue is true, the boxed nullable becomes a plain int. A
                            // missing building is sent as DBNull so the column stores NULL.
                            if (floor.BuildingID.HasValue)
                                command.Parameters.AddWithValue("@BuildingID", floor.BuildingID);
                            else
                                command.Parameters.AddWithValue("@BuildingID", DBNull.Value);
                            command.Parameters.AddWithValue("@Description", floor.Description);
                            // A newly created floor stores whatever scale factor the model
                            // defaults to, which must not be null for GetFloors to read the row
                            // back.
                            command.Parameters.AddWithValue("@BackgroundImageScaleFactor", floor.BackgroundImageScaleFactor);
                            if (floor.BackgroundImage != null)
                                command.Parameters.AddWithValue("@BackgroundImage", floor.BackgroundImage);
                            else
                                command.Parameters.AddWithValue("@BackgroundImage", DBNull.Value);
                            command.Parameters.AddWithValue("@GUID", floor.GUID);

                            command.ExecuteNonQuery();

                            // Reads the new FloorID from sqlite_sequence within the same
                            // transaction as the insert.
                            command.CommandText = "SELECT seq FROM sqlite_sequence WHERE name = 'Floors'";
                            object result = command.ExecuteScalar();
                            int lastID = Convert.ToInt32(result);
                            floor.FloorID = lastID;
                        }

                        transaction.Commit();
                    }
                    catch (SQLiteException exception)
                    {
                        transaction.Rollback();
                        throw exception;
                    }
                    finally
                    {
                        connection.Close();
                    }
                }
            }

            return floor;
        }

        /// <summary>
        /// Writes the building link, description, image and scale factor. SiteID and GUID are left
        /// unchanged.
        /// </summary>
        public void UpdateFloor(FloorModel floor)
        {
            System.Diagnostics.Debug.Assert(floor != null);

            using (SQLiteConnection connection = new SQLiteConnection(_connectionString))
            {
                connection.Open();

                using (SQLiteCommand command = connection.CreateCommand())
                {
                    command.CommandText = "UPDATE Floors " +
                                          "SET BuildingID = @BuildingID, " +
                                              "Description = @Description, " +
                                              "BackgroundImage = @BackgroundImage, " +
                                              "BackgroundImageScaleFactor = @BackgroundImageScaleFactor " +
                                          "WHERE FloorID = @FloorID";

                    command.Parameters.AddWithValue("@FloorID", floor.FloorID);
                    command.Parameters.AddWithValue("@Description", floor.Description);
                    command.Parameters.AddWithValue("@BackgroundImageScaleFactor", floor.BackgroundImageScaleFactor);
                    // Clearing BuildingID on the model detaches the floor from its building by
                    // storing NULL.
                    if (floor.BuildingID.HasValue)
                        command.Parameters.AddWithValue("@BuildingID", floor.BuildingID);
                    else
                        command.Parameters.AddWithValue("@BuildingID", DBNull.Value);
                    // A null image clears the stored blob rather than keeping the old one.
                    if (floor.BackgroundImage != null)
                        command.Parameters.AddWithValue("@BackgroundImage", floor.BackgroundImage);
                    else
                        command.Parameters.AddWithValue("@BackgroundImage", DBNull.Value);

                    // An unknown FloorID matches no row, and the ignored result means no error is
                    // reported.
                    command.ExecuteNonQuery();
                }

                connection.Close();
            }
        }

        /// <summary>
        /// Deletes one Floors row by FloorID, with no transaction and no other tables touched.
        /// </summary>
        public void DeleteFloor(FloorModel floor)
        {
            System.Diagnostics.Debug.Assert(floor != null);

            using (SQLiteConnection connection = new SQLiteConnection(_connectionString))
            {
                connection.Open();

                using (SQLiteCommand command = connection.CreateCommand())
                {
                    command.CommandText = "DELETE FROM Floors " +
                                          "WHERE FloorID = @FloorID";

                    command.Parameters.AddWithValue("@FloorID", floor.FloorID);

                    command.ExecuteNonQuery();
                }

                connection.Close();
            }
        }


        // OTHER MODELS


        public int GetDevicesCount(SystemModel system)
        {
            // Counts a system's devices as the sum of its rows in two tables: NetworkDevices and
            // ChildDevices.
            System.Diagnostics.Debug.Assert(system != null);

            int count = 0;
            int childDevicesCount = 0;

            using (SQLiteConnection connection = new SQLiteConnection(_connectionString))
            {
                connection.Open();

                using (SQLiteCommand command = connection.CreateCommand())
                {
                    // The parameter is added once, before any CommandText is set, and both COUNT
                    // queries below reuse it.
                    command.Parameters.AddWithValue("@SystemID", system.SystemID);

                    command.CommandText = "SELECT COUNT(*) FROM NetworkDevices WHERE SystemID = @SystemID";
                    // COUNT(*) always returns one row, so the result is never null. For a system
                    // with no devices, it is 0.
                    object result = command.ExecuteScalar();
                    count = Convert.ToInt32(result);

                    command.CommandText = "SELECT COUNT(*) FROM ChildDevices WHERE SystemID = @SystemID";
                    result = command.ExecuteScalar();
                    childDevicesCount = Convert.ToInt32(result);
                }

                connection.Close();
            }

            // For example, 3 network devices and 5 child devices give 8.
            return count + childDevicesCount;
        }
    }
}
