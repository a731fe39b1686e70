namespace GalraDor.TaurusConfigurator.Data.DataTypes;

public enum EventType : byte
{
    /// <summary>
    /// Marks a free position within the event storage memory; not indicating an event.
    /// </summary>
    None = 0,

    /// <summary>
    /// Signals that the connected detector or manual call point has detected an undesirable situation, such as smoke, heat or a fire.
    ///
    /// Can be configured as Noted, Not-Latching, Latching.
    /// </summary>
    ChildDeviceAlarm = 0x10,

    /// <summary>
    /// Signals that the functionality of the connected child device has been impaired.
    ///
    /// Can be configured as Noted, Not-Latching, Latching.
    /// </summary>
    ChildDeviceFault = 0x11,

    /// <summary>
    /// Shows that the behavior of a connected component was modified by an OEM configuration, or that test mode was activated.
    /// Only relevant to hardware as a historic log; not filled in Software simulation.
    /// </summary>
    Debug = 0x13,

    /// <summary>
    /// Marks all commissioning process activities like device setup and removal as well as system interruption and system restart.
    /// </summary>
    Commissioning = 0x17,

    /// <summary>
    /// Signals impairment of the functionality of the system itself, occurring when the device is in the process of failing.
    /// </summary>
    Lifecycle = 0x20,

    /// <summary>
    /// Signals that a third party used a service tool to tamper with the system.
    ///
    /// Can be configured as Noted, Not-Latching, Latching.
    /// </summary>
    Tamper = 0x30,

    /// <summary>
    /// Signals that a ChildDevice has detected a fault with the NetworkDevice (expander), or vice-versa.
    /// </summary>
    ExpanderFault = 0x40,

    /// <summary>
    /// Signals that a logic Output Nac with or without a post alarm silence function have been activated.
    ///
    /// Can be configured as Noted, Not-Latching, Latching.
    /// </summary>
    Output = 0x50,

    /// <summary>
    /// Has no summary; both SmartEvacuationLight regions in EventIdentifier use this one type byte.
    /// </summary>
    SmartEvacuationLight_Cloud = 0x66,

    /// <summary>
    /// Future use
    ///        /// </summary>
        _Reserved2 = 0xFF,
}

public static class EventTypeHelper
{
    public static bool IsAlarm(this EventType type) => type == EventType.ChildDeviceAlarm;

    /// <summary>
    /// Tamper and expander faults count as faults alongside child device faults.
    /// </summary>
    public static bool IsFault(this EventType type)
    {
        switch (type)
        {
            case EventType.ChildDeviceFault:
            case EventType.ExpanderFault:
            case EventType.Tamper:
                return true;
        }

        return false;
    }

    /// <summary>
    /// None and _Reserved2 count as not defined, so free memory slots and the reserved value are
    /// filtered out.
    /// </summary>
    public static bool IsDefined(this EventType type)
    {
        switch (type)
        {
            case EventType.ChildDeviceAlarm:
            case EventType.ChildDeviceFault:
            case EventType.Debug:
            case EventType.Commissioning:
            case EventType.Lifecycle:
            case EventType.Tamper:
            case EventType.ExpanderFault:
            case EventType.Output:
            case EventType.SmartEvacuationLight_Cloud:
                return true;
        }

        return false;
    }
}
