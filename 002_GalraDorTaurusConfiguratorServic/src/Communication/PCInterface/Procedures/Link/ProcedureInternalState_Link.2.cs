/*
 * Byte values for the link procedure's internal states, from Idle at 0 up to Terminated at 6.
 */
namespace GalraDor.TaurusConfigurator.Services.Communication.PCInterface.Procedures.Link
{
	public enum ProcedureInternalState_Link : byte
	{
		Idle = 0,
		WaitLinkStarted = 1,
		AccessDeviceData_WaitDeviceAnswer = 2,
		WaitLinkTerminated = 3,
		WaitRemoteWrite = 4,
		WaitRemoteDelete = 5,
		Terminated = 6,
	}
}
