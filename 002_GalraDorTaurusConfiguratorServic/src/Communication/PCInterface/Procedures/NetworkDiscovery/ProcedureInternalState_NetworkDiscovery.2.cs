/*
 * Byte values 0 to 14, with no gaps, naming each internal state the network discovery procedure
 * can report; Ended is 1, while Failed is 13 and WaitingPC is 14.
 */
namespace GalraDor.TaurusConfigurator.Services.Communication.PCInterface.Procedures.NetworkDiscovery
{
	public enum ProcedureInternalState_NetworkDiscovery : byte
	{
		Idle = 0,
		Ended = 1,
		WaitingReboot = 2,
		WaitingSystemData = 3,
		SystemAssigned = 4,
		WaitForClaiming = 5,
		Claiming = 6,
		AuditDataCollection = 7,
		ExpDataCollection = 8,
		CalculatingRouting = 9,
		SendingExpConfig = 10,
		UpdatingExpChilds = 11,
		SendingRouting = 12,
		Failed = 13,
		WaitingPC = 14,
	}
}
