/*
 * Devices with an optical channel expose a sensitivity that can be read and written.
 */
namespace GalraDor.TaurusConfigurator.Data.Models.DataTypes.ChildDevices.FireDetectors
{
    public interface IOpticalChannel
    {
        OpticalSensitivity OpticalSensitivity { get; set; }
    }
}
