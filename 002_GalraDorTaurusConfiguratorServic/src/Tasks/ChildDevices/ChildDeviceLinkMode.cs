/*
 * Link modes: switch-on or wake-up, through the coordinator or through an expander.
 */
namespace GalraDor.TaurusConfigurator.Services.Tasks.ChildDevices
{
    public enum ChildDeviceLinkMode
    {
        SwitchOnCoordinator,
        WakeUpOnCoordinator,
        SwitchOnExpander,
        WakeUpOnExpander,
    }
}
