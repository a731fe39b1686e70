/*
 * Remote link stage: idle 0, waiting for the expander's procedure 1, terminated 2.
 */
namespace GalraDor.TaurusConfigurator.Services.Communication.PCInterface.Procedures.RemoteLink
{
    public enum ProcedureInternalState_RemoteLink : byte
    {
        Idle = 0x00,
        WaitingExpProcedureEnd,
        Terminated,
    };
}
