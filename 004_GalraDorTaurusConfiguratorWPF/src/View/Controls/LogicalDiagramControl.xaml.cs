/*
 * Draws the current system's network devices as a Syncfusion diagram and keeps the diagram in step
 * with a NetworkLogicalDiagram that holds the layout and highlight state. When the data context
 * becomes a BaseContextViewModel, the devices are filtered and ordered, laid out by the logical
 * diagram, and turned into nodes and straight connectors. Node IDs, port IDs and connector
 * endpoints all carry the device's index, which is how selection, highlight refresh and annotation
 * lookups map diagram items back to devices. Selecting a node has the logical diagram compute path
 * highlights, then copies z-order and highlight flags onto the diagram items. A small annotation
 * view model at the end opens dialogs listing devices on other floors.
 */
using GalraDor.TaurusConfigurator.Data.ViewModels;
using GalraDor.TaurusConfigurator.Data.ViewModels.DataTypes;
using GalraDor.TaurusConfigurator.Shared.View;
using GalraDor.TaurusConfigurator.WPF.Converters;
using GalraDor.TaurusConfigurator.WPF.DataStructures;
using GalraDor.TaurusConfigurator.WPF.ViewModel;
using GalraDor.TaurusConfigurator.WPF.View.Controls.LogicalDiagram;
using Syncfusion.UI.Xaml.Diagram;
using Syncfusion.UI.Xaml.Diagram.Controls;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using Syncfusion.Windows.Tools.Controls;
using System.Windows.Controls;
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.Input;
using GalraDor.TaurusConfigurator.WPF.View.Design;

namespace GalraDor.TaurusConfigurator.WPF.View.Controls
{
    /// <summary>
    /// Interaction logic for LogicalDiagramControl.xaml
    /// </summary>
    public partial class LogicalDiagramControl : AdaptableUserControl
    {
        #region Constants

        /// <summary>
        /// Flag sets stored as raw numeric values cast to the Syncfusion constraint enums; the
        /// graph and selector values are applied in the constructor, and the node and connector
        /// values are applied to each item as it is created.
        /// </summary>
        private const GraphConstraints DEFAULT_GRAPH_CONSTRAINTS = (GraphConstraints)2095519;
        private const NodeConstraints DEFAULT_NODE_CONSTRAINTS = (NodeConstraints)1917308640257UL;
        private const SelectorConstraints DEFAULT_SELECTOR_CONSTRAINTS = (SelectorConstraints)136;
        private const ConnectorConstraints DEFAULT_CONNECTOR_CONSTRAINTS = (ConnectorConstraints)7390559232UL;

        /// <summary>
        /// Internal so other types in the assembly can reuse it; here it is given to every link
        /// annotation built by _AddConnectorAnnotations.
        /// </summary>
        internal const AnnotationConstraints DEFAULT_ANNOTATION_CONSTRAINTS = (AnnotationConstraints)131312;

        #endregion

        #region Fields

        /// <summary>
        /// Typed views of the diagram's own collections and selector, taken once in the
        /// constructor; all drawing and highlight lookups go through them.
        /// </summary>
        private readonly NodeCollection _nodes;
        private readonly SelectableConnectorCollection _connectors;
        private readonly SelectorViewModel _selector;
        private readonly IGraphInfo _graphInfo;

        /// <summary>
        /// Both stay null until a BaseContextViewModel arrives as data context, so nodes can only
        /// be created after that.
        /// </summary>
        private BaseContextViewModel _context;
        private FloorIDToDescriptionConverter _floorConverter;

        /// <summary>
        /// Holds NetworkDevices, the layout positions and the highlight state, all addressed by the
        /// same device index that is used as node ID.
        /// </summary>
        private NetworkLogicalDiagram _logicalDiagram;

        #endregion

        #region Properties
        /// <summary>
        /// Setting the same value does nothing. On a change, every connector is visited: turning on
        /// adds annotations only where none exist, and turning off clears them. No change
        /// notification is raised for this property.
        /// </summary>
        public bool EnableLinkSelection
        {
            get
            { return _enableLinkSelection; }
            set
            {
                if (_enableLinkSelection != value)
                {
                    _enableLinkSelection = value;

                    foreach (var connector in _connectors)
                    {
                        var annotations = connector.Annotations as AnnotationCollection;

                        if (_enableLinkSelection && annotations.Count == 0)
                        {
                            // Connector node IDs hold the device indices given in
                            // _CreateConnector, so casting them back to int yields the
                            // NetworkDevices indices.
                            _AddConnectorAnnotations((int)connector.SourceNodeID, (int)connector.TargetNodeID, connector.IsBidirectional, annotations);
                        }
                        else if (!_enableLinkSelection && annotations.Count > 0)
                        {
                            annotations.Clear();
                        }
                    }
                }
            }
        }

        private bool _enableLinkSelection = false;

        public NetworkDeviceViewModel SelectedDevice
        {
            get 
            {
                return _selectedDevice;
            }
            set
            {
                // Goes through Set, which is given the property name, so bindings on
                // SelectedDevice can be told of the new device.
                Set(nameof(SelectedDevice), ref _selectedDevice, value);
            }
        }
        private NetworkDeviceViewModel _selectedDevice;
        /// <summary>
        /// Read-only face of _selectedLinks; the writable collection itself is handed to each link
        /// annotation.
        /// </summary>
        public ReadOnlyNotifiableCollection<SelectableNetworkLink> SelectedLinks { get; private set; }
        private NotifiableCollection<SelectableNetworkLink> _selectedLinks;

        #endregion

        #region Constructors

        public LogicalDiagramControl() : base(false)
        {
            // The graph-info events are hooked here, but the diagram stays empty until
            // DataContextChanged supplies a context.
            InitializeComponent();

            _nodes = diagram.Nodes as NodeCollection;
            _connectors = diagram.Connectors as SelectableConnectorCollection;

            diagram.Constraints = DEFAULT_GRAPH_CONSTRAINTS;

            _selector = diagram.SelectedItems as SelectorViewModel;
            _selector.SelectorConstraints = DEFAULT_SELECTOR_CONSTRAINTS;

            _graphInfo = diagram.Info as IGraphInfo;
            _graphInfo.ItemSelectedEvent += GraphInfo_ItemSelectedEvent;
            _graphInfo.ItemUnSelectedEvent += GraphInfo_ItemUnSelectedEvent;
            _graphInfo.NodeChangedEvent += GraphInfo_NodeChangedEvent;

            SelectedDevice = null;
            _selectedLinks = new NotifiableCollection<SelectableNetworkLink>();
            SelectedLinks = new ReadOnlyNotifiableCollection<SelectableNetworkLink>(_selectedLinks, true);

            _context = null;
            _logicalDiagram = null;
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Only a BaseContextViewModel is acted on; any other value, null included, leaves the
        /// previous context and drawing in place. Devices are kept only if their system ID matches
        /// the current system, and are ordered by ExpanderNumber before layout.
        /// </summary>
        private void AdaptableUserControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue is BaseContextViewModel newContext)
            {
                _context = newContext;
                _floorConverter = new FloorIDToDescriptionConverter(_context);

                var currentSystemDevices = _context.NetworkDevices
                    .Where(d => d.System.SystemID == _context.CurrentSystem.SystemID)
                    .OrderBy(d => d.ExpanderNumber);

                _logicalDiagram = new NetworkLogicalDiagram(currentSystemDevices);
                // CreateLogicalMap must run before drawing, because the draw methods read
                // DeviceNodes, DeviceLinks and RemainingDeviceNodes from it.
                _logicalDiagram.CreateLogicalMap();

                _TryDrawLogicalDiagram();
            }
        }

        private void GraphInfo_ItemSelectedEvent(object sender, DiagramEventArgs args)
        {
            // Every selection resets the selector to an empty quick-command collection.
            _selector.Commands = new QuickCommandCollection();

            // If the item is a node, highlight its paths
            var node = args.Item as NodeViewModel;
            if (node != null)
            {
                _SetPathsHighlight(node);

                // Display the device's information
                var number = (int)node.ID;
                // The node ID is the device index assigned in _CreateNode, so it indexes
                // NetworkDevices directly.
                SelectedDevice = _logicalDiagram.NetworkDevices[number];
            }
            // Otherwise, clear any selection
            else
            {
                // Selecting a non-node item clears highlights only when a device was selected;
                // otherwise nothing changes.
                if (SelectedDevice != null)
                {
                    _ClearPathsHighlight();

                    SelectedDevice = null;
                }
            }
        }

        /// <summary>
        /// Any unselection clears all highlights and the selected device, whatever item was
        /// unselected.
        /// </summary>
        private void GraphInfo_ItemUnSelectedEvent(object sender, DiagramEventArgs args)
        {
            _ClearPathsHighlight();

            SelectedDevice = null;
        }

        /// <summary>
        /// Annotations exist only while link selection is on, so the handler runs only then. For
        /// each connector touching the changed node, the distance between the two node offsets sets
        /// how far the annotations sit along the link.
        /// </summary>
        private void GraphInfo_NodeChangedEvent(object sender, ChangeEventArgs<object, NodeChangedEventArgs> args)
        {
            if (_enableLinkSelection && args.Item is NodeViewModel node)
            {
                foreach (var connector in _connectors)
                {
                    var source = (NodeViewModel)connector.SourceNode;
                    var target = (NodeViewModel)connector.TargetNode;

                    if (source.ID == node.ID || target.ID == node.ID)
                    {
                        var diffX = target.OffsetX - source.OffsetX;
                        var diffY = target.OffsetY - source.OffsetY;
                        var linkLength = Math.Sqrt(diffX * diffX + diffY * diffY);

                        // Half the link length minus 24. Example: source at (0,0) and target at
                        // (300,400) give length 500 and displacement 250 - 24 = 226, so the
                        // reverse annotation of a bidirectional link gets -226.
                        var displacement = (int)(linkLength / 2) - 24;

                        var annotations = connector.Annotations as AnnotationCollection;

                        // This relies on annotations having been added while link selection was
                        // on; First throws on an empty collection.
                        var firstAnnotation = annotations.First() as SelectableConnectorAnnotationViewModel;
                        if (firstAnnotation != null)
                        {
                            firstAnnotation.Displacement = displacement;
                        }

                        if (connector.IsBidirectional)
                        {
                            var lastAnnotation = annotations.Last() as SelectableConnectorAnnotationViewModel;
                            if (lastAnnotation != null)
                            {
                                lastAnnotation.Displacement = -displacement;
                            }
                        }
                    }
                }
            }
        }

        #endregion

        #region Misc Methods
        protected override void AdaptUIToInteractionMode(InteractionMode interactionMode)
        {
            // Not necessary.
        }

        /// <summary>
        /// Builds one node for a device index. The content shows a 1-based number, so index 2
        /// displays as 3, which _SetPathsHighlight turns back into 2. A single port sits at the
        /// node centre and has the same ID as the node, so connectors can attach by port ID.
        /// </summary>
        private NodeViewModel _CreateNode(int deviceIndex)
        {
            var device = _logicalDiagram.NetworkDevices[deviceIndex];
            // The floor ID is turned into text with the converter created in DataContextChanged,
            // which must have run first.
            var floorDescription = (string)_floorConverter.Convert(device.FloorID, typeof(string), null, CultureInfo.CurrentUICulture);

            var content = new SelectableNodeData(deviceIndex + 1, device.Identifier, floorDescription, device.UniqueIDString);

            var node = new NodeViewModel()
            {
                ID = deviceIndex,
                Content = content,
                Constraints = DEFAULT_NODE_CONSTRAINTS,
                Ports = new PortCollection()
                {
                    new NodePortViewModel()
                    {
                        ID = deviceIndex,
                        NodeOffsetX = 0.5,
                        NodeOffsetY = 0.5
                    }
                },
                Annotations = new AnnotationCollection()
            };

            return node;
        }

        /// <summary>
        /// Adds one read-only, unrotated annotation for the source-to-target link, and for a
        /// bidirectional link a second one for the reverse direction. Both share _selectedLinks and
        /// the "linkAnnotationTemplate" resource; WPF's FindResource throws if that key is not
        /// found.
        /// </summary>
        private void _AddConnectorAnnotations(int sourceDeviceIndex, int targetDeviceIndex, bool isBidirectional, AnnotationCollection annotations)
        {
            var sourceDevice = _logicalDiagram.NetworkDevices[sourceDeviceIndex];
            var targetDevice = _logicalDiagram.NetworkDevices[targetDeviceIndex];

            var networkLink = new SelectableNetworkLink(sourceDevice, targetDevice);

            var annotation = new SelectableConnectorAnnotationViewModel(_selectedLinks, networkLink)
            {
                ViewTemplate = (DataTemplate)FindResource("linkAnnotationTemplate"),
                ReadOnly = true,
                Constraints = DEFAULT_ANNOTATION_CONSTRAINTS,
                RotationReference = 0,
                RotateAngle = 0.0
            };

            annotations.Add(annotation);

            if (isBidirectional)
            {
                networkLink = new SelectableNetworkLink(targetDevice, sourceDevice);

                annotation = new SelectableConnectorAnnotationViewModel(_selectedLinks, networkLink)
                {
                    ViewTemplate = (DataTemplate)FindResource("linkAnnotationTemplate"),
                    ReadOnly = true,
                    Constraints = DEFAULT_ANNOTATION_CONSTRAINTS,
                    RotationReference = 0,
                    RotateAngle = 0.0
                };

                annotations.Add(annotation);
            }
        }

        /// <summary>
        /// Source and target node IDs and port IDs are all device indices, matching the IDs set in
        /// _CreateNode. Annotations are added only if link selection is on now; later toggles are
        /// handled by the EnableLinkSelection setter.
        /// </summary>
        private SelectableConnectorViewModel _CreateConnector(int sourceDeviceIndex, int targetDeviceIndex, bool isBidirectional)
        {
            var annotations = new AnnotationCollection();
            if (_enableLinkSelection)
            {
                _AddConnectorAnnotations(sourceDeviceIndex, targetDeviceIndex, isBidirectional, annotations);
            }

            var connector = new SelectableConnectorViewModel()
            {
                SourceNodeID = sourceDeviceIndex,
                SourcePortID = sourceDeviceIndex,
                TargetNodeID = targetDeviceIndex,
                TargetPortID = targetDeviceIndex,
                Constraints = DEFAULT_CONNECTOR_CONSTRAINTS,
                Segments = new ObservableCollection<IConnectorSegment>()
                {
                    new StraightSegment(),
                },
                Annotations = annotations,
                IsBidirectional = isBidirectional
            };

            return connector;
        }

        /// <summary>
        /// Connectors are cleared before nodes, then reachable nodes and links are drawn, then the
        /// remaining nodes. The page size comes last because it is measured from the final node
        /// offsets.
        /// </summary>
        private void _TryDrawLogicalDiagram()
        {
            _connectors.Clear();
            _nodes.Clear();

            _DrawReachableGraph();
            _DrawRemainingNodes();

            FloorDiagramControlHelper.DisableDefaultInteractionCommands(diagram);
            FloorDiagramControlHelper.DisableDragOnModifierKeysPressed(diagram);

            _UpdatePageSize();
        }

        /// <summary>
        /// Nodes are added before links, so every connector's node IDs already exist in the
        /// collection when the connector is added.
        /// </summary>
        private void _DrawReachableGraph()
        {
            // Draw reachable nodes
            foreach (var node in _logicalDiagram.DeviceNodes)
            {
                var diagramNode = _CreateNode(node.Index);
                diagramNode.OffsetX = node.OffsetX;
                diagramNode.OffsetY = node.OffsetY;
                diagramNode.ZIndex = node.ZIndex;
                _nodes.Add(diagramNode);

                var diagramNodeData = (SelectableNodeData)diagramNode.Content;
                // Reachability from the layout is copied onto the node content after the node has
                // been added.
                diagramNodeData.Reachability = node.Reachability;
            }

            // Draw reachable links
            foreach (var link in _logicalDiagram.DeviceLinks)
            {
                var diagramLink = _CreateConnector(link.SourceNodeIndex, link.TargetNodeIndex, link.IsBidirectional);
                diagramLink.ZIndex = link.ZIndex;
                _connectors.Add(diagramLink);
            }
        }

        /// <summary>
        /// Devices the layout placed outside the reachable graph get nodes but no connectors.
        /// </summary>
        private void _DrawRemainingNodes()
        {
            // Draw remaining nodes
            foreach (var node in _logicalDiagram.RemainingDeviceNodes)
            {
                var diagramNode = _CreateNode(node.Index);
                diagramNode.OffsetX = node.OffsetX;
                diagramNode.OffsetY = node.OffsetY;
                diagramNode.ZIndex = node.ZIndex;
                _nodes.Add(diagramNode);

                var diagramNodeData = (SelectableNodeData)diagramNode.Content;
                diagramNodeData.Reachability = node.Reachability;
            }
        }

        /// <summary>
        /// The page spans the bounding box of node offsets, padded by 32 on every side. Example: x
        /// from 100 to 500 and y from 50 to 250 give a page of 464 by 264.
        /// </summary>
        private void _UpdatePageSize()
        {
            var minX = double.MaxValue;
            var maxX = double.MinValue;
            var minY = double.MaxValue;
            var maxY = double.MinValue;

            foreach (var node in _nodes)
            {
                if (node.OffsetX < minX) minX = node.OffsetX;
                if (node.OffsetX > maxX) maxX = node.OffsetX;
                if (node.OffsetY < minY) minY = node.OffsetY;
                if (node.OffsetY > maxY) maxY = node.OffsetY;
            }

            minX -= 32;
            maxX += 32;
            minY -= 32;
            maxY += 32;

            var size = new Size()
            {
                Width = maxX - minX,
                Height = maxY - minY
            };

            diagram.PageSettings.PageWidth = size.Width;
            diagram.PageSettings.PageHeight = size.Height;
        }

        private void _SetPathsHighlight(
            Syncfusion.UI.Xaml.Diagram.NodeViewModel selectedNode)
        {
            var deviceNode = (SelectableNodeData)selectedNode.Content;
            // The content number is 1-based, so number 3 maps to device index 2.
            var deviceNodeIndex = deviceNode.Number - 1;

            _logicalDiagram.SetPathsHighlight(deviceNodeIndex);

            _RefreshHihlights();
        }

        private void _ClearPathsHighlight()
        {
            _logicalDiagram.ClearPathsHighlight();

            _RefreshHihlights();
        }

        /// <summary>
        /// Copies the layout's z-order and highlight state onto the drawn items. Nodes are matched
        /// by ID; connectors are matched by exact source and target, in the direction they were
        /// created. First requires that every layout node and link has been drawn.
        /// </summary>
        private void _RefreshHihlights()
        {
            foreach (var deviceNode in _logicalDiagram.GetDeviceNodes())
            {
                var node = _nodes
                    .Where(n => (int)n.ID == deviceNode.Index)
                    .First();

                node.ZIndex = deviceNode.ZIndex;

                var nodeData = (SelectableNodeData)node.Content;
                nodeData.IsHighlighted = deviceNode.IsHighlighted;
            }

            foreach (var deviceLink in _logicalDiagram.DeviceLinks)
            {
                var connector = _connectors
                    .Where(c => (int)c.SourceNodeID == deviceLink.SourceNodeIndex && (int)c.TargetNodeID == deviceLink.TargetNodeIndex)
                    .First();

                connector.ZIndex = deviceLink.ZIndex;
                connector.IsOnPrimaryPath = deviceLink.IsOnPrimaryPath;
                connector.IsOnSecondaryPath = deviceLink.IsOnSecondaryPath;
            }
        }

        #endregion
    }

    /// <summary>
    /// Annotation view model whose two commands open a modal dialog listing OtherFloorDevices: one
    /// uses the dialog type from the Design namespace, the other the one under Status. Both
    /// commands share one CanExecute check.
    /// </summary>
    public class MultiFloorAnnotationViewModel : AnnotationEditorViewModel
    {
        public IEnumerable<RemoteDeviceLinkViewModel> OtherFloorDevices { get; set; }
        public RelayCommand ShowOtherFloorDevices_Design { get; private set; }
        public RelayCommand ShowOtherFloorDevices_Status { get; private set; }

        private void _showOtherFloorDevices_Design()
        {
            var otherFloorDevicesDialog = new OtherFloorDevicesDialog(OtherFloorDevices);
            otherFloorDevicesDialog.ShowDialog();
        }

        private void _showOtherFloorDevices_Status()
        {
            var otherFloorDevicesDialog = new Status.OtherFloorDevicesDialog(OtherFloorDevices);
            otherFloorDevicesDialog.ShowDialog();
        }

        private bool _showOtherFloorDevices_CanExecute()
        {
            var otherFloorDevices = OtherFloorDevices;
            // The property is read once into a local, so the null check and Any see the same
            // sequence; a null or empty list disables both commands.
            return otherFloorDevices?.Any() ?? false;
        }

        public MultiFloorAnnotationViewModel() : base()
        {
            ShowOtherFloorDevices_Design = new RelayCommand(_showOtherFloorDevices_Design, _showOtherFloorDevices_CanExecute);
            ShowOtherFloorDevices_Status = new RelayCommand(_showOtherFloorDevices_Status, _showOtherFloorDevices_CanExecute);
        }
    }
}
