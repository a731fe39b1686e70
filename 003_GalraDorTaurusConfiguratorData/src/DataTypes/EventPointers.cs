using System;

namespace GalraDor.TaurusConfigurator.Data.DataTypes
{
    /// <summary>
    /// Helper class for event pointers
    /// </summary>
    public class EventPointers
    {
        /// <summary>
        /// Index of first event stored in event log
        /// </summary>
        public UInt16 FirstEventIndex { get; set; }

        /// <summary>
        /// Index of last power-on event stored in event log
        /// </summary>
        public UInt16 LastPowerOnEventIndex { get; set; }

        /// <summary>
        /// Index of last event stored in event log
        /// </summary>
        public UInt16 LastEventIndex { get; set; }

        /// <summary>
        /// Event log maximum capacity
        /// </summary>
        public UInt16 EventLogCapacity { get; set; }

        /// <summary>
        /// Default constructor
        /// </summary>
        public EventPointers()
        {
        }
    }
}
