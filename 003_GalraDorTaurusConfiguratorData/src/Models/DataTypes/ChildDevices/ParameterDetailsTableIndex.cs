namespace GalraDor.TaurusConfigurator.Data.Models.DataTypes.ChildDevices
{
    /// <summary>
    /// Byte offsets in a child device details table row (64 bytes). Byte 0 holds the flags (link
    /// index in bits 0-1), bytes 1-12 the unique ID field, then the settings in the order the
    /// device dictionary lists them and the 15 device-specific parameters.
    /// </summary>
    public enum ParameterDetailsTableIndex
    {
        Flags = 0,
        SupervisionPeriod = 13,
        LinkFaultTimeout = 14,
        LedConfiguration = 15,
        TamperConfiguration = 16,
        AlarmConfiguration = 17,
        AutomaticOutputShutdownPeriod = 18,
        Parameter01 = 19,
        Parameter02 = 20,
        Parameter03 = 21,
        Parameter04 = 22,
        Parameter05 = 23,
        Parameter06 = 24,
        Parameter07 = 25,
        Parameter08 = 26,
        Parameter09 = 27,
        Parameter10 = 28,
        Parameter11 = 29,
        Parameter12 = 30,
        Parameter13 = 31,
        Parameter14 = 32,
        Parameter15 = 33,

        // The device-specific parameters are Parameter01 to Parameter15.
        SpecificParameter_01 = Parameter01
    }
}
