/*
 * Redundancy roles as byte codes 0 to 3, where 3 is Unknown.
 */
namespace GalraDor.TaurusConfigurator.Data.Models.DataTypes.NetworkDevices
{
    public enum RedundancyMode : byte
    {
        Disabled = 0,
        Master = 1,
        Slave = 2,
        Unknown = 3
    }
}
