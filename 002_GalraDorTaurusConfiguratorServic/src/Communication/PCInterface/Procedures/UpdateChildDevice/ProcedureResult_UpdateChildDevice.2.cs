/*
 * Update child device results: codes 0x00 to 0x04 are different kinds of success and 0x80 to 0x83
 * are failures, so the high bit (0x80) separates the two groups.
 */
namespace GalraDor.TaurusConfigurator.Services.Communication.PCInterface.Procedures.UpdateChildDevice
{
	public enum ProcedureResult_UpdateChildDevice
	{
		Success_Completed = 0x00,
		Success_DeviceNull = 0x01,
		Success_NoChanges = 0x02,
		Success_OnlyFlashUpdated = 0x03,
		Success_ExpUpdateCompleted = 0x04,
		Failed_DeviceNoLink = 0x80,
		Failed_DeviceNoReply = 0x81,
		Failed_ExpanderNoReply = 0x82,
		Failed_ExpanderFailed = 0x83,
	}
}
