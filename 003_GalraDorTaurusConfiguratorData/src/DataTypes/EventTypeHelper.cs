/*
 * Classifies event types. Alarm means only ChildDeviceAlarm, and fault means child-device fault,
 * expander fault or tamper. IsDefined accepts those four plus the commissioning, lifecycle,
 * output, debug and SmartEvacuationLight_Cloud types. EventIdentifierHelper builds its alarm test
 * on IsAlarm here and repeats the fault list.
 */
using System;

namespace GalraDor.TaurusConfigurator.Data.DataTypes
{
    /// <summary>
    /// Helper methods for <see cref="EventType"/>
    /// </summary>
    public static class EventTypeHelper
    {
        /// <summary>
        /// Determine if event type is alarm
        /// </summary>
        /// <param name="type">The event type</param>
        /// <returns><see langword="true"/> in case of alarm, <see langword="false"/> otherwise</returns>
        public static Boolean IsAlarm(this EventType type) => type == EventType.ChildDeviceAlarm;

        /// <summary>
        /// Determine if event type is fault
        /// </summary>
        /// <param name="type">The event type</param>
        /// <returns><see langword="true"/> in case of fault, <see langword="false"/> otherwise</returns>
        public static Boolean IsFault(this EventType type)
        {
            // Tamper is counted as a fault, never as an alarm.
            switch (type)
            {
                case EventType.ChildDeviceFault:
                case EventType.ExpanderFault:
                case EventType.Tamper:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Determine if event type is fault or alarm
        /// </summary>
        /// <param name="type">The event type</param>
        /// <returns><see langword="true"/> in case of fault or alarm, <see langword="false"/> otherwise</returns>
        public static Boolean IsDefined(this EventType type)
        {
            // Any value not named here, including a number cast to EventType that has no name,
            // gives false. A new type must be added here to count as defined.
            switch (type)
            {
                case EventType.ChildDeviceFault:
                case EventType.ChildDeviceAlarm:
                case EventType.ExpanderFault:
                case EventType.Tamper:
                case EventType.Commissioning:
                case EventType.Lifecycle:
                case EventType.Output:
                case EventType.Debug:
                case EventType.SmartEvacuationLight_Cloud:
                    return true;
                default:
                    return false;
            }
        }
    }
}
