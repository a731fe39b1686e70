/*
 * Successes count from 0 to 4 and failures start at 0x80, so any value of 0x80 or more is a
 * failure.
 */
namespace GalraDor.TaurusConfigurator.Services.Communication.PCInterface.Procedures.UpdateChildDevice
{
    public enum ProcedureResult_UpdateChildDevice
    {
        Success_Completed,
        Success_DeviceNull,
        Success_NoChanges,
        Success_OnlyFlashUpdated,
        Success_ExpUpdateCompleted,

        Failed_DeviceNoLink = 0x80,
        Failed_DeviceNoReply,
        Failed_ExpanderNoReply,
        Failed_ExpanderFailed,
    };
}
