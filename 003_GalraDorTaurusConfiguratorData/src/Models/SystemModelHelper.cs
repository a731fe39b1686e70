/*
 * Reads single settings straight from a raw system-table row at the same offsets SystemModel uses,
 * so callers can inspect a row without building a model.
 */
using System.Diagnostics;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes;

namespace GalraDor.TaurusConfigurator.Data.Models
{
    public static class SystemModelHelper
    {
        /// <summary>
        /// Helper to obtain a system's code for a row of raw data W/O creating a temporary `SystemModel`
        /// </summary>
        /// <param name="rowData">The row data to process (must not be `null`)</param>
        /// <returns>The system code</returns>
        public static byte GetSystemCode(byte[] rowData)
        {
            Debug.Assert(rowData != null);
            // Offset 0, matching SystemModel.SystemCode.
            return rowData[0];
        }

        /// <summary>
        /// Helper to obtain a system's last-edit-source for a row of raw data W/O creating a temporary `SystemModel`
        /// </summary>
        /// <param name="rowData">The row data to process (must not be `null`)</param>
        /// <returns>The last-edit-source</returns>
        public static SystemEditSource GetLastEditSource(byte[] rowData)
        {
            Debug.Assert(rowData != null);
            // Offset 12, matching SystemModel.LastEditSource; a row shorter than 13 bytes throws
            // IndexOutOfRangeException.
            return (SystemEditSource)rowData[12];
        }
    }
}
