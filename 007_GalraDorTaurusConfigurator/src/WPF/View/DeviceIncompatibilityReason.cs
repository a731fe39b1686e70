namespace GalraDor.TaurusConfigurator.WPF.View;

/// <summary>
/// Reasons a device cannot be configured.
/// </summary>
public enum DeviceIncompatibilityReason
{
    NO_Coordinator = 0,
    M2_Incompatible = 1,
    E2_jumper_setting = 2,

    // Other names of the same values, as the callers write them.
    CONFLICTING_COORDINATORS = NO_Coordinator,
    INCOMPATIBLE_EXPANDER_WITH_COORDINATOR = M2_Incompatible,
    INCOMPATIBLE_CHILDDEVICE_WITH_CURRENT = 3
}
