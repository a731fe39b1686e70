// Stand-in for Syncfusion.SfDiagram.WPF (not served here): the diagram control of the floor plans
// and logical diagrams. A plain WPF control that draws nothing. It holds its nodes, connectors and
// selection, links each connector to the nodes its IDs name, and reports through Info: selection
// and deselection of items, node moves, zoom changes (the Zoom command) and mouse-up; Delete
// removes the selected items.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;

[assembly: XmlnsDefinition("http://schemas.syncfusion.com/wpf", "Syncfusion.UI.Xaml.Diagram")]
[assembly: XmlnsDefinition("http://schemas.syncfusion.com/wpf", "Syncfusion.UI.Xaml.Diagram.Controls")]

namespace Syncfusion.UI.Xaml.Diagram;

/// <summary>
/// Assigning Nodes or Connectors unhooks the old collection's change events, hooks the new one's
/// and resyncs at once. Each resync compares the items now held with the watched set. It unhooks
/// PropertyChanged on items that have gone, hooks it on new ones, and links every connector to the
/// first node whose ID equals its source or target ID. An IsSelected change updates the selector's
/// lists when SelectedItems is a GroupViewModel, and raises ItemSelectedEvent or
/// ItemUnSelectedEvent. An OffsetX or OffsetY change raises NodeChangedEvent, and an ID change
/// relinks. GraphInfo holds the events and the Zoom and Delete commands, and Zoom sets the
/// CurrentZoom that GetCurrentPosition divides by.
/// </summary>
[Flags]
public enum GraphConstraints
{
}

[Flags]
public enum Tool
{
    /// <summary>
    /// Syncfusion's Tool has further flags such as MultipleSelect and ZoomPan; only SingleSelect
    /// exists here.
    /// </summary>
    SingleSelect = 1,
}

public enum ScrollLimit
{
    Diagram,
    Infinity,
}

/// <summary>
/// Syncfusion's NodeChangedInteractionState names states such as Dragging and Dragged; this one has
/// none, so its only value is 0.
/// </summary>
public enum NodeChangedInteractionState
{
}

/// <summary>
/// Syncfusion's ZoomCommand has ZoomIn, ZoomOut and Zoom; this one is empty, and the Zoom command
/// here never reads it.
/// </summary>
[Flags]
public enum ZoomCommand
{
}

public delegate void SelectedEventHandler(object sender, DiagramEventArgs args);

public delegate void UnSelectedEventHandler(object sender, DiagramEventArgs args);

public delegate void SelectorChangedEventHandler(object sender, SelectorChangedEventArgs args);

public delegate void ChangedEventHandler<T, TValue>(object sender, ChangeEventArgs<T, TValue> args);

public delegate void MouseUpEventHandler(object sender, MouseUpEventArgs args);

public class DiagramEventArgs : EventArgs
{
    public DiagramEventArgs(object item)
    {
        Item = item;
    }

    public object Item { get; }
}

public class MouseUpEventArgs : EventArgs
{
}

public class ChangeEventArgs<T, TValue> : EventArgs
{
    public ChangeEventArgs(T item, TValue oldValue, TValue newValue)
    {
        Item = item;
        OldValue = oldValue;
        NewValue = newValue;
    }

    public T Item { get; }

    public TValue OldValue { get; }

    public TValue NewValue { get; }
}

public class NodeChangedEventArgs
{
    public NodeChangedInteractionState InteractionState { get; set; }
}

/// <summary>
/// A change of the selection; a handler may cancel it.
/// </summary>
public class SelectorChangedEventArgs : ChangeEventArgs<object, NodeChangedEventArgs>
{
    public SelectorChangedEventArgs(object item, NodeChangedEventArgs oldValue, NodeChangedEventArgs newValue)
        : base(item, oldValue, newValue)
    {
    }

    public bool Cancel { get; set; }
}

public class ScrollChanged
{
    public double CurrentZoom { get; set; }
}

public class CollisionState
{
    public object Item { get; set; }
}

public class ZoomPositionParameter
{
    public ZoomCommand ZoomCommand { get; set; }

    public double? ZoomTo { get; set; }
}

public interface IGestureCommand
{
    string Name { get; }
}

public class CommandManager
{
    /// <summary>
    /// The keyboard and mouse gestures of the diagram; the stand-in has none.
    /// </summary>
    public ObservableCollection<IGestureCommand> Commands { get; } = new ObservableCollection<IGestureCommand>();
}

public class PageSettings
{
    public Brush PageBackground { get; set; }

    public double PageWidth { get; set; }

    public double PageHeight { get; set; }
}

public class ScrollSettings
{
    public ScrollLimit ScrollLimit { get; set; }
}

public class DiagramCommands
{
    internal DiagramCommands(ICommand zoom, ICommand delete)
    {
        Zoom = zoom;
        Delete = delete;
    }

    public ICommand Zoom { get; }

    public ICommand Delete { get; }
}

public interface IGraphInfo
{
    event SelectedEventHandler ItemSelectedEvent;

    event UnSelectedEventHandler ItemUnSelectedEvent;

    /// <summary>
    /// Syncfusion raises this when the selection is about to change; nothing in this stub raises
    /// it, so a handler's Cancel has no effect.
    /// </summary>
    event SelectorChangedEventHandler SelectorChangedEvent;

    event ChangedEventHandler<object, NodeChangedEventArgs> NodeChangedEvent;

    event ChangedEventHandler<object, ScrollChanged> ViewPortChangedEvent;

    event MouseUpEventHandler MouseUp;

    DiagramCommands Commands { get; }

    /// <summary>
    /// The other nodes whose centres lie on the item's node centre.
    /// </summary>
    IEnumerable<object> GetOverlappingObjects(CollisionState state);

    /// <summary>
    /// Where the drag is, in page coordinates (the view's position over the zoom).
    /// </summary>
    Point GetCurrentPosition(DragEventArgs args);
}

/// <summary>
/// A quick command button of the selection.
/// </summary>
public class QuickCommand : Control
{
}

public class SfDiagram : Control
{
    public static readonly DependencyProperty NodesProperty = DependencyProperty.Register(nameof(Nodes), typeof(object), typeof(SfDiagram),
        new PropertyMetadata(null, (d, e) => ((SfDiagram)d).Items_Replaced(e.OldValue, e.NewValue)));
    public static readonly DependencyProperty ConnectorsProperty = DependencyProperty.Register(nameof(Connectors), typeof(object), typeof(SfDiagram),
        new PropertyMetadata(null, (d, e) => ((SfDiagram)d).Items_Replaced(e.OldValue, e.NewValue)));
    public static readonly DependencyProperty SelectedItemsProperty = DependencyProperty.Register(nameof(SelectedItems), typeof(object), typeof(SfDiagram));
    public static readonly DependencyProperty ConstraintsProperty = DependencyProperty.Register(nameof(Constraints), typeof(GraphConstraints), typeof(SfDiagram));
    public static readonly DependencyProperty ToolProperty = DependencyProperty.Register(nameof(Tool), typeof(Tool), typeof(SfDiagram));

    private readonly GraphInfo _info;
    private HashSet<INotifyPropertyChanged> _watched = new HashSet<INotifyPropertyChanged>();

    public SfDiagram()
    {
        _info = new GraphInfo(this);
        Nodes = new NodeCollection();
        Connectors = new ConnectorCollection();
        SelectedItems = new SelectorViewModel();
    }

    public object Nodes { get => GetValue(NodesProperty); set => SetValue(NodesProperty, value); }

    public object Connectors { get => GetValue(ConnectorsProperty); set => SetValue(ConnectorsProperty, value); }

    public object SelectedItems { get => GetValue(SelectedItemsProperty); set => SetValue(SelectedItemsProperty, value); }

    public GraphConstraints Constraints { get => (GraphConstraints)GetValue(ConstraintsProperty); set => SetValue(ConstraintsProperty, value); }

    public Tool Tool { get => (Tool)GetValue(ToolProperty); set => SetValue(ToolProperty, value); }

    public object Info => _info;

    public PageSettings PageSettings { get; } = new PageSettings();

    public ScrollSettings ScrollSettings { get; } = new ScrollSettings();

    public CommandManager CommandManager { get; } = new CommandManager();

    internal double CurrentZoom { get; set; } = 1.0;

    internal IEnumerable<NodeViewModel> NodeItems => (Nodes as IEnumerable)?.OfType<NodeViewModel>() ?? Enumerable.Empty<NodeViewModel>();

    internal IEnumerable<ConnectorViewModel> ConnectorItems => (Connectors as IEnumerable)?.OfType<ConnectorViewModel>() ?? Enumerable.Empty<ConnectorViewModel>();

    protected override void OnMouseUp(MouseButtonEventArgs e)
    {
        base.OnMouseUp(e);
        _info.RaiseMouseUp();
    }

    private void Items_Replaced(object oldItems, object newItems)
    {
        if (oldItems is INotifyCollectionChanged oldCollection)
        {
            oldCollection.CollectionChanged -= Items_CollectionChanged;
        }
        if (newItems is INotifyCollectionChanged newCollection)
        {
            newCollection.CollectionChanged += Items_CollectionChanged;
        }
        Items_CollectionChanged(this, null);
    }

    /// <summary>
    /// Watches the items the diagram now holds, and only those, and links the connectors again.
    /// </summary>
    private void Items_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
        var items = new HashSet<INotifyPropertyChanged>(NodeItems.Cast<INotifyPropertyChanged>().Concat(ConnectorItems));
        foreach (INotifyPropertyChanged item in _watched.Where(i => !items.Contains(i)))
        {
            item.PropertyChanged -= Item_PropertyChanged;
        }
        foreach (INotifyPropertyChanged item in items.Where(i => !_watched.Contains(i)))
        {
            item.PropertyChanged += Item_PropertyChanged;
        }
        _watched = items;
        LinkConnectors();
    }

    private void Item_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        switch (e.PropertyName)
        {
            case nameof(NodeViewModel.IsSelected):
                Select(sender, sender is NodeViewModel node ? node.IsSelected : ((ConnectorViewModel)sender).IsSelected);
                break;
            case nameof(NodeViewModel.OffsetX):
            case nameof(NodeViewModel.OffsetY):
                _info.RaiseNodeChanged(sender);
                break;
            case nameof(ConnectorViewModel.SourceNodeID):
            case nameof(ConnectorViewModel.TargetNodeID):
            case nameof(NodeViewModel.ID):
                LinkConnectors();
                break;
        }
    }

    /// <summary>
    /// Keeps the selector's lists in step with the items' IsSelected and reports each change.
    /// </summary>
    private void Select(object item, bool selected)
    {
        if (SelectedItems is GroupViewModel selector)
        {
            var list = (item is NodeViewModel ? selector.Nodes : selector.Connectors) as IList;
            if (selected && list != null && !list.Contains(item))
            {
                list.Add(item);
            }
            else if (!selected)
            {
                list?.Remove(item);
            }
        }
        _info.RaiseSelection(item, selected);
    }

    private void LinkConnectors()
    {
        List<NodeViewModel> nodes = NodeItems.ToList();
        foreach (ConnectorViewModel connector in ConnectorItems)
        {
            connector.SourceNode = nodes.FirstOrDefault(n => Equals(n.ID, connector.SourceNodeID));
            connector.TargetNode = nodes.FirstOrDefault(n => Equals(n.ID, connector.TargetNodeID));
        }
    }

    /// <summary>
    /// Removes the selected nodes and connectors from the diagram's collections.
    /// </summary>
    internal void DeleteSelection()
    {
        if (SelectedItems is GroupViewModel selector)
        {
            foreach (object item in ((IEnumerable)selector.Connectors).Cast<object>().Concat(((IEnumerable)selector.Nodes).Cast<object>()).ToList())
            {
                ((item is NodeViewModel ? Nodes : Connectors) as IList)?.Remove(item);
                ((item is NodeViewModel ? selector.Nodes : selector.Connectors) as IList)?.Remove(item);
            }
        }
    }
}

internal class GraphInfo : IGraphInfo
{
    private readonly SfDiagram _diagram;

    internal GraphInfo(SfDiagram diagram)
    {
        _diagram = diagram;
        Commands = new DiagramCommands(new RelayCommand(CanZoom, Zoom), new RelayCommand(_ => true, _ => _diagram.DeleteSelection()));
    }

    public event SelectedEventHandler ItemSelectedEvent;

    public event UnSelectedEventHandler ItemUnSelectedEvent;

    public event SelectorChangedEventHandler SelectorChangedEvent;

    public event ChangedEventHandler<object, NodeChangedEventArgs> NodeChangedEvent;

    public event ChangedEventHandler<object, ScrollChanged> ViewPortChangedEvent;

    public event MouseUpEventHandler MouseUp;

    public DiagramCommands Commands { get; }

    public IEnumerable<object> GetOverlappingObjects(CollisionState state)
    {
        var overlapping = new List<object>();
        if (state.Item is NodeViewModel item)
        {
            // Only exact centre matches count here; Syncfusion reports nodes whose bounds overlap.
            overlapping.AddRange(_diagram.NodeItems.Where(n => n != item && n.OffsetX == item.OffsetX && n.OffsetY == item.OffsetY));
        }
        return overlapping;
    }

    public Point GetCurrentPosition(DragEventArgs args)
    {
        Point position = args.GetPosition(_diagram);
        return new Point(position.X / _diagram.CurrentZoom, position.Y / _diagram.CurrentZoom);
    }

    internal void RaiseSelection(object item, bool selected)
    {
        if (selected)
        {
            ItemSelectedEvent?.Invoke(_diagram, new DiagramEventArgs(item));
        }
        else
        {
            ItemUnSelectedEvent?.Invoke(_diagram, new DiagramEventArgs(item));
        }
    }

    internal void RaiseNodeChanged(object node)
    {
        // Both values carry InteractionState 0, which names no state here; Syncfusion reports the
        // actual interaction state.
        NodeChangedEvent?.Invoke(_diagram, new ChangeEventArgs<object, NodeChangedEventArgs>(node, new NodeChangedEventArgs(), new NodeChangedEventArgs()));
    }

    internal void RaiseMouseUp()
    {
        MouseUp?.Invoke(_diagram, new MouseUpEventArgs());
    }

    /// <summary>
    /// Only a positive ZoomTo lets the command run, and ZoomCommand is never read, whereas
    /// Syncfusion also zooms in and out by a factor.
    /// </summary>
    private static bool CanZoom(object parameter) => parameter is ZoomPositionParameter { ZoomTo: > 0 };

    private void Zoom(object parameter)
    {
        double oldZoom = _diagram.CurrentZoom;
        _diagram.CurrentZoom = ((ZoomPositionParameter)parameter).ZoomTo.Value;
        ViewPortChangedEvent?.Invoke(_diagram, new ChangeEventArgs<object, ScrollChanged>(_diagram,
            new ScrollChanged { CurrentZoom = oldZoom }, new ScrollChanged { CurrentZoom = _diagram.CurrentZoom }));
    }

    private sealed class RelayCommand : ICommand
    {
        private readonly Func<object, bool> _canExecute;
        private readonly Action<object> _execute;

        internal RelayCommand(Func<object, bool> canExecute, Action<object> execute)
        {
            _canExecute = canExecute;
            _execute = execute;
        }

        public event EventHandler CanExecuteChanged
        {
            add { System.Windows.Input.CommandManager.RequerySuggested += value; }
            remove { System.Windows.Input.CommandManager.RequerySuggested -= value; }
        }

        public bool CanExecute(object parameter) => _canExecute(parameter);

        public void Execute(object parameter) => _execute(parameter);
    }
}
