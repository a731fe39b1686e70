/*
 * One-byte result code: Success, or one of three distinct error reasons.
 */
namespace GalraDor.TaurusConfigurator.WPF.Services.Communication;

public enum TargetEndpointResult : byte
{
    Success,
    Error_DeviceWithoutUniqueID,
    Error_NoDeviceFound,
    Error_UnknownDeviceConnected
}
