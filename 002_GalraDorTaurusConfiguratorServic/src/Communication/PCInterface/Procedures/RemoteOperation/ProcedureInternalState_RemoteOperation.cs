/*
 * Remote operation stage byte, from Idle 0 to Terminated 12. The stages alternate between waiting
 * for a command and waiting for its answer across the programming and table phases.
 */
namespace GalraDor.TaurusConfigurator.Services.Communication.PCInterface.Procedures.RemoteOperation
{
    public enum ProcedureInternalState_RemoteOperation : byte
    {
        Idle = 0,
        WaitOutProgCommand,
		WaitOutProgAnswer,
		WaitBeginProgAnswer,
		WaitInProgCommand,
		WaitEndProgAnswer,
		WaitInProgAnswer,
		WaitLoadAnswer,
		WaitInTableCommand,
		WaitReloadAnswer,
		WaitInTableAnswer,
		WaitStoreUndoAnswer,
		Terminated,
	};
}
