/*
 * Link stage byte, running from Idle 0 to Terminated 6 and including waits for the remote write
 * and remote delete.
 */
namespace GalraDor.TaurusConfigurator.Services.Communication.PCInterface.Procedures.Link
{
    public enum ProcedureInternalState_Link : byte
    {
        Idle = 0x00,
        WaitLinkStarted,
        AccessDeviceData_WaitDeviceAnswer,
        WaitLinkTerminated,
        WaitRemoteWrite,
        WaitRemoteDelete,
        Terminated,
    };
}
