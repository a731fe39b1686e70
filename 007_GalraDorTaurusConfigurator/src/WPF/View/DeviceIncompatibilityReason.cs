namespace GalraDor.TaurusConfigurator.WPF.View;

/// <summary>
/// Reasons a device cannot be configured.
/// </summary>
public enum DeviceIncompatibilityReason
{
    NO_Coordinator = 0,
    M2_Incompatible = 1,
    E2_jumper_setting = 2
}
