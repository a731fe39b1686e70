/*
 * Discovery stage byte, numbered by position from Idle 0 through Failed 13 to WaitingPC 14.
 * Inserting a member shifts every later value.
 */
namespace GalraDor.TaurusConfigurator.Services.Communication.PCInterface.Procedures.NetworkDiscovery
{
    public enum ProcedureInternalState_NetworkDiscovery : byte
    {
        Idle = 0x00,
        Ended,
        WaitingReboot,
        WaitingSystemData,
        SystemAssigned,
        WaitForClaiming,
        Claiming,
        AuditDataCollection,
        ExpDataCollection,
        CalculatingRouting,
        SendingExpConfig,
        UpdatingExpChilds,
        SendingRouting,
        Failed,
        WaitingPC,
    };
}
