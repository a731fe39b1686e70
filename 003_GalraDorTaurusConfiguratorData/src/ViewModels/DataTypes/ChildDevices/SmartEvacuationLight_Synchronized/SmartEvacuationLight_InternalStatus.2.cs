/*
 * Status bits without [Flags]: bit 0 is charging and bit 7 is emergency mode, so a combination
 * such as 0x81 prints as a number.
 */
namespace GalraDor.TaurusConfigurator.Data.ViewModels.DataTypes.ChildDevices.SmartEvacuationLight_Synchronized
{
    public enum SmartEvacuationLight_InternalStatus : byte
    {
        ChargingActive = (1 << 0),
        EmergencyMode = (1 << 7)
    }
}
