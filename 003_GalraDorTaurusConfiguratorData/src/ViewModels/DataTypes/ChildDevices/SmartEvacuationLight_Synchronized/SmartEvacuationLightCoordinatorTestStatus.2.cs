/*
 * Progress codes 0 to 6 for an evacuation light test: idle, sent, running, then completed, not
 * completed or one of two abort outcomes.
 */
namespace GalraDor.TaurusConfigurator.Data.ViewModels.DataTypes.ChildDevices.SmartEvacuationLight_Synchronized
{
    public enum SmartEvacuationLightCoordinatorTestStatus : byte
    {
        Idle = 0x00,
        TestSent = 0x01,
        TestRunning = 0x02,
        TestCompleted = 0x03,
        TestNotCompleted = 0x04,
        TestAborted = 0x05,
        TestAbortedByDevice = 0x06
    }
}
