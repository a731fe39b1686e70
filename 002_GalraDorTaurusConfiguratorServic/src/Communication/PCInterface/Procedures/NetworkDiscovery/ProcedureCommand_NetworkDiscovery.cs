/*
 * Discovery sub-commands: read audit data (0) or write the routing table (1).
 */
namespace GalraDor.TaurusConfigurator.Services.Communication.PCInterface.Procedures.NetworkDiscovery
{
    public enum ProcedureCommand_NetworkDiscovery
    {
        ReadAuditData = 0x00,
        WriteRoutingTable = 0x01
    };
}
