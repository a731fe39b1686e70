/*
 * Read slave translator results as bytes; unlike the link and discovery results, error codes start
 * at 0x01 rather than 0x80.
 */
namespace GalraDor.TaurusConfigurator.Services.Communication.PCInterface.Procedures.ReadSlaveTranslator
{
	public enum ProcedureResult_ReadSlaveTranslator : byte
	{
		Success = 0x00,
		Error_RedundancyDisabled = 0x01,
		Error_NotTheMaster = 0x02,
		Error_SlaveNoReply = 0x03,
		Error_SlaveWrongIdentifier = 0x04,
	}
}
