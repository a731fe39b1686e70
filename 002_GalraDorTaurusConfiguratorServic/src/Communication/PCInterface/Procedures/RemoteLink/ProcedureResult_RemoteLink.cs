/*
 * Codes 0x80 to 0x88 match ProcedureResult_Link, but here 0x89 is Expander_LinkFault and
 * AppMCU_StoreError moves to 0x8A. Read a value with the enum of the procedure that produced it.
 */
namespace GalraDor.TaurusConfigurator.Services.Communication.PCInterface.Procedures.RemoteLink
{
    public enum ProcedureResult_RemoteLink
    {
        Success = 0,
        InvalidExpander = 0x80,
        InvalidDevice = 0x81,
        MissingUniqueID = 0x82,
        WrongDevice = 0x83,
        NoAnswer = 0x84,
        NoRestart = 0x85,
        Aborted = 0x86,
        NetMCU_WrongRemoteResponse = 0x87,
        NetMCU_RemoteTimeout = 0x88,
        Expander_LinkFault = 0x89,
        AppMCU_StoreError = 0x8A,
    };
}
