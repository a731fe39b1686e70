/*
 * Compatibility modes stored as whole byte codes and compared by equality; a byte other than these
 * four has no name.
 */
namespace GalraDor.TaurusConfigurator.Data.Models.DataTypes.NetworkDevices
{
    public enum VegaCoordinatorCompatibilityMode : byte
    {
        LegacyBehavior_Mark1 = 0x00,
        LegacyBehavior_Mark2 = 0xFC,
        BackwardIDMode_Mark2 = 0xF7,
        Disabled = 0xFF
    }
}
