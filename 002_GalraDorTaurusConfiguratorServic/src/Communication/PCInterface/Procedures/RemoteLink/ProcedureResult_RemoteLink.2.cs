/*
 * Remote link results: 0 is success, and codes 128 to 136 carry the same names as link results,
 * but 137 and 138 differ, so a raw value there reads differently depending on which enum decodes
 * it.
 */
namespace GalraDor.TaurusConfigurator.Services.Communication.PCInterface.Procedures.RemoteLink
{
	public enum ProcedureResult_RemoteLink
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
		Expander_LinkFault = 137,
		AppMCU_StoreError = 138,
	}
}
