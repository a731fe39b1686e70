/*
 * Reads and writes sites and the systems under them in a SQLite database, and adds helpers that
 * pick a radio channel and give out device virtual addresses. Each public method opens its own
 * connection from _connectionString, runs its SQL through one command and closes the connection
 * before returning. Private helpers that take a SQLiteCommand run on the caller's open connection,
 * so several can share one connection or transaction; they clear the command's parameters first
 * because the command may still hold earlier ones. CreateSite is the only method here that uses a
 * transaction, so the insert and the read-back of the new ID happen together.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Data.SQLite;
namespace GalraDor.TaurusConfigurator.Services
{
    using GalraDor.TaurusConfigurator.Data.Models;
    using GalraDor.TaurusConfigurator.Localization;
    using GalraDor.TaurusConfigurator.Data.DataTypes;
    using GalraDor.TaurusConfigurator.Data.Models.DataTypes;

    public partial class SQLiteService : GalraDor.TaurusConfigurator.Data.Models.IModelPersistenceService
    {

        #region Metodi privati
        /// <summary>
        /// Returns an index into availableChannels for a channel chosen at random among those tied
        /// at the lowest occurrence count. The first entry of channelOccurrencies is taken as the
        /// minimum, so the list is expected to be sorted by ascending Occurrencies. The result is 0
        /// when channelOccurrencies is empty or when the chosen channel is not in
        /// availableChannels.
        /// </summary>
        private int _GenerateLessUsedRandomIndex(GalraDor.TaurusConfigurator.Data.DataTypes.RadioChannel[] availableChannels, IList<GalraDor.TaurusConfigurator.Data.DataTypes.RadioChannelOccurrencies> channelOccurrencies)
        {
            Debug.Assert(availableChannels != null);

            Debug.Assert(availableChannels.Any());

            Debug.Assert(channelOccurrencies != null);

            // With no occurrence data every channel counts as unused, so the first available
            // channel is chosen.
            if (!channelOccurrencies.Any())
                return 0;

            // Example: counts X=2, Y=2, Z=5 give minOccurrencies 2 and minChannels [X, Y]. Z is
            // never picked.
            int minOccurrencies = channelOccurrencies[0].Occurrencies;
            var minChannels =
                channelOccurrencies.Where(co => co.Occurrencies == minOccurrencies).ToList();
            Random random = new();
            // Next(n) returns a value from 0 to n-1, so each tied channel has the same chance.
            int index = random.Next(minChannels.Count);
            GalraDor.TaurusConfigurator.Data.DataTypes.RadioChannel channel = minChannels[index].Channel;
            int returnValue = 0;
            // Maps the chosen channel back to its position in availableChannels. The first match
            // wins, and 0 stays if there is no match.
            for (int i = 0; i < availableChannels.Length; i++)
            {
                if (availableChannels[i] == channel)
                {
                    returnValue = i;
                    break;
                }
            }

            return returnValue;
        }
        /// <summary>
        /// Finds the lowest positive virtual address not yet used in the system. It looks at
        /// network devices, child devices and the second address of network devices whose
        /// ExpanderNumber is 1. UNION removes duplicates, which the gap scan below relies on,
        /// because each sorted value must be distinct for position i to line up with address i+1.
        /// </summary>
        private ushort _GetFirstAvailableVirtualAddress(SystemModel system, SQLiteCommand command)
        {
            Debug.Assert(system != null);

            Debug.Assert(command != null);

            List<ushort> virtualAddresses = [];
            // The third SELECT renames OtherVirtualAddress to VirtualAddress so the reader can
            // read every row through one column name.
            command.CommandText =
                "SELECT VirtualAddress FROM NetworkDevices WHERE SystemID = @SystemID " +
                "UNION " +
                "SELECT VirtualAddress FROM ChildDevices WHERE SystemID = @SystemID " +
                "UNION " +
                "SELECT OtherVirtualAddress AS VirtualAddress FROM NetworkDevices " +
                "WHERE ExpanderNumber = 1 AND SystemID = @SystemID AND OtherVirtualAddress IS NOT NULL";
            // The caller passes in its own command, so any parameters left from an earlier query
            // are removed before @SystemID is bound.
            command.Parameters.Clear();
            command.Parameters.AddWithValue("@SystemID", system.SystemID);
            using (SQLiteDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    ushort virtualAddress = Convert.ToUInt16(reader["VirtualAddress"]);
                    virtualAddresses.Add(virtualAddress);
                }
            }
            if (virtualAddresses.Count > 0)
            {
                virtualAddresses.Sort();
                // Position i should hold address i+1 if there are no gaps. The first mismatch is a
                // free address. Example: used {1, 2, 4}; i=2 expects 3 but finds 4, so 3 is
                // returned.
                for (int i = 0; i < virtualAddresses.Count; i++)
                {
                    ushort newVirtAddr = (ushort)(i + 1);
                    if (newVirtAddr != virtualAddresses[i])
                    {
                        return newVirtAddr;
                    }
                }
                // No gaps, as with {1, 2, 3}, so the next address after the highest is returned,
                // here 4.
                return (ushort)(virtualAddresses.Count + 1);
            }
            else
            {
                // A system with no addresses in use starts at 1.
                return 1;
            }
        }
        #endregion Metodi privati
        #region Metodi pubblici
        public int GetDatabaseVersion()
        {
            int returnValue = 0;
            using (SQLiteConnection connection = new SQLiteConnection(this._connectionString))
            {
                connection.Open();
                using (SQLiteCommand command = connection.CreateCommand())
                {

                    command.CommandText = "PRAGMA user_version";
                    object scalar = command.ExecuteScalar();
                    returnValue = Convert.ToInt32(scalar);
                }

                connection.Close();
            }
            return returnValue;
        }

        /// <summary>
        /// Public entry point that opens a connection and passes its command to
        /// _GetNetworkChannelAOccurrencies.
        /// </summary>
        public IList<RadioChannelOccurrencies> GetNetworkChannelAOccurrencies(int siteID)
        {
            IList<RadioChannelOccurrencies> returnValue = null;
            using (SQLiteConnection connection = new SQLiteConnection(this._connectionString))
            {
                connection.Open();
                using (SQLiteCommand command = connection.CreateCommand())
                {
                    returnValue = this._GetNetworkChannelAOccurrencies(siteID, command);
                }

                connection.Close();
            }
            return returnValue;
        }

        /// <summary>
        /// Public entry point that opens a connection and passes its command to
        /// _GetFieldChannelAOccurrencies.
        /// </summary>
        public IList<RadioChannelOccurrencies> GetFieldChannelAOccurrencies(int siteID)
        {
            IList<RadioChannelOccurrencies> returnValue = null;
            using (SQLiteConnection connection = new SQLiteConnection(this._connectionString))
            {
                connection.Open();
                using (SQLiteCommand command = connection.CreateCommand())
                {
                    returnValue = this._GetFieldChannelAOccurrencies(siteID, command);
                }

                connection.Close();
            }
            return returnValue;
        }
        /// <summary>
        /// Loads every row of Sites into a SiteModel. An empty table gives an empty list. Optional
        /// columns are set only when not NULL, so a model keeps its own defaults for missing
        /// values.
        /// </summary>
        public IEnumerable<SiteModel> GetSites()
        {
            List<SiteModel> returnValue = [];
            using (SQLiteConnection connection = new SQLiteConnection(this._connectionString))
            {
                connection.Open();
                using SQLiteCommand command = connection.CreateCommand();
                command.CommandText = "SELECT SiteID, Name, Description, CreationDateTime, LastModificationDateTime, CreatorName, CreatorContacts, MantainerName, MantainerContacts, GUID FROM Sites";
                using (SQLiteDataReader reader = command.ExecuteReader())
                {
                    if (reader.HasRows)
                    {
                        while (reader.Read())
                        {
                            int siteID = Convert.ToInt32(reader["SiteID"]);
                            // ToUniversalTime treats a parsed value of unspecified kind as local
                            // time and shifts it, so both timestamps come back as UTC.
                            SiteModel site = new(siteID)
                            {
                                Name = Convert.ToString(reader["Name"]),
                                Description = Convert.ToString(reader["Description"]),
                                CreationDateTime = Convert.ToDateTime(reader["CreationDateTime"]).ToUniversalTime(),
                                LastModificationDateTime = Convert.ToDateTime(reader["LastModificationDateTime"]).ToUniversalTime(),

                            };
                            // CreateSite and UpdateSite store empty strings as NULL, so null and
                            // empty text both read back as the model's default here.
                            if (!Convert.IsDBNull(reader["CreatorName"]))
                                site.CreatorName = Convert.ToString(reader["CreatorName"]);
                            if (!Convert.IsDBNull(reader["CreatorContacts"]))
                                site.CreatorContacts = Convert.ToString(reader["CreatorContacts"]);
                            if (!Convert.IsDBNull(reader["MantainerName"]))
                                site.MantainerName = Convert.ToString(reader["MantainerName"]);
                            if (!Convert.IsDBNull(reader["MantainerContacts"]))
                                site.MantainerContacts = Convert.ToString(reader["MantainerContacts"]);
                            // The GUID is set only when the column holds a byte array. NULL or any
                            // other stored type leaves the model's GUID unchanged, and new
                            // Guid(byte[]) needs exactly 16 bytes.
                            if (reader["GUID"] is byte[] guidBytes)
                                site.GUID = new Guid(guidBytes);
                            returnValue.Add(site);
                        }
                    }
                }

                connection.Close();
            }
            return returnValue;
        }

        /// <summary>
        /// Builds a new SiteModel with ID 0 and a fresh Guid, inserts it with its default property
        /// values, then sets SiteID to the ID the database assigned and returns the model.
        /// </summary>
        public SiteModel CreateSite()
        {
            SiteModel returnValue = new(0) { GUID = Guid.NewGuid() };

            using (SQLiteConnection connection = new SQLiteConnection(this._connectionString))
            {
                connection.Open();
                using (SQLiteTransaction transaction = connection.BeginTransaction())
                {
                    try
                    {

                        using (SQLiteCommand command = connection.CreateCommand())
                        {
                            // The command must be enlisted in the transaction so the insert and
                            // the sequence read run inside it.
                            command.Transaction = transaction;
                            command.CommandText = "INSERT INTO Sites ( Name, Description, CreationDateTime, LastModificationDateTime, CreatorName, CreatorContacts, MantainerName, MantainerContacts, GUID ) VALUES ( @Name, @Description, @CreationDateTime, @LastModificationDateTime, @CreatorName, @CreatorContacts, @MantainerName, @MantainerContacts, @GUID )";
                            command.Parameters.AddWithValue("@Name", returnValue.Name);
                            command.Parameters.AddWithValue("@Description", returnValue.Description);
                            command.Parameters.AddWithValue("@CreationDateTime", returnValue.CreationDateTime);
                            command.Parameters.AddWithValue("@LastModificationDateTime", returnValue.LastModificationDateTime);
                            // Null or empty strings are written as NULL, which GetSites reads back
                            // as unset.
                            if (string.IsNullOrEmpty(returnValue.CreatorName))
                                command.Parameters.AddWithValue("@CreatorName", DBNull.Value);
                            else
                                command.Parameters.AddWithValue("@CreatorName", returnValue.CreatorName);
                            if (string.IsNullOrEmpty(returnValue.CreatorContacts))
                                command.Parameters.AddWithValue("@CreatorContacts", DBNull.Value);
                            else
                                command.Parameters.AddWithValue("@CreatorContacts", returnValue.CreatorContacts);
                            if (string.IsNullOrEmpty(returnValue.MantainerName))
                                command.Parameters.AddWithValue("@MantainerName", DBNull.Value);
                            else
                                command.Parameters.AddWithValue("@MantainerName", returnValue.MantainerName);
                            if (string.IsNullOrEmpty(returnValue.MantainerContacts))
                                command.Parameters.AddWithValue("@MantainerContacts", DBNull.Value);
                            else
                                command.Parameters.AddWithValue("@MantainerContacts", returnValue.MantainerContacts);
                            // GetSites restores this value only when it comes back from the
                            // database as a byte array.
                            command.Parameters.AddWithValue("@GUID", returnValue.GUID);
                            command.ExecuteNonQuery();
                            // sqlite_sequence keeps the highest AUTOINCREMENT key used per table.
                            // Read in the same transaction right after the insert, it gives the
                            // new site's ID. If Sites has no row there, the scalar is null and
                            // Convert.ToInt32 turns it into 0.
                            command.CommandText = "SELECT seq FROM sqlite_sequence WHERE name = 'Sites'";
                            object scalar = command.ExecuteScalar();
                            int seq = Convert.ToInt32(scalar);
                            returnValue.SiteID = seq;
                        }
                        transaction.Commit();
                    }
                    catch (SQLiteException)
                    {
                        // Undoes the insert, then rethrows the same exception with its stack trace
                        // kept. Other exception types skip this handler.
                        transaction.Rollback();
                        throw;
                    }
                    finally
                    {
                        // Runs after a commit and after a rollback, so the connection is closed
                        // either way.
                        connection.Close();
                    }
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Overwrites every stored column of the row whose SiteID matches, except GUID, which this
        /// statement leaves as it is. If no row matches, nothing changes and no error is raised,
        /// because the affected-row count is ignored.
        /// </summary>
        public void UpdateSite(SiteModel site)
        {
            Debug.Assert(site != null);

            using (SQLiteConnection connection = new SQLiteConnection(this._connectionString))
            {
                connection.Open();
                using (SQLiteCommand command = connection.CreateCommand())
                {
                    command.CommandText = "UPDATE Sites SET Name = @Name, Description = @Description, CreationDateTime = @CreationDateTime, LastModificationDateTime = @LastModificationDateTime, CreatorName = @CreatorName, CreatorContacts = @CreatorContacts, MantainerName = @MantainerName, MantainerContacts = @MantainerContacts WHERE SiteID = @SiteID";
                    command.Parameters.AddWithValue("@SiteID", site.SiteID);
                    command.Parameters.AddWithValue("@Name", site.Name);
                    command.Parameters.AddWithValue("@Description", site.Description);
                    command.Parameters.AddWithValue("@CreationDateTime", site.CreationDateTime);
                    command.Parameters.AddWithValue("@LastModificationDateTime", site.LastModificationDateTime);
                    // Uses the same null-for-empty rule as CreateSite, so saving an empty string
                    // clears the column to NULL.
                    if (string.IsNullOrEmpty(site.CreatorName))
                        command.Parameters.AddWithValue("@CreatorName", DBNull.Value);
                    else
                        command.Parameters.AddWithValue("@CreatorName", site.CreatorName);
                    if (string.IsNullOrEmpty(site.CreatorContacts))
                        command.Parameters.AddWithValue("@CreatorContacts", DBNull.Value);
                    else
                        command.Parameters.AddWithValue("@CreatorContacts", site.CreatorContacts);
                    if (string.IsNullOrEmpty(site.MantainerName))
                        command.Parameters.AddWithValue("@MantainerName", DBNull.Value);
                    else
                        command.Parameters.AddWithValue("@MantainerName", site.MantainerName);
                    if (string.IsNullOrEmpty(site.MantainerContacts))
                        command.Parameters.AddWithValue("@MantainerContacts", DBNull.Value);
                    else
                        command.Parameters.AddWithValue("@MantainerContacts", site.MantainerContacts);
                    command.ExecuteNonQuery();
                }

                connection.Close();
            }
        }

        /// <summary>
        /// Deletes the Sites row whose SiteID matches. A SiteID with no row deletes nothing and
        /// raises no error.
        /// </summary>
        public void DeleteSite(SiteModel site)
        {
            Debug.Assert(site != null);

            using (SQLiteConnection connection = new SQLiteConnection(this._connectionString))
            {
                connection.Open();
                using (SQLiteCommand command = connection.CreateCommand())
                {
                    command.CommandText = "DELETE FROM Sites WHERE SiteID = @SiteID";
                    command.Parameters.AddWithValue("@SiteID", site.SiteID);
                    command.ExecuteNonQuery();
                }

                connection.Close();
            }
        }

        /// <summary>
        /// Loads every Systems row for the site into a SystemModel, passing the site's ID and the
        /// service's _frequencyBand to each model. It runs on the caller's command so it can share
        /// an open connection.
        /// </summary>
        private List<SystemModel> _GetSystems(SiteModel site, SQLiteCommand command)
        {
            Debug.Assert(site != null);

            Debug.Assert(command != null);

            List<SystemModel> returnValue = [];
            command.CommandText = "SELECT SystemID, Color, Description, SystemCode, NetworkChannelA, NetworkChannelB, ExternalJammingLevel, ExternalJammingDuration, ExternalJammingAction, BackupNetworkChannelC, BackupNetworkChannelD, BackupNetworkChannelE, BackupFieldsChannelC, BackupFieldsChannelD, BackupFieldsChannelE, LastEditSource, NeedDiscovery, PasswordView, PasswordEdit, GUID, LastChecksum FROM Systems WHERE SiteID = @SiteID";
            // Removes parameters left from earlier use of the command before @SiteID is bound.
            command.Parameters.Clear();
            command.Parameters.AddWithValue("@SiteID", site.SiteID);
            using (SQLiteDataReader reader = command.ExecuteReader())
            {
                if (reader.HasRows)
                {
                    while (reader.Read())
                    {
                        int systemID = Convert.ToInt32(reader["SystemID"]);
                        // Columns set in the initializer are converted without a NULL check, so a
                        // NULL in any of them makes the conversion throw. ExternalJammingLevel is
                        // read as Int32 and cast to sbyte in an unchecked context, so negative
                        // levels survive; 200 would become -56.
                        SystemModel system = new(site.SiteID, systemID, this._frequencyBand)
                        {
                            Color = Convert.ToString(reader["Color"]),
                            Description = Convert.ToString(reader["Description"]),
                            SystemCode = Convert.ToByte(reader["SystemCode"]),
                            NetworkChannelA = (RadioChannel)(Convert.ToByte(reader["NetworkChannelA"])),
                            NetworkChannelB = (RadioChannel)(Convert.ToByte(reader["NetworkChannelB"])),
                            ExternalJammingLevel = (sbyte)(Convert.ToInt32(reader["ExternalJammingLevel"])),
                            ExternalJammingDuration = (Convert.ToByte(reader["ExternalJammingDuration"])),
                            ExternalJammingAction = (ExternalJammingAction)(Convert.ToByte(reader["ExternalJammingAction"])),
                            LastEditSource = (SystemEditSource)(Convert.ToByte(reader["LastEditSource"])),
                            NeedDiscovery = Convert.ToBoolean(reader["NeedDiscovery"]),
                            PasswordView = Convert.ToUInt16(reader["PasswordView"]),
                            PasswordEdit = Convert.ToUInt16(reader["PasswordEdit"])
                        };
                        // Backup channels are optional, so a NULL leaves the model's default in
                        // place.
                        if (!Convert.IsDBNull(reader["BackupNetworkChannelC"]))
                            system.BackupNetworkChannelC = (RadioChannel)(Convert.ToByte(reader["BackupNetworkChannelC"]));
                        if (!Convert.IsDBNull(reader["BackupNetworkChannelD"]))
                            system.BackupNetworkChannelD = (RadioChannel)(Convert.ToByte(reader["BackupNetworkChannelD"]));
                        if (!Convert.IsDBNull(reader["BackupNetworkChannelE"]))
                            system.BackupNetworkChannelE = (RadioChannel)(Convert.ToByte(reader["BackupNetworkChannelE"]));
                        if (!Convert.IsDBNull(reader["BackupFieldsChannelC"]))
                            system.BackupFieldsChannelC = (RadioChannel)(Convert.ToByte(reader["BackupFieldsChannelC"]));
                        if (!Convert.IsDBNull(reader["BackupFieldsChannelD"]))
                            system.BackupFieldsChannelD = (RadioChannel)(Convert.ToByte(reader["BackupFieldsChannelD"]));
                        if (!Convert.IsDBNull(reader["BackupFieldsChannelE"]))
                            system.BackupFieldsChannelE = (RadioChannel)(Convert.ToByte(reader["BackupFieldsChannelE"]));
                        // As for sites, the GUID is restored only from a byte array.
                        if (reader["GUID"] is byte[] guidBytes)
                            system.GUID = new Guid(guidBytes);
                        if (!Convert.IsDBNull(reader["LastChecksum"]))
                        {
                            // Convert.ToInt32 throws for a stored value outside the Int32 range.
                            // The uint cast then reinterprets the bits, so a stored -1 becomes
                            // 4294967295, which means checksums must be stored in signed 32-bit
                            // form.
                            system.LastChecksum = (uint)Convert.ToInt32(reader["LastChecksum"]);
                        }
                        returnValue.Add(system);
                    }
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Public wrapper that opens its own connection for _GetSystems and closes it once the list
        /// is built.
        /// </summary>
        public IEnumerable<SystemModel> GetSystems(SiteModel site)
        {
            Debug.Assert(site != null);


            List<SystemModel> returnValue;
            using (SQLiteConnection connection = new SQLiteConnection(this._connectionString))
            {
                connection.Open();
                using (SQLiteCommand command = connection.CreateCommand())
                {
                    returnValue = this._GetSystems(site, command);
                }

                connection.Close();
            }
            return returnValue;
        }
        #endregion Metodi pubblici
    }
}
