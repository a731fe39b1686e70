/*
 * 16-bit software build kind. Customer is zero, so it is also the default value.
 */
namespace GalraDor.TaurusConfigurator.Data.DataTypes
{
    public enum SoftwareVariant : ushort
    {
        Customer = 0x0000,
        Manufacturing = 0x0001,
    }
}
