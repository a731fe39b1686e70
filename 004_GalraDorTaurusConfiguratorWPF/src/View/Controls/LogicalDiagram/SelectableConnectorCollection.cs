using Syncfusion.UI.Xaml.Diagram;

namespace GalraDor.TaurusConfigurator.WPF.View.Controls.LogicalDiagram
{
    /// <summary>
    /// Коллекция <seealso cref="SelectableConnectorViewModel"/>
    /// </summary>
    public sealed class SelectableConnectorCollection : DiagramCollection<SelectableConnectorViewModel>
    {
    }
}
