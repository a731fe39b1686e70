/*
 * Abstract root of every log record, carrying an epoch counter and a timestamp that start at 0 and
 * DateTime.MinValue.
 */
using System;

namespace GalraDor.TaurusConfigurator.Services.Logging
{  
    public abstract class LogEntry
    {
        public const sbyte RSSI_MIN_VALUE  = -128;
        public const sbyte RSSI_MAX_VALUE  = 20;

        public int Epoch { get; set; }
        public DateTime Timestamp { get; set; }

        public LogEntry()
        {
            Epoch = 0;
            Timestamp = DateTime.MinValue;
        }
    }
}
