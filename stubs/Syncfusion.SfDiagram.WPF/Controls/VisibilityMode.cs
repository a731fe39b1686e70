// Stand-in for Syncfusion.SfDiagram.WPF's diagram controls namespace (not served here): on which
// selected items a quick command shows.
namespace Syncfusion.UI.Xaml.Diagram.Controls;

public enum VisibilityMode
{
    Node,
    Connector,
}
