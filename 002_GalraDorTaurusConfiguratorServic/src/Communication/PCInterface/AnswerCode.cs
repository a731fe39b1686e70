/*
 * Reply status bytes from the PC interface. After Success the codes count up by position, so
 * DeviceCommandFailed is 0x0E.
 */
namespace GalraDor.TaurusConfigurator.Services.Communication.PCInterface
{
    public enum AnswerCode : byte
    {
        Success = 0x00,
        InvalidFormat,
        InvalidChecksum,
        InvalidCommand,
        InvalidData,
        InvalidOperation,
        InvalidMemoryState,
        InvalidProcedureState,
        SurveyProgress,
        Dongle_ProductionCommandAnswer,
        Dongle_Connected,
        Dongle_Disconnected,
        Dongle_ForwardAnswer,
        NotAuthorized,
        DeviceCommandFailed,

        /// <summary>
        /// Sits apart at 0xFF, outside the sequential range.
        /// </summary>
        InvalidAnswerCode = 0xFF,
    };
}
