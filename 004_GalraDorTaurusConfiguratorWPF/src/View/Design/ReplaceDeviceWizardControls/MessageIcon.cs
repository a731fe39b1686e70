/*
 * Icon shown beside a message; None is the default zero value.
 */
namespace GalraDor.TaurusConfigurator.WPF.View.Design.ReplaceDeviceWizardControls;

public enum MessageIcon
{
    None,

    Error,
    Warning,
    Question,
    Info,
}
