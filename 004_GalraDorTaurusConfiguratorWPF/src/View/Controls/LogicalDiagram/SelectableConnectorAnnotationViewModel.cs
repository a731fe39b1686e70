/*
 * Wraps one SelectableNetworkLink for a diagram annotation editor, passing IsSelected through to
 * the link and showing the link's text as Description. The constructor subscribes to the link's
 * PropertyChanged event. Each change to the link's IsSelected then adds the link to, or removes it
 * from, the shared selectedLinks collection, and raises IsSelected again for bindings.
 */
using Syncfusion.UI.Xaml.Diagram;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace GalraDor.TaurusConfigurator.WPF.View.Controls.LogicalDiagram
{
    public class SelectableConnectorAnnotationViewModel : AnnotationEditorViewModel
    {
        private readonly ObservableCollection<SelectableNetworkLink> _selectedLinks;
        private readonly SelectableNetworkLink _link;

        public bool IsSelected { get => _link.IsSelected; set => _link.IsSelected = value; }
        public string Description => _link.ToString();

        public SelectableConnectorAnnotationViewModel(ObservableCollection<SelectableNetworkLink> selectedLinks, SelectableNetworkLink link)
        {
            _selectedLinks = selectedLinks;
            _link = link;
            _link.PropertyChanged += Link_PropertyChanged;
        }

        private void Link_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName is nameof(SelectableNetworkLink.IsSelected))
            {
                // Remove finds the item through the link's Equals override, so any link with the
                // same source and target devices counts as a match.
                if (_link.IsSelected) _selectedLinks.Add(_link);
                else _selectedLinks.Remove(_link);
                OnPropertyChanged(nameof(IsSelected));
            }
        }
    }
}
