/*
 * Carries three event log positions and the log capacity as plain ushort properties, with no
 * checks between them.
 */
namespace GalraDor.TaurusConfigurator.Data.DataTypes;

public class EventPointers
{
    public ushort FirstEventIndex
    {
        get; set;
    }

    public ushort LastPowerOnEventIndex
    {
        get; set;
    }

    public ushort LastEventIndex
    {
        get; set;
    }

    public ushort EventLogCapacity
    {
        get; set;
    }
}
