/*
 * Identifies which warning, if any, the build system wizard shows.
 */
namespace GalraDor.TaurusConfigurator.WPF.View.Design.BuildSystemWizardControls;

public enum WarningMessageID
{
    None,
    NetworkDiscovery,
    WakeUpLink
}
