/*
 * Final outcome of a remote operation: success, aborted, or no answer.
 */
namespace GalraDor.TaurusConfigurator.Services.Communication.PCInterface.Procedures.RemoteOperation
{
	public enum ProcedureResult_RemoteOperation
	{
		Success = 0,
		Aborted = 1,
		NoAnswer = 2,
	}
}
