/*
 * Network discovery results as bytes: 0x00 is success, and every failure code from 0x80 to 0x84
 * has the high bit set.
 */
namespace GalraDor.TaurusConfigurator.Services.Communication.PCInterface.Procedures.NetworkDiscovery
{
	public enum ProcedureResult_NetworkDiscovery : byte
	{
		Success = 0x00,
		ExpandersNotFound = 0x80,
		NoReplyToGetData = 0x81,
		NoReplyToSendRouting = 0x82,
		CannotCalculateRouting = 0x83,
		CannotCalculate2ndPath = 0x84,

	}
}
