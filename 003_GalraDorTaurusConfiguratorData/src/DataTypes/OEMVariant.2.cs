namespace GalraDor.TaurusConfigurator.Data.DataTypes
{
    /// <summary>
    /// OEM Variant
    /// </summary>
    public enum OEMVariant : ushort
    {
        /// <summary>
        /// Zero is the unrestricted variant; values are stored as ushort, so new variants continue
        /// from 0x000C.
        /// </summary>
        Unrestricted = 0x0000,
        None_0000 = 0x0000,
        TauREX = 0x0001,
        ApollEX = 0x0002,
        SafeEscapEX = 0x0003,
        TauREX_Manufacturing = 0x0004,
        TalmenexEX = 0x0005,
        TauREX_Torlanex = 0x0006,
        TauREX_Obvitia = 0x0007,
        TauREX_EldaTix = 0x0008,
        TauREX_Fusion = 0x0009,
        TauREX_PriroDor = 0x000A,
        TauREX_Lites = 0x000B,

        // A variant that accepts no device family (see DeviceFamilyHelper).
        Vega = 0x000C,

        // Other names of the same variants, as the callers write them.
        Default = Unrestricted,
        None = Unrestricted,
        Generic = Unrestricted,
        NoAuth = Unrestricted,
        Taurus = TauREX,
        SYG = TauREX,
        sygNEX = TauREX,
        ZALLEFEN = TauREX,
        Synevio = TauREX,
        SolvoTor = TauREX
    }
}
