/*
 * Identifies which confirmation message the replace device wizard shows for each device kind.
 */
namespace GalraDor.TaurusConfigurator.WPF.View.Design.ReplaceDeviceWizardControls;

public enum MessageID
{
    None,

    CoordinatorConfirmation,
    ExpanderConfirmation,
    ExpanderConfirmation_Mark2Warning,
    ChildDeviceConfirmation
}
