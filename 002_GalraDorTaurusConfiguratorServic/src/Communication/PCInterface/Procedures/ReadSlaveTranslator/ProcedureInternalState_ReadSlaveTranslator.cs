/*
 * Byte values for the read slave translator procedure's states, from Idle (0) to Failed (3).
 */
namespace GalraDor.TaurusConfigurator.Services.Communication.PCInterface.Procedures.ReadSlaveTranslator
{
	public enum ProcedureInternalState_ReadSlaveTranslator : byte
	{
		Idle = 0,
		Ended = 1,
		WaitingSlave = 2,
		Failed = 3,
	}
}
