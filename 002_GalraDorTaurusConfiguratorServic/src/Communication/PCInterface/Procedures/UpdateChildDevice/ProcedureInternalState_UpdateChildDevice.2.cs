/*
 * Byte values for the update child device states; no state uses value 2, so the numbering jumps
 * from Ended (1) to WaitingChildAlive (3).
 */
namespace GalraDor.TaurusConfigurator.Services.Communication.PCInterface.Procedures.UpdateChildDevice
{
	public enum ProcedureInternalState_UpdateChildDevice : byte
	{
		Idle = 0,
		Ended = 1,
		WaitingChildAlive = 3,
		WaitingFirstWrite = 4,
		WritingChildsParam = 5,
		Failed = 6,
		WaitingExpProcedureEnd = 7,
	}
}
