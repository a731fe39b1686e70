namespace GalraDor.TaurusConfigurator.Data.Models.DataTypes.ChildDevices
{
    /// <summary>
    /// Byte offsets in a child device index table row (16 bytes). Type, subtype, firmware version,
    /// production lot and flags sit where the network device index row keeps them.
    /// </summary>
    public enum ParameterIndexTableIndex
    {
        DeviceType = 0,
        DeviceSubtype = 1,
        FW_Major = 2,
        FW_Minor = 3,
        FW_Revision = 4,
        DeviceWeek = 8,
        DeviceYear = 9,
        Flags = 10
    }
}
