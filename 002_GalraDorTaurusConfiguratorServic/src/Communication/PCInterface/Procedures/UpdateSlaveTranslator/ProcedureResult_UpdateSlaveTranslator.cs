/*
 * Update slave translator results as bytes; codes 0x00 to 0x04 match the read slave translator
 * results by name, and only Error_NotTheSlave (0x05) is new.
 */
namespace GalraDor.TaurusConfigurator.Services.Communication.PCInterface.Procedures.UpdateSlaveTranslator
{
	public enum ProcedureResult_UpdateSlaveTranslator : byte
	{
		Success = 0x00,
		Error_RedundancyDisabled = 0x01,
		Error_NotTheMaster = 0x02,
		Error_SlaveNoReply = 0x03,
		Error_SlaveWrongIdentifier = 0x04,
		Error_NotTheSlave = 0x05,
	}
}
