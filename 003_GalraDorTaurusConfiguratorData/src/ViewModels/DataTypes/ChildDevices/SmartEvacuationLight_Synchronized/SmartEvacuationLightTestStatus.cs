/*
 * Device-side test state: idle, function test or duration test, one at a time.
 */
namespace GalraDor.TaurusConfigurator.Data.ViewModels.DataTypes.ChildDevices.SmartEvacuationLight_Synchronized
{
    // Taurus: Table 13.10.7 - Smart Evacuation Light Testing Status
    public enum SmartEvacuationLightTestStatus : byte
    {
        Idle = 0x00,
        FunctionTestActive = 0x01,
        DurationTestActive = 0x02,
    }
}
