// Stand-in for Syncfusion.SfDiagram.WPF (not served here): the diagram's view models that the
// floor plans and logical diagrams build (nodes, connectors, annotations, ports, quick commands)
// with their collections and constraint flags. Plain objects that raise PropertyChanged on every
// change; the stand-in diagram reads them but draws nothing.
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;
using Syncfusion.UI.Xaml.Diagram.Controls;

namespace Syncfusion.UI.Xaml.Diagram;

[System.Flags]
public enum NodeConstraints : ulong
{
    Rotate = 1,
    ShadowSettings = 2,
    /// <summary>
    /// Default here combines only Rotate and ShadowSettings, while Syncfusion's
    /// NodeConstraints.Default also turns on selecting, dragging and resizing, so a node given
    /// Default in this stub allows less than it would in Syncfusion's diagram.
    /// </summary>
    Default = Rotate | ShadowSettings,
}

[System.Flags]
public enum ConnectorConstraints : ulong
{
    Select = 1,
    Drag = 2,
    ConnectorSourceEndPoint = 4,
    ConnectorTargetEndPoint = 8,
    DrawLengthEditor = 16,
    DrawingOnAdorner = 32,
    HighlightOnObjectDragging = 64,
    InheritAllProperties = 128,
    Split = 256,
    Default = Select | Drag | ConnectorSourceEndPoint | ConnectorTargetEndPoint | DrawLengthEditor | DrawingOnAdorner | HighlightOnObjectDragging | InheritAllProperties | Split,
}

[System.Flags]
public enum AnnotationConstraints
{
    ReadOnly = 1,
    Interaction = 2,
    Visual = 4,
}

[System.Flags]
public enum SelectorConstraints
{
    Rotator = 1,
    UserHandle = 2,
}

public enum RotationReference
{
    Page,
    Parent,
}

/// <summary>
/// Base of the diagram's view models: each property change is reported through OnPropertyChanged.
/// </summary>
public abstract class DiagramItemViewModel : INotifyPropertyChanged
{
    public event PropertyChangedEventHandler PropertyChanged;

    protected virtual void OnPropertyChanged(string name)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
    }

    internal void Set<T>(ref T field, T value, [CallerMemberName] string name = null)
    {
        if (!Equals(field, value))
        {
            field = value;
            OnPropertyChanged(name);
        }
    }
}

/// <summary>
/// A node: OffsetX and OffsetY place its centre on the page.
/// </summary>
public class NodeViewModel : DiagramItemViewModel
{
    private object _id, _content, _ports, _annotations;
    private NodeConstraints _constraints;
    private int _zIndex;
    private double _offsetX, _offsetY;
    private bool _isSelected;

    public object ID { get => _id; set => Set(ref _id, value); }

    public object Content { get => _content; set => Set(ref _content, value); }

    public NodeConstraints Constraints { get => _constraints; set => Set(ref _constraints, value); }

    public int ZIndex { get => _zIndex; set => Set(ref _zIndex, value); }

    public double OffsetX { get => _offsetX; set => Set(ref _offsetX, value); }

    public double OffsetY { get => _offsetY; set => Set(ref _offsetY, value); }

    public object Ports { get => _ports; set => Set(ref _ports, value); }

    public object Annotations { get => _annotations; set => Set(ref _annotations, value); }

    public bool IsSelected { get => _isSelected; set => Set(ref _isSelected, value); }
}

public class GroupViewModel : NodeViewModel
{
    private object _nodes, _connectors;

    public object Nodes { get => _nodes; set => Set(ref _nodes, value); }

    public object Connectors { get => _connectors; set => Set(ref _connectors, value); }
}

/// <summary>
/// The diagram's selection: the selected nodes and connectors, and the quick commands shown on
/// it.
/// </summary>
public class SelectorViewModel : GroupViewModel
{
    private SelectorConstraints _selectorConstraints;
    private object _commands;

    public SelectorViewModel()
    {
        Nodes = new ObservableCollection<object>();
        Connectors = new ObservableCollection<object>();
    }

    public SelectorConstraints SelectorConstraints { get => _selectorConstraints; set => Set(ref _selectorConstraints, value); }

    public object Commands { get => _commands; set => Set(ref _commands, value); }
}

/// <summary>
/// A connector from one node's port to another's. SourceNode and TargetNode are the nodes of the
/// diagram whose IDs match SourceNodeID and TargetNodeID.
/// </summary>
public class ConnectorViewModel : DiagramItemViewModel
{
    private object _sourceNodeID, _targetNodeID, _sourcePortID, _targetPortID, _sourceNode, _targetNode;
    private object _sourceDecorator, _targetDecorator, _segments, _annotations;
    private double _sourcePadding, _targetPadding;
    private ConnectorConstraints _constraints;
    private int _zIndex;
    private bool _isSelected;

    public object SourceNodeID { get => _sourceNodeID; set => Set(ref _sourceNodeID, value); }

    public object TargetNodeID { get => _targetNodeID; set => Set(ref _targetNodeID, value); }

    public object SourcePortID { get => _sourcePortID; set => Set(ref _sourcePortID, value); }

    public object TargetPortID { get => _targetPortID; set => Set(ref _targetPortID, value); }

    /// <summary>
    /// SourceNode and TargetNode are plain stored values in this class, so setting SourceNodeID or
    /// TargetNodeID leaves them unchanged, and the reverse. Syncfusion's diagram resolves a
    /// connector's end nodes from those IDs.
    /// </summary>
    public object SourceNode { get => _sourceNode; set => Set(ref _sourceNode, value); }

    public object TargetNode { get => _targetNode; set => Set(ref _targetNode, value); }

    public object SourceDecorator { get => _sourceDecorator; set => Set(ref _sourceDecorator, value); }

    public object TargetDecorator { get => _targetDecorator; set => Set(ref _targetDecorator, value); }

    public double SourcePadding { get => _sourcePadding; set => Set(ref _sourcePadding, value); }

    public double TargetPadding { get => _targetPadding; set => Set(ref _targetPadding, value); }

    public ConnectorConstraints Constraints { get => _constraints; set => Set(ref _constraints, value); }

    public object Segments { get => _segments; set => Set(ref _segments, value); }

    public object Annotations { get => _annotations; set => Set(ref _annotations, value); }

    public int ZIndex { get => _zIndex; set => Set(ref _zIndex, value); }

    public bool IsSelected { get => _isSelected; set => Set(ref _isSelected, value); }
}

public interface IConnectorSegment
{
}

public class StraightSegment : IConnectorSegment
{
}

/// <summary>
/// A label of a node or connector.
/// </summary>
public class AnnotationEditorViewModel : DiagramItemViewModel
{
    private object _content;
    private bool _readOnly;
    private HorizontalAlignment _horizontalAlignment;
    private VerticalAlignment _verticalAlignment;
    private TextAlignment _textHorizontalAlignment;
    private Point _offset;
    private AnnotationConstraints _constraints;
    private Thickness _margin;
    private double _displacement, _rotateAngle;
    private RotationReference _rotationReference;
    private DataTemplate _viewTemplate;

    public object Content { get => _content; set => Set(ref _content, value); }

    /// <summary>
    /// The template the annotation is shown with; its data is the annotation itself.
    /// </summary>
    public DataTemplate ViewTemplate { get => _viewTemplate; set => Set(ref _viewTemplate, value); }

    public bool ReadOnly { get => _readOnly; set => Set(ref _readOnly, value); }

    public HorizontalAlignment HorizontalAlignment { get => _horizontalAlignment; set => Set(ref _horizontalAlignment, value); }

    public VerticalAlignment VerticalAlignment { get => _verticalAlignment; set => Set(ref _verticalAlignment, value); }

    public TextAlignment TextHorizontalAlignment { get => _textHorizontalAlignment; set => Set(ref _textHorizontalAlignment, value); }

    public Point Offset { get => _offset; set => Set(ref _offset, value); }

    public AnnotationConstraints Constraints { get => _constraints; set => Set(ref _constraints, value); }

    public Thickness Margin { get => _margin; set => Set(ref _margin, value); }

    /// <summary>
    /// Shift along the connector, in points.
    /// </summary>
    public double Displacement { get => _displacement; set => Set(ref _displacement, value); }

    public RotationReference RotationReference { get => _rotationReference; set => Set(ref _rotationReference, value); }

    public double RotateAngle { get => _rotateAngle; set => Set(ref _rotateAngle, value); }
}

/// <summary>
/// A port of a node, placed in fractions of the node's size.
/// </summary>
public class NodePortViewModel : DiagramItemViewModel
{
    private object _id;
    private double _nodeOffsetX, _nodeOffsetY;

    public object ID { get => _id; set => Set(ref _id, value); }

    public double NodeOffsetX { get => _nodeOffsetX; set => Set(ref _nodeOffsetX, value); }

    public double NodeOffsetY { get => _nodeOffsetY; set => Set(ref _nodeOffsetY, value); }
}

/// <summary>
/// A button shown on the selection: its command runs with its parameter.
/// </summary>
public class QuickCommandViewModel : DiagramItemViewModel
{
    private object _content, _shape, _commandParameter;
    private DataTemplate _contentTemplate;
    private Style _shapeStyle;
    private double _offsetX, _offsetY;
    private Thickness _margin;
    private ICommand _command;
    private VisibilityMode _visibilityMode;

    public object Content { get => _content; set => Set(ref _content, value); }

    public DataTemplate ContentTemplate { get => _contentTemplate; set => Set(ref _contentTemplate, value); }

    public object Shape { get => _shape; set => Set(ref _shape, value); }

    public Style ShapeStyle { get => _shapeStyle; set => Set(ref _shapeStyle, value); }

    public double OffsetX { get => _offsetX; set => Set(ref _offsetX, value); }

    public double OffsetY { get => _offsetY; set => Set(ref _offsetY, value); }

    public Thickness Margin { get => _margin; set => Set(ref _margin, value); }

    public ICommand Command { get => _command; set => Set(ref _command, value); }

    public object CommandParameter { get => _commandParameter; set => Set(ref _commandParameter, value); }

    public VisibilityMode VisibilityMode { get => _visibilityMode; set => Set(ref _visibilityMode, value); }
}

public class DiagramCollection<T> : ObservableCollection<T>
{
}

public class NodeCollection : DiagramCollection<NodeViewModel>
{
}

public class ConnectorCollection : DiagramCollection<ConnectorViewModel>
{
}

public class AnnotationCollection : DiagramCollection<AnnotationEditorViewModel>
{
}

public class PortCollection : DiagramCollection<NodePortViewModel>
{
}

public class QuickCommandCollection : DiagramCollection<QuickCommandViewModel>
{
}
