/*
 * Byte values 0 to 12 for the remote operation procedure's internal states; most of them name the
 * command or answer being awaited, such as WaitBeginProgAnswer, and Terminated comes last.
 */
namespace GalraDor.TaurusConfigurator.Services.Communication.PCInterface.Procedures.RemoteOperation
{
	public enum ProcedureInternalState_RemoteOperation : byte
	{
		Idle = 0,
		WaitOutProgCommand = 1,
		WaitOutProgAnswer = 2,
		WaitBeginProgAnswer = 3,
		WaitInProgCommand = 4,
		WaitEndProgAnswer = 5,
		WaitInProgAnswer = 6,
		WaitLoadAnswer = 7,
		WaitInTableCommand = 8,
		WaitReloadAnswer = 9,
		WaitInTableAnswer = 10,
		WaitStoreUndoAnswer = 11,
		Terminated = 12,
	}

}
