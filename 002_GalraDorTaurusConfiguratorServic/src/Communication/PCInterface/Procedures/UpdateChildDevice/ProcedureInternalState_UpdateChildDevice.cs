/*
 * Child update stage byte in which 0x02 is skipped, so WaitingChildAlive is 0x03 and
 * WaitingExpProcedureEnd is 0x07.
 */
namespace GalraDor.TaurusConfigurator.Services.Communication.PCInterface.Procedures.UpdateChildDevice
{
    public enum ProcedureInternalState_UpdateChildDevice : byte
    {
        Idle = 0x00,
        Ended,
        WaitingChildAlive = 0x03,
        WaitingFirstWrite,
        WritingChildsParam,
        Failed,
        WaitingExpProcedureEnd,
    };
}
