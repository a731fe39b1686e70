/*
 * Link procedure results: 0 is success, and failures run from 128 to 138, so every failure code
 * has the high bit (0x80) set.
 */
namespace GalraDor.TaurusConfigurator.Services.Communication.PCInterface.Procedures.Link
{
	public enum ProcedureResult_Link
	{
		Success = 0,
		InvalidExpander = 128,
		InvalidDevice = 129,
		MissingUniqueID = 130,
		WrongDevice = 131,
		NoAnswer = 132,
		NoRestart = 133,
		Aborted = 134,
		NetMCU_WrongRemoteResponse = 135,
		NetMCU_RemoteTimeout = 136,
		AppMCU_StoreError = 137,
		Timeout = 138,
	}
}
