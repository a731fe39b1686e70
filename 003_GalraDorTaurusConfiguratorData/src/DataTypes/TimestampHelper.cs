using System;
using System.Diagnostics;
using GalraDor.TaurusConfigurator.Data;

namespace GalraDor.TaurusConfigurator.Data.DataTypes;

public static class TimestampHelper
{
    /// <summary>
    /// Returns DateTime.MinValue both for an all-zero record and for bytes that form no valid date,
    /// so callers cannot tell the two apart.
    /// </summary>
    public static DateTime TryGetTimestamp(byte[] dataBuffer, int startIndex)
    {
        DateTime value = DateTime.MinValue;
        bool isFirmwareResettedDateTime = true;

        Debug.Assert(dataBuffer != null);
        // Needs six bytes from startIndex: day, month, year since 2000, hour, minute, second.
        Debug.Assert(dataBuffer.Length >= (startIndex + 6));

        // NOTE: This code is a dirty hack because the firmware
        // has been programmed to reset all RTC registers to zero.
        // Instead of signaling an error it sends all zeros.
        for (int i = 0; i < 6; i++)
        {
            if (dataBuffer[startIndex + i] != 0)
            {
                isFirmwareResettedDateTime = false;
                break;
            }
        }

        if (!isFirmwareResettedDateTime)
        {
            try
            {
                // For example bytes 15 06 18 0A 1E 00 give 15 June 2018 10:30:00.
                value = new DateTime(
                 2000 + dataBuffer[startIndex + 2],
                 dataBuffer[startIndex + 1],
                 dataBuffer[startIndex + 0],
                 dataBuffer[startIndex + 3],
                 dataBuffer[startIndex + 4],
                 dataBuffer[startIndex + 5]);
            }
            catch (ArgumentOutOfRangeException)
            {
                // ignore
            }
        }

        return value;
    }
}
