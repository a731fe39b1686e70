/*
 * Coordinator-side test progress as sequential codes 0 to 6, holding one value at a time rather
 * than flags, with Idle as 0.
 */
namespace GalraDor.TaurusConfigurator.Data.ViewModels.DataTypes.ChildDevices.SmartEvacuationLight_Synchronized
{
    // Taurus: Table 13.10.8 - Coordinator Test Status
    public enum SmartEvacuationLightCoordinatorTestStatus : byte
    {
        Idle = 0x00,
        TestSent = 0x01,
        TestRunning = 0x02,
        TestCompleted = 0x03,
        TestNotCompleted = 0x04,
        TestAborted = 0x05,
        TestAbortedByDevice = 0x06,
    }
}
