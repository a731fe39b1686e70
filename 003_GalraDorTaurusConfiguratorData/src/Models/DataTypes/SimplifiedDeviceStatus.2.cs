namespace GalraDor.TaurusConfigurator.Data.Models.DataTypes
{
    /// <summary>
    /// Bit flags. Bit 2 is not used, and Normal is bit 0.
    /// </summary>
    public enum SimplifiedDeviceStatus : byte
    {
        Unknown = 0x00,
        Normal = 0x01,
        Fault = (1 << 1),
        LinkFault = (1 << 3),
        Alarm = (1 << 4),
        OutputActivated = (1 << 5),
        DoorReleased = (1 << 6),

        // Other names of the same values, as the callers write them.
        Ok = Normal,
        Online = Normal,
        Failed = Fault,
        Offline = LinkFault
    }
}
