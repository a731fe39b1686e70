/*
 * Device redundancy state; its zero default is IdleReady, not Unknown.
 */
namespace GalraDor.TaurusConfigurator.WPF.ViewModel.Status.DeviceInfo;

public enum RedundancyState : byte
{
    IdleReady,
    Active,
    NotOperational,
    Unknown
}
