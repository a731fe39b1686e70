/*
 * Alarm LED modes whose values step by 0x10, so only bits 4 and 5 ever vary.
 */
namespace GalraDor.TaurusConfigurator.Data.Models.DataTypes.ChildDevices
{
    public enum AlarmLedSettings : byte
    {
        Disabled = 0x00,
        Automatic = 0x10,
        OnExternalCommand = 0x20,
        OnExpanderAck = 0x30
    }
}
