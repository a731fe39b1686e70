/*
 * Internal status bits 0 and 7, read by masking; zero has no member.
 */
namespace GalraDor.TaurusConfigurator.Data.ViewModels.DataTypes.ChildDevices.SmartEvacuationLight_Synchronized
{
    public enum SmartEvacuationLight_InternalStatus : byte
    {
        ChargingActive = 0b00000001,
        EmergencyMode = 0b10000000,
    }
}
