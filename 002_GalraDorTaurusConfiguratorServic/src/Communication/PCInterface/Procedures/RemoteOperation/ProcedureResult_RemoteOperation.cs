/*
 * Outcome byte: success 0x00 or aborted 0x01, with no 0x80-based failure codes.
 */
namespace GalraDor.TaurusConfigurator.Services.Communication.PCInterface.Procedures.RemoteOperation
{
    public enum ProcedureResult_RemoteOperation
    {
        Success = 0x00,
        Aborted = 0x01
	};
}
