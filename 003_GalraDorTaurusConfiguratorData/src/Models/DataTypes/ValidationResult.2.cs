/*
 * Validation outcomes: 0 is success, and 1 to 9 are pending steps or errors, each of which also
 * has a colour name.
 */
namespace GalraDor.TaurusConfigurator.Data.Models.DataTypes
{
    public enum ValidationResult : int
    {
        Success = 0,
        MissingCoordinator
            = 1,
        MissingExpanderUniqueID
            = 2,
        MissingChildDeviceUniqueID
            = 3,
        DeviceToBeAssociated
            = 4,
        DeviceToBeDiscovered
            = 5,
        DeviceToBeLinked
            = 6,
        DeviceToBeUpdated
            = 7,
        NeedDiscovery
            = 8,
        OtherValidationError
            = 9,

        // The colour each result is shown in, as the callers write it.
        Orange = MissingCoordinator,
        /// <summary>
        /// Success has no colour alias. Because each colour shares its value with a result,
        /// ToString may return either name.
        /// </summary>
        Red = MissingExpanderUniqueID,
        Magenta = MissingChildDeviceUniqueID,
        Green = DeviceToBeAssociated,
        Yellow = DeviceToBeDiscovered,
        Purple = DeviceToBeLinked,
        Blue = DeviceToBeUpdated,
        Sunflower = NeedDiscovery,
        Grey = OtherValidationError
    }
}
