/*
 * Link outcome: zero means success and failures start at 0x80, so a set high bit marks an error;
 * Timeout is 0x8A.
 */
namespace GalraDor.TaurusConfigurator.Services.Communication.PCInterface.Procedures.Link
{
    public enum ProcedureResult_Link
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
        AppMCU_StoreError = 0x89,
        Timeout = 0x8A
    };
}
