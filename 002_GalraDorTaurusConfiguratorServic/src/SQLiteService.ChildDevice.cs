/*
 * Stores and retrieves child devices, denied links between network devices and link-index tables
 * in a SQLite database, one method per operation. Every method opens a fresh connection from
 * _connectionString and closes it before returning, so no connection or transaction outlives a
 * call. Create, update and replace run their statements in a transaction that is rolled back and
 * rethrown on SQLiteException, while delete and single-link insert run as lone statements. Child
 * devices are keyed by ChildDeviceID, which SQLite assigns on insert. Link indexes are stored per
 * SystemID, ExpanderNumber and DeviceNumber and come back as zero-filled byte arrays indexed from
 * zero.
 */
using GalraDor.TaurusConfigurator.Data.DataTypes;
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Data.Models;
using OSVersionExtension;
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Diagnostics;

namespace GalraDor.TaurusConfigurator.Services;

public partial class SQLiteService : IModelPersistenceService
{
    #region Child Device

    /// <summary>
    /// Builds a new child device model for the given system and identifier, inserts it into
    /// ChildDevices and returns the model with its GUID, virtual address and database-assigned
    /// ChildDeviceID filled in. The asserts only run in debug builds, so release callers must pass
    /// a non-null system and a child-device identifier themselves.
    /// </summary>
    public ChildDeviceModel CreateChildDevice( SystemModel system, DeviceIdentifier identifier )
    {
        Debug.Assert( system != null );
        Debug.Assert( identifier.GetDeviceType().IsChildDevice() );

        string strLog = $"{nameof( SQLiteService )}.{nameof( CreateChildDevice )}: SystemID={system.SystemID}, DeviceType={identifier.GetDeviceType()}, DeviceSubtype={identifier.GetDeviceSubtype_Link()}-{identifier.GetDeviceSubtype_Operational()}, DeviceVariant={identifier.GetDeviceVariant()}";
        Debug.WriteLine( strLog );

        // The helper builds the model from the identifier and the service's OEM variant, so
        // defaults for the raw configuration and parameter fields come from there rather than from
        // this method.
        ChildDeviceModel device = ChildDeviceModelHelper.CreateDevice( system, identifier, _oemVariant );
        // A new GUID is generated on every call, so two creates for the same identifier never
        // share one.
        device.GUID = Guid.NewGuid();

        using( SQLiteConnection connection = new SQLiteConnection( _connectionString ) )
        {
            connection.Open();

            using( SQLiteTransaction transaction = connection.BeginTransaction() )
            {
                try
                {
                    using( SQLiteCommand command = connection.CreateCommand() )
                    {
                        // Attaching the transaction before any statement runs keeps the
                        // virtual-address lookup, the insert and the sequence read in one unit of
                        // work.
                        command.Transaction = transaction;

                        // The command is passed in before its text and parameters are set for the
                        // insert, so the lookup runs on it first and reads the table inside the
                        // same transaction that then claims the address.
                        device.VirtualAddress = _GetFirstAvailableVirtualAddress( system, command );

                        // Columns and @-names are listed in the same order as the parameters added
                        // below; a new column needs an entry in both lists and a matching
                        // AddWithValue, here and in UpdateChildDevice.
                        command.CommandText = "INSERT INTO ChildDevices ( SystemID, FloorID, NetworkDeviceID, Identifier, DeviceType, DeviceSubtype, FirmwareVersion, ProductionLot, UniqueID, UniqueIDString, ExpanderNumber, DeviceNumber, LinkIndex, VirtualAddress, SupervisionPeriod, LinkFaultTimeout, LedConfiguration, TamperConfiguration, AlarmConfiguration, AutoShutdownPeriod, Parameter01, Parameter02, Parameter03, Parameter04, Parameter05, Parameter06, Parameter07, Parameter08, Parameter09, Parameter10, Parameter11, Parameter12, Parameter13, Parameter14, Parameter15, OffsetX, OffsetY, NeedLink, NeedUpdate, Comment, FCPZoneNumber, GUID ) VALUES" +
                                                                               " ( @SystemID, @FloorID, @NetworkDeviceID, @Identifier, @DeviceType, @DeviceSubtype, @FirmwareVersion, @ProductionLot, @UniqueID, @UniqueIDString, @ExpanderNumber, @DeviceNumber, @LinkIndex, @VirtualAddress, @SupervisionPeriod, @LinkFaultTimeout, @LedConfiguration, @TamperConfiguration, @AlarmConfiguration, @AutoShutdownPeriod, @Parameter01, @Parameter02, @Parameter03, @Parameter04, @Parameter05, @Parameter06, @Parameter07, @Parameter08, @Parameter09, @Parameter10, @Parameter11, @Parameter12, @Parameter13, @Parameter14, @Parameter15, @OffsetX, @OffsetY, @NeedLink, @NeedUpdate, @Comment, @FCPZoneNumber, @GUID )";
                        command.Parameters.AddWithValue( "@SystemID", device.SystemID );
                        // Optional integers are bound as DBNull.Value when they have no value, so
                        // the column holds SQL NULL rather than a default number; the same pattern
                        // repeats for NetworkDeviceID, ExpanderNumber, DeviceNumber and
                        // FCPZoneNumber.
                        if( device.FloorID.HasValue )
                            command.Parameters.AddWithValue( "@FloorID", device.FloorID );
                        else
                            command.Parameters.AddWithValue( "@FloorID", DBNull.Value );
                        if( device.NetworkDeviceID.HasValue )
                            command.Parameters.AddWithValue( "@NetworkDeviceID", device.NetworkDeviceID );
                        else
                            command.Parameters.AddWithValue( "@NetworkDeviceID", DBNull.Value );
                        command.Parameters.AddWithValue( "@Identifier", device.Identifier );
                        command.Parameters.AddWithValue( "@DeviceType", device.DeviceType );
                        command.Parameters.AddWithValue( "@DeviceSubtype", device.DeviceSubtype );
                        // The firmware version is stored as text with its first three components,
                        // and the production lot and unique ID are also kept as strings next to
                        // the numeric UniqueID.
                        command.Parameters.AddWithValue( "@FirmwareVersion", device.FirmwareVersion.ToString( 3 ) );
                        command.Parameters.AddWithValue( "@ProductionLot", device.ProductionLot.ToString() );
                        command.Parameters.AddWithValue( "@UniqueID", device.UniqueID );
                        command.Parameters.AddWithValue( "@UniqueIDString", UniqueIDHelper.ToString( device.UniqueID ) );
                        if( device.ExpanderNumber.HasValue )
                            command.Parameters.AddWithValue( "@ExpanderNumber", device.ExpanderNumber );
                        else
                            command.Parameters.AddWithValue( "@ExpanderNumber", DBNull.Value );
                        if( device.DeviceNumber.HasValue )
                            command.Parameters.AddWithValue( "@DeviceNumber", device.DeviceNumber );
                        else
                            command.Parameters.AddWithValue( "@DeviceNumber", DBNull.Value );
                        command.Parameters.AddWithValue( "@LinkIndex", device.LinkIndex );
                        command.Parameters.AddWithValue( "@VirtualAddress", device.VirtualAddress );
                        command.Parameters.AddWithValue( "@SupervisionPeriod", device.SupervisionPeriod );
                        command.Parameters.AddWithValue( "@LinkFaultTimeout", device.LinkFaultTimeout );
                        // The Raw* properties are written instead of any typed views of the
                        // configuration, so the columns hold the raw stored values.
                        command.Parameters.AddWithValue( "@LedConfiguration", device.RawLedConfiguration );
                        command.Parameters.AddWithValue( "@TamperConfiguration", device.RawTamperConfiguration );
                        command.Parameters.AddWithValue( "@AlarmConfiguration", device.RawAlarmConfiguration );
                        command.Parameters.AddWithValue( "@AutoShutdownPeriod", device.AutoShutdownPeriod );
                        command.Parameters.AddWithValue( "@Parameter01", device.RawParameter01 );
                        command.Parameters.AddWithValue( "@Parameter02", device.RawParameter02 );
                        command.Parameters.AddWithValue( "@Parameter03", device.RawParameter03 );
                        command.Parameters.AddWithValue( "@Parameter04", device.RawParameter04 );
                        command.Parameters.AddWithValue( "@Parameter05", device.RawParameter05 );
                        command.Parameters.AddWithValue( "@Parameter06", device.RawParameter06 );
                        command.Parameters.AddWithValue( "@Parameter07", device.RawParameter07 );
                        command.Parameters.AddWithValue( "@Parameter08", device.RawParameter08 );
                        command.Parameters.AddWithValue( "@Parameter09", device.RawParameter09 );
                        command.Parameters.AddWithValue( "@Parameter10", device.RawParameter10 );
                        command.Parameters.AddWithValue( "@Parameter11", device.RawParameter11 );
                        command.Parameters.AddWithValue( "@Parameter12", device.RawParameter12 );
                        command.Parameters.AddWithValue( "@Parameter13", device.RawParameter13 );
                        command.Parameters.AddWithValue( "@Parameter14", device.RawParameter14 );
                        command.Parameters.AddWithValue( "@Parameter15", device.RawParameter15 );
                        command.Parameters.AddWithValue( "@OffsetX", device.OffsetX );
                        command.Parameters.AddWithValue( "@OffsetY", device.OffsetY );
                        command.Parameters.AddWithValue( "@NeedLink", device.NeedLink );
                        command.Parameters.AddWithValue( "@NeedUpdate", device.NeedUpdate );
                        // An empty comment is stored as NULL, so a device saved with "" reads back
                        // with no comment value rather than an empty string.
                        if( string.IsNullOrEmpty( device.Comment ) )
                            command.Parameters.AddWithValue( "@Comment", DBNull.Value );
                        else
                            command.Parameters.AddWithValue( "@Comment", device.Comment );
                        if( device.FCPZoneNumber.HasValue == false )
                            command.Parameters.AddWithValue( "@FCPZoneNumber", DBNull.Value );
                        else
                            command.Parameters.AddWithValue( "@FCPZoneNumber", device.FCPZoneNumber );
                        command.Parameters.AddWithValue( "@GUID", device.GUID );

                        command.ExecuteNonQuery();

                        // For a table with AUTOINCREMENT, sqlite_sequence holds the highest ID
                        // handed out, and inside this transaction that is the row just inserted;
                        // if seq was 41 before, the insert takes 42 and 42 is read back.
                        command.CommandText = "SELECT seq FROM sqlite_sequence WHERE name = 'ChildDevices'";
                        object obj = command.ExecuteScalar();
                        int seq = Convert.ToInt32( obj );
                        // The ID is only written to the model after the insert succeeded, so on
                        // failure ChildDeviceID keeps whatever value the helper gave it.
                        device.ChildDeviceID = seq;
                    }
                    transaction.Commit();
                }
                catch( SQLiteException exc )
                {
                    // Rolling back undoes the insert, so no half-created device stays in the
                    // table; the caller still holds no returned model because the exception
                    // propagates.
                    transaction.Rollback();
                    throw exc;
                }
                finally
                {
                    // The connection is closed in finally, so it is released whether the commit
                    // succeeds or the exception is rethrown.
                    connection.Close();
                }
            }
        }

        return device;
    }

    /// <summary>
    /// Overwrites every stored column of the row with the matching ChildDeviceID from the model,
    /// then, for an addressed device, copies its LinkIndex into LinkIndexTables. The GUID is not
    /// part of the SET list, so it stays as assigned at creation.
    /// </summary>
    public void UpdateChildDevice( ChildDeviceModel device )
    {
        Debug.Assert( device != null );

        string strLog = $"{nameof( SQLiteService )}.{nameof( UpdateChildDevice )}: SystemID={device.SystemID}, FloorID={device.FloorID}, NetworkDeviceID={device.NetworkDeviceID}, ChildDeviceID={device.ChildDeviceID}";
        Debug.WriteLine( strLog );

        using( SQLiteConnection connection = new SQLiteConnection( _connectionString ) )
        {
            connection.Open();
            using( SQLiteTransaction transaction = connection.BeginTransaction() )
            {
                try
                {
                    using( SQLiteCommand command = connection.CreateCommand() )
                    {
                        // The WHERE clause matches on ChildDeviceID only, so a model whose ID has
                        // no row updates nothing and no error is raised.
                        command.CommandText = "UPDATE ChildDevices SET SystemID = @SystemID, FloorID = @FloorID, NetworkDeviceID = @NetworkDeviceID, Identifier = @Identifier, DeviceType = @DeviceType, DeviceSubtype = @DeviceSubtype, FirmwareVersion = @FirmwareVersion, ProductionLot = @ProductionLot, UniqueID = @UniqueID, UniqueIDString = @UniqueIDString, ExpanderNumber = @ExpanderNumber, DeviceNumber = @DeviceNumber, LinkIndex = @LinkIndex, VirtualAddress = @VirtualAddress, SupervisionPeriod = @SupervisionPeriod, LinkFaultTimeout = @LinkFaultTimeout, LedConfiguration = @LedConfiguration, TamperConfiguration = @TamperConfiguration, AlarmConfiguration = @AlarmConfiguration, AutoShutdownPeriod = @AutoShutdownPeriod, Parameter01 = @Parameter01, Parameter02 = @Parameter02, Parameter03 = @Parameter03, Parameter04 = @Parameter04, Parameter05 = @Parameter05, Parameter06 = @Parameter06, Parameter07 = @Parameter07, Parameter08 = @Parameter08, Parameter09 = @Parameter09, Parameter10 = @Parameter10, Parameter11 = @Parameter11, Parameter12 = @Parameter12, Parameter13 = @Parameter13, Parameter14 = @Parameter14, Parameter15 = @Parameter15, OffsetX = @OffsetX, OffsetY = @OffsetY, NeedLink = @NeedLink, NeedUpdate = @NeedUpdate, Comment = @Comment, FCPZoneNumber = @FCPZoneNumber WHERE ChildDeviceID = @ChildDeviceID";
                        command.Parameters.AddWithValue( "@SystemID", device.SystemID );
                        if( device.FloorID.HasValue )
                            command.Parameters.AddWithValue( "@FloorID", device.FloorID );
                        else
                            command.Parameters.AddWithValue( "@FloorID", DBNull.Value );
                        if( device.NetworkDeviceID.HasValue )
                            command.Parameters.AddWithValue( "@NetworkDeviceID", device.NetworkDeviceID );
                        else
                            command.Parameters.AddWithValue( "@NetworkDeviceID", DBNull.Value );
                        // Parameters are bound by name, so @ChildDeviceID can be added here, ahead
                        // of the SET values, without changing the result.
                        command.Parameters.AddWithValue( "@ChildDeviceID", device.ChildDeviceID );
                        command.Parameters.AddWithValue( "@Identifier", device.Identifier );
                        command.Parameters.AddWithValue( "@DeviceType", device.DeviceType );
                        command.Parameters.AddWithValue( "@DeviceSubtype", device.DeviceSubtype );
                        command.Parameters.AddWithValue( "@FirmwareVersion", device.FirmwareVersion.ToString( 3 ) );
                        command.Parameters.AddWithValue( "@ProductionLot", device.ProductionLot.ToString() );
                        command.Parameters.AddWithValue( "@UniqueID", device.UniqueID );
                        command.Parameters.AddWithValue( "@UniqueIDString", UniqueIDHelper.ToString( device.UniqueID ) );
                        if( device.ExpanderNumber.HasValue )
                            command.Parameters.AddWithValue( "@ExpanderNumber", device.ExpanderNumber );
                        else
                            command.Parameters.AddWithValue( "@ExpanderNumber", DBNull.Value );
                        if( device.DeviceNumber.HasValue )
                            command.Parameters.AddWithValue( "@DeviceNumber", device.DeviceNumber );
                        else
                            command.Parameters.AddWithValue( "@DeviceNumber", DBNull.Value );
                        command.Parameters.AddWithValue( "@LinkIndex", device.LinkIndex );
                        command.Parameters.AddWithValue( "@VirtualAddress", device.VirtualAddress );
                        command.Parameters.AddWithValue( "@SupervisionPeriod", device.SupervisionPeriod );
                        command.Parameters.AddWithValue( "@LinkFaultTimeout", device.LinkFaultTimeout );
                        command.Parameters.AddWithValue( "@LedConfiguration", device.RawLedConfiguration );
                        command.Parameters.AddWithValue( "@TamperConfiguration", device.RawTamperConfiguration );
                        command.Parameters.AddWithValue( "@AlarmConfiguration", device.RawAlarmConfiguration );
                        command.Parameters.AddWithValue( "@AutoShutdownPeriod", device.AutoShutdownPeriod );
                        command.Parameters.AddWithValue( "@Parameter01", device.RawParameter01 );
                        command.Parameters.AddWithValue( "@Parameter02", device.RawParameter02 );
                        command.Parameters.AddWithValue( "@Parameter03", device.RawParameter03 );
                        command.Parameters.AddWithValue( "@Parameter04", device.RawParameter04 );
                        command.Parameters.AddWithValue( "@Parameter05", device.RawParameter05 );
                        command.Parameters.AddWithValue( "@Parameter06", device.RawParameter06 );
                        command.Parameters.AddWithValue( "@Parameter07", device.RawParameter07 );
                        command.Parameters.AddWithValue( "@Parameter08", device.RawParameter08 );
                        command.Parameters.AddWithValue( "@Parameter09", device.RawParameter09 );
                        command.Parameters.AddWithValue( "@Parameter10", device.RawParameter10 );
                        command.Parameters.AddWithValue( "@Parameter11", device.RawParameter11 );
                        command.Parameters.AddWithValue( "@Parameter12", device.RawParameter12 );
                        command.Parameters.AddWithValue( "@Parameter13", device.RawParameter13 );
                        command.Parameters.AddWithValue( "@Parameter14", device.RawParameter14 );
                        command.Parameters.AddWithValue( "@Parameter15", device.RawParameter15 );
                        command.Parameters.AddWithValue( "@OffsetX", device.OffsetX );
                        command.Parameters.AddWithValue( "@OffsetY", device.OffsetY );
                        command.Parameters.AddWithValue( "@NeedLink", device.NeedLink );
                        command.Parameters.AddWithValue( "@NeedUpdate", device.NeedUpdate );
                        // Same empty-to-NULL rule as on insert, so updating a comment to "" clears
                        // it in the database.
                        if( string.IsNullOrEmpty( device.Comment ) )
                            command.Parameters.AddWithValue( "@Comment", DBNull.Value );
                        else
                            command.Parameters.AddWithValue( "@Comment", device.Comment );
                        if( device.FCPZoneNumber.HasValue == false )
                            command.Parameters.AddWithValue( "@FCPZoneNumber", DBNull.Value );
                        else
                            command.Parameters.AddWithValue( "@FCPZoneNumber", device.FCPZoneNumber );
                        command.ExecuteNonQuery();

                        // Only devices with a non-empty Address have a link-index entry to keep in
                        // step; the branch reads ExpanderNumber.Value and DeviceNumber.Value,
                        // which throw if either is null, so a non-empty Address must come with
                        // both numbers set.
                        if( device.Address.IsEmpty == false )
                        {
                            command.CommandText = "UPDATE LinkIndexTables SET LinkIndex = @LinkIndex WHERE SystemID = @SystemID AND ExpanderNumber = @ExpanderNumber AND DeviceNumber = @DeviceNumber";
                            // Clearing drops the many bindings of the previous statement so the
                            // link-index update is bound with exactly its four values.
                            command.Parameters.Clear();
                            command.Parameters.AddWithValue( "@SystemID", device.SystemID );
                            command.Parameters.AddWithValue( "@ExpanderNumber", device.ExpanderNumber.Value );
                            command.Parameters.AddWithValue( "@DeviceNumber", device.DeviceNumber.Value );
                            command.Parameters.AddWithValue( "@LinkIndex", device.LinkIndex );
                            // This UPDATE only changes an existing LinkIndexTables row; if none
                            // matches the system, expander and device, zero rows change and
                            // nothing is inserted.
                            command.ExecuteNonQuery();
                        }
                    }
                    // Committing here makes the device row and its link-index row change together;
                    // a SQLiteException in either statement rolls both back.
                    transaction.Commit();
                }
                catch( SQLiteException exc )
                {
                    transaction.Rollback();
                    throw exc;
                }
                finally
                {
                    connection.Close();
                }
            }
        }
    }

    /// <summary>
    /// Removes the row with the model's ChildDeviceID in a single statement without a transaction;
    /// if no row has that ID, nothing is deleted and no error is raised.
    /// </summary>
    public void DeleteChildDevice( ChildDeviceModel device )
    {
        Debug.Assert( device != null );

        string strLog = $"{nameof( SQLiteService )}.{nameof( DeleteChildDevice )}: SystemID={device.SystemID}, FloorID={device.FloorID}, NetworkDeviceID={device.NetworkDeviceID}, ChildDeviceID={device.ChildDeviceID}";
        Debug.WriteLine( strLog );

        using( SQLiteConnection connection = new SQLiteConnection( _connectionString ) )
        {
            connection.Open();

            using( SQLiteCommand command = connection.CreateCommand() )
            {
                command.CommandText = "DELETE FROM ChildDevices WHERE ChildDeviceID = @ChildDeviceID";
                command.Parameters.AddWithValue( "@ChildDeviceID", device.ChildDeviceID );
                command.ExecuteNonQuery();
            }

            connection.Close();
        }
    }

    #endregion

    #region Network Denied Link

    /// <summary>
    /// Reads every denied link stored for the system into a new list; a system with no rows yields
    /// an empty list, never null.
    /// </summary>
    public IEnumerable<NetworkDeviceLinkModel> GetNetworkDeviceDeniedLinks( SystemModel system )
    {
        Debug.Assert( system != null );

        List<NetworkDeviceLinkModel> deniedLinks = new List<NetworkDeviceLinkModel>();

        using( SQLiteConnection connection = new SQLiteConnection( _connectionString ) )
        {
            connection.Open();

            using( SQLiteCommand command = connection.CreateCommand() )
            {
                command.CommandText = "SELECT SourceNetworkDeviceID, TargetNetworkDeviceID FROM NetworkDeviceDeniedLinks WHERE SystemID = @SystemID";
                command.Parameters.AddWithValue( "@SystemID", system.SystemID );
                using( SQLiteDataReader reader = command.ExecuteReader() )
                {
                    // HasRows only skips the loop when the query returns nothing; Read alone would
                    // give the same result.
                    if( reader.HasRows )
                    {
                        while( reader.Read() )
                        {
                            int sourceNetworkDeviceID = Convert.ToInt32( reader["SourceNetworkDeviceID"] );
                            int targetNetworkDeviceID = Convert.ToInt32( reader["TargetNetworKDeviceID"] );
                            // The returned models take SystemID from the argument rather than from
                            // the row, which matches because the query filters on it.
                            NetworkDeviceLinkModel deniedLink = new NetworkDeviceLinkModel( system.SystemID, sourceNetworkDeviceID, targetNetworkDeviceID );
                            deniedLinks.Add( deniedLink );
                        }
                    }
                }
            }
            connection.Close();
        }

        return deniedLinks;
    }

    /// <summary>
    /// Inserts one denied link for the system, taking the system ID from the system argument and
    /// the two device IDs from the link model.
    /// </summary>
    public void AddNetworkDeviceDeniedLink( SystemModel system, NetworkDeviceLinkModel deniedLink )
    {
        Debug.Assert( system != null );
        Debug.Assert( deniedLink != null );

        using( SQLiteConnection connection = new SQLiteConnection( _connectionString ) )
        {
            connection.Open();

            using( SQLiteCommand command = connection.CreateCommand() )
            {
                command.CommandText = "INSERT INTO NetworkDeviceDeniedLinks ( SystemID, SourceNetworkDeviceID, TargetNetworkDeviceID ) VALUES ( @SystemID, @SourceNetworkDeviceID, @TargetNetworkDeviceID )";
                command.Parameters.AddWithValue( "@SystemID", system.SystemID );
                command.Parameters.AddWithValue( "@SourceNetworkDeviceID", deniedLink.SourceNetworkDeviceID );
                command.Parameters.AddWithValue( "@TargetNetworkDeviceID", deniedLink.TargetNetworkDeviceID );
                // No transaction is used for a single statement; a failing insert throws straight
                // to the caller.
                command.ExecuteNonQuery();
            }

            connection.Close();
        }
    }

    /// <summary>
    /// Replaces the whole set of denied links for a system: deletes all existing rows for it, then
    /// inserts each given link, all inside one transaction. An empty sequence leaves the system
    /// with no denied links.
    /// </summary>
    public void ReplaceNetworkDeviceDeniedLinks( SystemModel system, IEnumerable<NetworkDeviceLinkModel> deniedLinks )
    {
        Debug.Assert( system != null );
        Debug.Assert( deniedLinks != null );

        using( SQLiteConnection connection = new SQLiteConnection( _connectionString ) )
        {
            connection.Open();

            using( SQLiteTransaction transaction = connection.BeginTransaction() )
            {
                try
                {
                    using( SQLiteCommand command = connection.CreateCommand() )
                    {
                        command.Transaction = transaction;

                        command.CommandText = "DELETE FROM NetworkDeviceDeniedLinks WHERE SystemID = @SystemID";
                        // @SystemID stays bound after the DELETE and is reused by the INSERT
                        // below, since the parameter collection is not cleared when the text
                        // changes.
                        command.Parameters.AddWithValue( "@SystemID", system.SystemID );
                        command.ExecuteNonQuery();

                        command.CommandText = "INSERT INTO NetworkDeviceDeniedLinks ( SystemID, SourceNetworkDeviceID, TargetNetworkDeviceID ) VALUES ( @SystemID, @SourceNetworkDeviceID, @TargetNetworkDeviceID )";
                        // The two ID parameters are added once with a placeholder value and then
                        // given each link's values in the loop, so one command is reused for every
                        // row.
                        command.Parameters.AddWithValue( "@SourceNetworkDeviceID", 0 );
                        command.Parameters.AddWithValue( "@TargetNetworkDeviceID", 0 );
                        // The sequence is enumerated inside the open transaction, so it is read
                        // only once and any exception it throws ends the method before commit.
                        foreach( NetworkDeviceLinkModel model in deniedLinks )
                        {
                            command.Parameters["@SourceNetworkDeviceID"].Value = model.SourceNetworkDeviceID;
                            command.Parameters["@TargetNetworkDeviceID"].Value = model.TargetNetworkDeviceID;
                            command.ExecuteNonQuery();
                        }
                    }
                    transaction.Commit();
                }
                catch( SQLiteException exc )
                {
                    // Rolling back restores the previous denied links, since the DELETE is undone
                    // along with any inserts already made.
                    transaction.Rollback();
                    throw exc;
                }
                finally
                {
                    connection.Close();
                }
            }
        }
    }

    #endregion

    #region Channel Link

    /// <summary>
    /// Returns the system's link indexes as a 16 by 32 table indexed by expander number minus one
    /// and device number minus one. Positions with no stored row stay 0.
    /// </summary>
    public byte[,] GetNetworkDeviceLinkIndexTable( SystemModel system )
    {
        byte[,] linkIndexTable = new byte[16, 32];

        using( SQLiteConnection connection = new SQLiteConnection( _connectionString ) )
        {
            connection.Open();

            using( SQLiteCommand command = connection.CreateCommand() )
            {
                command.CommandText = "SELECT ExpanderNumber, DeviceNumber, LinkIndex FROM LinkIndexTables WHERE SystemID = @SystemID";
                // The method uses system without an assert, so a null system throws when its
                // SystemID is read.
                command.Parameters.AddWithValue( "@SystemID", system.SystemID );
                using( SQLiteDataReader reader = command.ExecuteReader() )
                {
                    while( reader.Read() )
                    {
                        // Convert.ToByte throws OverflowException for a stored value above 255 or
                        // below 0, so every column read here must fit in a byte.
                        byte expanderNumber = Convert.ToByte( reader["ExpanderNumber"] );
                        byte deviceNumber = Convert.ToByte( reader["DeviceNumber"] );
                        byte linkIndex = Convert.ToByte( reader["LinkIndex"] );
                        // Expander and device numbers are one-based in the table; expander 3 and
                        // device 7 land in [2, 6]. A number of 0, or above 16 for expanders or 32
                        // for devices, falls outside the array and throws
                        // IndexOutOfRangeException.
                        linkIndexTable[expanderNumber - 1, deviceNumber - 1] = linkIndex;
                    }
                }
            }

            connection.Close();
        }

        return linkIndexTable;
    }

    /// <summary>
    /// Returns the 32 link indexes stored for one network device's expander, indexed by device
    /// number minus one, with 0 where no row exists.
    /// </summary>
    public byte[] GetNetworkDeviceLinkIndexes( NetworkDeviceModel device )
    {
        byte[] linkIndexes = new byte[32];

        using( SQLiteConnection connection = new SQLiteConnection( _connectionString ) )
        {
            connection.Open();

            using( SQLiteCommand command = connection.CreateCommand() )
            {
                command.CommandText = "SELECT DeviceNumber, LinkIndex FROM LinkIndexTables WHERE SystemID = @SystemID AND ExpanderNumber = @ExpanderNumber";
                command.Parameters.AddWithValue( "@SystemID", device.SystemID );
                // ExpanderNumber.Value throws InvalidOperationException if the device has no
                // expander number, so this method only works for devices that have one.
                command.Parameters.AddWithValue( "@ExpanderNumber", device.ExpanderNumber.Value );
                using( SQLiteDataReader reader = command.ExecuteReader() )
                {
                    while( reader.Read() )
                    {
                        byte deviceNumber = Convert.ToByte( reader["DeviceNumber"] );
                        byte linkIndex = Convert.ToByte( reader["LinkIndex"] );
                        // A device number of 5 writes slot 4; numbers of 0 or above 32 throw
                        // IndexOutOfRangeException.
                        linkIndexes[deviceNumber - 1] = linkIndex;
                    }
                }
            }

            connection.Close();
        }

        return linkIndexes;
    }

    #endregion
}
