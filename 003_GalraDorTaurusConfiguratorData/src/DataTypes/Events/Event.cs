/*
 * A mutable record of one event: its type and subtype, a restored flag, optional data, the source
 * device's location and kind, and a timestamp. EventIdentifier and DeviceIdentifier are not
 * stored; each is recomputed from the type and subtype fields on every read.
 */
using System;
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Data.DataTypes.Events;
using static GalraDor.TaurusConfigurator.Data.GettextHelper;

namespace GalraDor.TaurusConfigurator.Data.DataTypes.Events;

public class Event
{
    public EventType EventType { get; set; }
    public byte EventSubtype { get; set; }
    public EventIdentifier EventIdentifier => EventIdentifierHelper.GetIdentifier(EventType, EventSubtype);
    public bool Restored { get; set; }
    public ushort OptionalData { get; set; }
    public byte ExpanderNumber { get; set; }
    public byte DeviceNumber { get; set; }
    public ushort VirtualAddress { get; set; }
    public DeviceType DeviceType { get; set; }
    public byte DeviceSubtype { get; set; }
    public DeviceIdentifier DeviceIdentifier => DeviceIdentifierHelper.GetIdentifier(DeviceType, DeviceSubtype, 0);
    public DateTime Timestamp { get; set; }
}
