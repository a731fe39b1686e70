/*
 * Tracks a deadline. Setting either timeout property stores the length and fixes an absolute UTC
 * deadline counted from that moment, and Elapsed compares the current UTC time with that deadline.
 */
using System;

namespace GalraDor.TaurusConfigurator.Services
{
    class TimeoutHelper
    {
        int _timeoutms;
        DateTime maxTimestamp;
        public int TimeoutMilliseconds
        {
            get { return _timeoutms; }
            set
            {
                // int.MaxValue means no deadline, because DateTime.MaxValue is never reached.
                if (value == int.MaxValue)
                    maxTimestamp = DateTime.MaxValue;
                else
                    maxTimestamp = DateTime.UtcNow.AddMilliseconds(value);

                _timeoutms = value;
            }
        }

        public int TimeoutSeconds
        {
            // Integer division drops the remainder, so 1500 ms reads back as 1 second.
            get { return _timeoutms / 1000; }
            set
            {
                if (value == int.MaxValue)
                {
                    maxTimestamp = DateTime.MaxValue;
                    _timeoutms = int.MaxValue;
                }
                else
                {
                    maxTimestamp = DateTime.UtcNow.AddSeconds(value);

                    _timeoutms = value * 1000;
                }
            }
        }

        public bool Elapsed
        {
            get
            {
                // When no timeout was ever set, the deadline is DateTime.MinValue and this is
                // already true; a zero or negative timeout elapses at once.
                return DateTime.UtcNow >= maxTimestamp;
            }
        }

        public static TimeoutHelper GetTimeoutSecond(int seconds)
        {
            TimeoutHelper timeout = new TimeoutHelper();
            timeout.TimeoutSeconds = seconds;
            return timeout;
        }

        public static TimeoutHelper GetTimeoutMillisecond(int ms)
        {
            TimeoutHelper timeout = new TimeoutHelper();
            timeout.TimeoutMilliseconds = ms;
            return timeout;
        } 
    }
}
