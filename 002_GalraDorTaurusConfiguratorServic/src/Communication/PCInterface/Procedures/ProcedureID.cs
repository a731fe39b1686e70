/*
 * Procedure selector in which 0x02 is skipped, so ProgramExpander is 0x03 and DeleteChildDevice is
 * 0x08.
 */
namespace GalraDor.TaurusConfigurator.Services.Communication.PCInterface.Procedures
{
    public enum ProcedureID : byte { None = 0x00, UpdateChildDevice, ProgramExpander = 0x03, NetworkDiscovery, RemoteOperation, Link, RemoteLink, DeleteChildDevice };
}
