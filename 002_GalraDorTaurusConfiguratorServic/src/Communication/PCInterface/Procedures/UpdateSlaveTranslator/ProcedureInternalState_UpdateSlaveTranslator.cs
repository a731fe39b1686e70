/*
 * Byte values for the update slave translator states; no state uses value 2.
 */
namespace GalraDor.TaurusConfigurator.Services.Communication.PCInterface.Procedures.UpdateSlaveTranslator
{
	public enum ProcedureInternalState_UpdateSlaveTranslator : byte
	{
		Idle = 0,
		Ended = 1,
		WaitingSlave = 3,
		Erasing = 4,
		WritingSlave = 5,
		Failed = 6,
	}
}
