/*
 * Lists the one-byte answer codes of the PC interface; values 0x00 to 0x0e run in sequence, and
 * InvalidAnswerCode stands apart at 0xFF, the highest byte value.
 */
namespace GalraDor.TaurusConfigurator.Services.Communication.PCInterface
{
	public enum AnswerCode : byte
	{
		Success = 0x00,
		InvalidFormat = 0x01,
		InvalidChecksum = 0x02,
		InvalidCommand = 0x03,
		InvalidData = 0x04,
		InvalidOperation = 0x05,
		InvalidMemoryState = 0x06,
		InvalidProcedureState = 0x07,
		SurveyProgress = 0x08,
		Dongle_ProductionCommandAnswer = 0x09,
		Dongle_Connected = 0x0a,
		Dongle_Disconnected = 0x0b,
		Dongle_ForwardAnswer = 0x0c,
		NotAuthorized = 0x0d,
		DeviceCommandFailed = 0x0e,

		InvalidAnswerCode = 0xFF
	}
}
