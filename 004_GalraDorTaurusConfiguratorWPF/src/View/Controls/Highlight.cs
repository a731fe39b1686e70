/*
 * Highlight state for a control: none or error, with None as the default.
 */
namespace GalraDor.TaurusConfigurator.WPF.View.Controls;

public enum Highlight
{
    None,
    Error
}
