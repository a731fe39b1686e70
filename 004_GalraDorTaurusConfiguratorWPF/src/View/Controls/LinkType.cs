/*
 * Link kinds a control can show: field, network, or denied network.
 */
namespace GalraDor.TaurusConfigurator.WPF.View.Controls;

public enum LinkType
{
    Field,
    Network,
    NetworkDenied
}
