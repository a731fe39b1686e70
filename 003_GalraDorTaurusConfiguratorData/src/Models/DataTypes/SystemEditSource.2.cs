namespace GalraDor.TaurusConfigurator.Data.Models.DataTypes
{
    /// <summary>
    /// FactoryReset uses 0xFF to stay apart from the device sources.
    /// </summary>
    public enum SystemEditSource : int
    {
        NetworkDevice
            = 0,
        TauREX
            = 1,
        FactoryReset
            = 0xFF,

        // Other names of the same values, as the callers write them.
        PC = TauREX
    }
}
