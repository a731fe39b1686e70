/*
 * Stores and loads per-system link index tables and discovery data in SQLite. Every method opens
 * its own connection from _connectionString and closes it before returning, so calls share no open
 * connection, only the database file. The writers run their statements inside a transaction and
 * roll back on SQLiteException before rethrowing. The link index writers only update rows that
 * already exist, while SetDiscoveryData replaces a system's row by deleting and then inserting it.
 * The readers return 0, null or false when no row matches.
 */
using System;
using System.Data;
using System.Data.SQLite;
using System.Diagnostics;
using GalraDor.TaurusConfigurator.Data.Models;

namespace GalraDor.TaurusConfigurator.Services
{
    public partial class SQLiteService : IModelPersistenceService
    {
        /// <summary>
        /// Looks up the stored link index of one child device by system, expander number and device
        /// number; it returns 0 when no row matches, so a missing row and a stored 0 give the same
        /// result.
        /// </summary>
        public byte GetLastChildDeviceLinkIndex( ChildDeviceModel device )
        {
            byte linkIndex = 0;

            using ( var connection = new SQLiteConnection( _connectionString ) )
            {
                connection.Open();

                using ( var command = connection.CreateCommand() )
                {
                    command.CommandText =
                        "SELECT LinkIndex FROM LinkIndexTables WHERE " +
                        "SystemID = @SystemID AND ExpanderNumber = @ExpanderNumber AND DeviceNumber = @DeviceNumber";

                    command.Parameters.AddWithValue( "@SystemID", device.SystemID );
                    command.Parameters.AddWithValue( "@ExpanderNumber", device.ExpanderNumber.Value );
                    command.Parameters.AddWithValue( "@DeviceNumber", device.DeviceNumber.Value );

                    using ( var reader = command.ExecuteReader() )
                    {
                        // Only the first matching row is read; any further rows with the same key
                        // are ignored.
                        if ( reader.Read() )
                        {
                            // Convert.ToByte throws if the stored value lies outside 0 to 255 or
                            // cannot be converted.
                            linkIndex = Convert.ToByte( reader[ "LinkIndex" ] );
                        }
                    }
                }

                connection.Close();
            }

            return linkIndex;
        }

        /// <summary>
        /// Writes a whole 16 by 32 table of link indexes for one system, where cell [e, d] belongs
        /// to expander e + 1 and device d + 1; for example linkIndexTable[2, 5] goes to expander 3,
        /// device 6. All 512 updates share one transaction, so an SQLiteException leaves none of
        /// them applied.
        /// </summary>
        public void ReplaceNetworkDeviceLinkIndexTable( SystemModel system, byte[ , ] linkIndexTable )
        {
            // These size checks run only in debug builds; in release builds a smaller table makes
            // the indexing below throw IndexOutOfRangeException, and a larger one has its extra
            // cells ignored.
            Debug.Assert( system != null );
            Debug.Assert( linkIndexTable != null );
            Debug.Assert( linkIndexTable.GetLength( 0 ) == 16 );
            Debug.Assert( linkIndexTable.GetLength( 1 ) == 32 );

            using ( var connection = new SQLiteConnection( _connectionString ) )
            {
                connection.Open();
                using ( var transaction = connection.BeginTransaction() )
                {
                    try
                    {
                        using ( var command = connection.CreateCommand() )
                        {
                            command.Transaction = transaction;

                            // UPDATE changes only existing rows, so if a system has no
                            // LinkIndexTables rows nothing is written and no error is raised.
                            command.CommandText =
                                "UPDATE LinkIndexTables SET LinkIndex = @LinkIndex WHERE " +
                                "SystemID = @SystemID AND ExpanderNumber = @ExpanderNumber AND DeviceNumber = @DeviceNumber";

                            command.Parameters.AddWithValue( "@SystemID", system.SystemID );
                            // The command is prepared once with typed parameters, and the loops
                            // below change only their values for each cell.
                            command.Parameters.Add( "@ExpanderNumber", DbType.Byte );
                            command.Parameters.Add( "@DeviceNumber", DbType.Byte );
                            command.Parameters.Add( "@LinkIndex", DbType.Byte );

                            for ( int e = 0; e < 16; e++ )
                            {
                                // Array indexes start at 0, while expander and device numbers in
                                // the table start at 1.
                                command.Parameters[ "@ExpanderNumber" ].Value = e + 1;

                                for ( int d = 0; d < 32; d++ )
                                {
                                    command.Parameters[ "@DeviceNumber" ].Value = d + 1;
                                    command.Parameters[ "@LinkIndex" ].Value = linkIndexTable[ e, d ];

                                    command.ExecuteNonQuery();
                                }
                            }
                        }

                        // Commit runs only after every cell has been written.
                        transaction.Commit();
                    }
                    catch ( SQLiteException ex )
                    {
                        // Only an SQLiteException triggers this explicit rollback; other
                        // exceptions leave through the using blocks without calling Rollback.
                        transaction.Rollback();
                        throw ex;
                    }
                    finally
                    {
                        // Runs on both success and failure, before the using blocks dispose the
                        // transaction and the connection.
                        connection.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Updates the link indexes of every device under one expander of the device's system,
        /// writing linkIndexes[d] to device number d + 1 under the device's own ExpanderNumber; for
        /// example linkIndexes[0] updates device 1. As in the table version, only existing rows
        /// change, all inside one transaction.
        /// </summary>
        public void ReplaceNetworkDeviceLinkIndexes( NetworkDeviceModel device, byte[] linkIndexes )
        {
            Debug.Assert( device != null );
            Debug.Assert( linkIndexes != null );
            // Checked only in debug builds; the loop uses the array's actual length, so in release
            // builds an array of another length updates that many devices, starting at device 1.
            Debug.Assert( linkIndexes.Length == 32 );

            using ( var connection = new SQLiteConnection( _connectionString ) )
            {
                connection.Open();
                using ( var transaction = connection.BeginTransaction() )
                {
                    try
                    {
                        using ( var command = connection.CreateCommand() )
                        {
                            command.Transaction = transaction;

                            command.CommandText =
                                "UPDATE LinkIndexTables SET LinkIndex = @LinkIndex WHERE " +
                                "SystemID = @SystemID AND ExpanderNumber = @ExpanderNumber AND DeviceNumber = @DeviceNumber";

                            command.Parameters.AddWithValue( "@SystemID", device.SystemID );
                            command.Parameters.AddWithValue( "@ExpanderNumber", device.ExpanderNumber );
                            command.Parameters.Add( "@DeviceNumber", DbType.Byte );
                            command.Parameters.Add( "@LinkIndex", DbType.Byte );

                            for ( int d = 0; d < linkIndexes.Length; d++ )
                            {
                                command.Parameters[ "@DeviceNumber" ].Value = d + 1;
                                command.Parameters[ "@LinkIndex" ].Value = linkIndexes[ d ];

                                command.ExecuteNonQuery();
                            }
                        }

                        transaction.Commit();
                    }
                    catch ( SQLiteException ex )
                    {
                        transaction.Rollback();
                        throw ex;
                    }
                    finally
                    {
                        connection.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Replaces the stored discovery results of one system. The old row is deleted and the new
        /// one inserted in the same transaction, so an SQLiteException during the insert rolls back
        /// the delete as well and leaves the previous data in place.
        /// </summary>
        public void SetDiscoveryData( DiscoveryDataModel discoveryData )
        {
            Debug.Assert( discoveryData != null );

            using ( var connection = new SQLiteConnection( _connectionString ) )
            {
                connection.Open();
                using ( var transaction = connection.BeginTransaction() )
                {
                    try
                    {
                        using ( var command = connection.CreateCommand() )
                        {
                            command.Transaction = transaction;

                            command.CommandText =
                                "DELETE FROM DiscoveryData WHERE SystemID = @SystemID";
                            command.Parameters.AddWithValue( "@SystemID", discoveryData.System.SystemID );
                            command.ExecuteNonQuery();

                            command.CommandText =
                                "INSERT INTO DiscoveryData ( " +
                                "SystemID, DateTime, IsMark2Included, LinkQualityMatrix, PacketReceivedRatioMatrix, DistanceMatrix, WorkingDistanceMatrix " +
                                ") VALUES ( " +
                                "@SystemID, @DateTime, @IsMark2Included, @LinkQualityMatrix, @PacketReceivedRatioMatrix, @DistanceMatrix, @WorkingDistanceMatrix " +
                                ")";

                            command.Parameters.AddWithValue( "@SystemID", discoveryData.System.SystemID );
                            command.Parameters.AddWithValue( "@DateTime", discoveryData.DateTime );
                            command.Parameters.AddWithValue( "@IsMark2Included", discoveryData.IsMark2Included );
                            // Each matrix is stored in its encoded form; GetDiscoveryData reads
                            // these columns back as strings and hands them to the matching
                            // Set...Matrix method.
                            var linkQualityMatrix = discoveryData.GetEncodedLinkQualityMatrix();
                            command.Parameters.AddWithValue( "@LinkQualityMatrix", linkQualityMatrix );
                            var packetReceivedRatioMatrix = discoveryData.GetEncodedPacketReceivedRatioMatrix();
                            command.Parameters.AddWithValue( "@PacketReceivedRatioMatrix", packetReceivedRatioMatrix );
                            var distanceMatrix = discoveryData.GetEncodedDistanceMatrix();
                            command.Parameters.AddWithValue( "@DistanceMatrix", distanceMatrix );
                            var workingDistanceMatrix = discoveryData.GetEncodedWorkingDistanceMatrix();
                            command.Parameters.AddWithValue( "@WorkingDistanceMatrix", workingDistanceMatrix );
                            command.ExecuteNonQuery();
                        }

                        transaction.Commit();
                    }
                    catch ( SQLiteException ex )
                    {
                        transaction.Rollback();
                        throw ex;
                    }
                    finally
                    {
                        connection.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds a DiscoveryDataModel for the given system from its stored row, or returns null
        /// when none exists. The model is first created from the date and the IsMark2Included flag,
        /// then each of the four matrices is decoded into it through its setter.
        /// </summary>
        public DiscoveryDataModel GetDiscoveryData( SystemModel system )
        {
            Debug.Assert( system != null );

            DiscoveryDataModel discoveryData = null;

            using ( var connection = new SQLiteConnection( _connectionString ) )
            {
                connection.Open();

                // A using declaration: the command is disposed when the enclosing connection block
                // ends, after the reader.
                using var command = connection.CreateCommand();
                command.CommandText =
                    "SELECT SystemID, DateTime, IsMark2Included, LinkQualityMatrix, PacketReceivedRatioMatrix, DistanceMatrix, WorkingDistanceMatrix " +
                    "FROM DiscoveryData WHERE SystemID = @SystemID";
                command.Parameters.AddWithValue( "@SystemID", system.SystemID );

                using ( var reader = command.ExecuteReader() )
                {
                    if ( reader.Read() )
                    {
                        // ToUniversalTime treats a value of Local or Unspecified kind as local
                        // time and shifts it to UTC; a value already of Utc kind is kept
                        // unchanged.
                        var dateTime = Convert.ToDateTime( reader[ "DateTime" ] ).ToUniversalTime();
                        var isMark2 = Convert.ToBoolean( reader[ "IsMark2Included" ] );

                        discoveryData = new DiscoveryDataModel( system, dateTime, isMark2 );

                        var linkQualityMatrix = Convert.ToString( reader[ "LinkQualityMatrix" ] );
                        discoveryData.SetLinkQualityMatrix( linkQualityMatrix );

                        var packetReceivedRatioMatrix = Convert.ToString( reader[ "PacketReceivedRatioMatrix" ] );
                        discoveryData.SetPacketReceivedRatioMatrix( packetReceivedRatioMatrix );

                        var distanceMatrix = Convert.ToString( reader[ "DistanceMatrix" ] );
                        discoveryData.SetDistanceMatrix( distanceMatrix );

                        var workingDistanceMatrix = Convert.ToString( reader[ "WorkingDistanceMatrix" ] );
                        discoveryData.SetWorkingDistanceMatrix( workingDistanceMatrix );
                    }
                }

                connection.Close();
            }

            return discoveryData;
        }

        /// <summary>
        /// Reports whether a DiscoveryData row exists for the system without reading its columns;
        /// HasRows is true as soon as one row matches.
        /// </summary>
        public bool HasDiscoveryData( SystemModel system )
        {
            Debug.Assert( system != null );

            bool hasData = false;

            using ( var connection = new SQLiteConnection( _connectionString ) )
            {
                connection.Open();

                using var command = connection.CreateCommand();
                command.CommandText = "SELECT SystemID FROM DiscoveryData WHERE SystemID = @SystemID";
                command.Parameters.AddWithValue( "@SystemID", system.SystemID );

                using ( var reader = command.ExecuteReader() )
                {
                    hasData = reader.HasRows;
                }

                connection.Close();
            }

            return hasData;
        }
    }
}
