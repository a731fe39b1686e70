/*
 * Four link modes: switch on or wake up, on either the coordinator or the expander.
 */
namespace GalraDor.TaurusConfigurator.Services.Tasks.ChildDevices
{
	public enum ChildDeviceLinkMode
	{
		SwitchOnCoordinator = 0,
		WakeUpOnCoordinator = 1,
		SwitchOnExpander = 2,
		WakeUpOnExpander = 3
	}
}
