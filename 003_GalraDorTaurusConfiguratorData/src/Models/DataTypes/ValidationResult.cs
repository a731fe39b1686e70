/*
 * Only Success is 0. The other members are numbered 1 to 9 by implicit steps, so any non-zero
 * value means a result other than Success.
 */
namespace GalraDor.TaurusConfigurator.Data.Models.DataTypes
{
    public enum ValidationResult : int
    {
        // Number values are just placeholders for enum element count – no correlation with actual Taurus module definitions
        Success                     = 0,
        MissingCoordinator,
        MissingExpanderUniqueID,
        MissingChildDeviceUniqueID,

        DeviceToBeAssociated,
        DeviceToBeDiscovered,
        DeviceToBeLinked,
        DeviceToBeUpdated,

        NeedDiscovery,
        OtherValidationError,
    }
}
