/*
 * Byte values for the remote link procedure's three states, from Idle to Terminated.
 */
namespace GalraDor.TaurusConfigurator.Services.Communication.PCInterface.Procedures.RemoteLink
{
	public enum ProcedureInternalState_RemoteLink : byte
	{
		Idle = 0,
		WaitingExpProcedureEnd = 1,
		Terminated = 2,
	}
}
