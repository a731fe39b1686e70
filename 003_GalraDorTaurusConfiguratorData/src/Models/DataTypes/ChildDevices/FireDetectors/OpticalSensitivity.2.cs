/*
 * Sensitivity levels where a larger byte means lower sensitivity: High 0, Low 2.
 */
namespace GalraDor.TaurusConfigurator.Data.Models.DataTypes.ChildDevices.FireDetectors
{
    public enum OpticalSensitivity : byte
    {
        High = 0x00,
        Normal = 0x01,
        Low = 0x02
    }
}
