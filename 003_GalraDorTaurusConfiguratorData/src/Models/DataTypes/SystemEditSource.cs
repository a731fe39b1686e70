/*
 * Records where a system edit came from; FactoryReset stands apart at 255.
 */
namespace GalraDor.TaurusConfigurator.Data.Models.DataTypes
{
    public enum SystemEditSource : int
    {
        // Order-dependent
        NetworkDevice = 0,
        TauREX = 1,
        FactoryReset = 255,
    }
}
