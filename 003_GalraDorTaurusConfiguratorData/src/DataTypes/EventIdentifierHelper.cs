/*
 * Splits 16-bit event identifiers into a type byte and a subtype byte, and rebuilds an identifier
 * from the two by scanning every EventIdentifier value. It also classifies identifiers as alarms
 * or faults through their type. Each lookup walks the whole enum, so its cost grows with the
 * number of defined identifiers.
 */
using System;
using System.Linq;

namespace GalraDor.TaurusConfigurator.Data.DataTypes
{
    /// <summary>
    /// Helper methods for <see cref="EventIdentifier"/>
    /// </summary>
    public static class EventIdentifierHelper
    {
        /// <summary>
        /// Get the event type from its bit-fields
        /// </summary>
        /// <param name="id">The event identifier</param>
        /// <returns>The event type identified by argument</returns>
        public static EventType GetEventType(this EventIdentifier id) => (EventType)(byte)((ushort)id >> 8);

        /// <summary>
        /// Get the event subtype from its bit-fields
        /// </summary>
        /// <param name="id">The event identifier</param>
        /// <returns>The subtype identified by argument</returns>
        public static Byte GetEventSubtype(this EventIdentifier id) => (Byte)((ushort)id & 0xFF);

        /// <summary>
        /// Try to get event identifier from its components
        /// </summary>
        /// <param name="type">The event type</param>
        /// <param name="subtype">The event subtype</param>
        /// <param name="identifier">If method succeed, the corresponding event identifier</param>
        /// <returns><see langword="true"/> if method succeed, <see langword="false"/> otherwise</returns>
        public static bool TryGetIdentifier(EventType type, Byte subtype, out EventIdentifier identifier)
        {
            // Enum.GetValues returns the values sorted by numeric value, so if two names share a
            // value, the one found first in that order is returned.
            foreach (EventIdentifier id in Enum.GetValues(typeof(EventIdentifier)))
            {
                // Example: type 0x02 with subtype 0x03 matches only the identifier whose value is
                // 0x0203, since the type is the high byte and the subtype the low byte.
                if (id.GetEventType() == type && id.GetEventSubtype() == subtype)
                {
                    identifier = id;
                    return true;
                }
            }
            // On a miss the out value is None_00 and false is returned. A lookup of None_00's own
            // type and subtype also yields None_00, so test the return value rather than the out
            // value.
            identifier = EventIdentifier.None_00;
            return false;
        }

        /// <summary>
        /// Get event identifier from its components
        /// </summary>
        /// <param name="type">The event type</param>
        /// <param name="subtype">The event subtype</param>
        /// <returns>The corresponding event identifier</returns>
        /// <exception cref="ArgumentOutOfRangeException">Invalid arguments</exception>
        public static EventIdentifier GetIdentifier(EventType type, Byte subtype)
        {
            // Same scan as TryGetIdentifier, but a miss throws instead of returning a flag.
            foreach (EventIdentifier id in Enum.GetValues(typeof(EventIdentifier)))
            {
                if (id.GetEventType() == type && id.GetEventSubtype() == subtype)
                {
                    return id;
                }
            }
            throw new ArgumentOutOfRangeException("Invalid event type/subtype".Translate());
        }

        /// <summary>
        /// Determine if event type is alarm
        /// </summary>
        /// <param name="identifier">The event identifier</param>
        /// <returns><see langword="true"/> in case of alarm, <see langword="false"/> otherwise</returns>
        public static Boolean IsAlarm(this EventIdentifier identifier) => identifier.GetEventType().IsAlarm();

        /// <summary>
        /// Determine if event type is fault
        /// </summary>
        /// <param name="identifier">The event identifier</param>
        /// <returns><see langword="true"/> in case of fault, <see langword="false"/> otherwise</returns>
        public static Boolean IsFault(this EventIdentifier identifier)
        {
            // Repeats the three types of EventTypeHelper.IsFault instead of calling it, so
            // changing one list without the other makes the two answers differ.
            switch (identifier.GetEventType())
            {
                case EventType.ChildDeviceFault:
                case EventType.ExpanderFault:
                case EventType.Tamper:
                    return true;
                default:
                    return false;
            }
        }
    }
}
