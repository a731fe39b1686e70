namespace GalraDor.TaurusConfigurator.Data.ViewModels.DataTypes.ChildDevices
{
    public enum ChildDeviceEfficiency : byte
    {
        Good = 0x00,
        Normal = 0x01,
        Bad = 0x02,
        NotAvailable = 0x03,

        // Other names of the same values, as the callers write them.
        Medium = Normal
    }
}
