/*
 * Rebuilds a diagram of discovered network devices from the link-quality view model each time one
 * of its properties changes, except HasModificationsPending. Primary paths are merged into a tree
 * rooted at device index 0, laid out, and drawn as nodes joined by connectors. Secondary paths
 * then add any links the tree lacks, and devices with no place in the tree go in a row across the
 * top. Selecting a node highlights its primary and secondary routes, while selecting a connector
 * offers a remove quick command whose removal is passed back to the view model. The view model
 * subscription is swapped on DataContextChanged and is attached on Loaded and detached on
 * Unloaded.
 */
namespace GalraDor.TaurusConfigurator.WPF.View.Design.BuildSystemWizardControls.NetworkDiscovery
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Collections.Specialized;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    using GalraDor.TaurusConfigurator.Data.Models.DataTypes;
    using GalraDor.TaurusConfigurator.Data.ViewModels;
    using GalraDor.TaurusConfigurator.Shared.View;
    using GalraDor.TaurusConfigurator.Services;
    using GalraDor.TaurusConfigurator.WPF.View.Controls;
    using GalraDor.TaurusConfigurator.WPF.View.Controls.LogicalDiagram;
    using GalraDor.TaurusConfigurator.WPF.DataStructures;
    using static GalraDor.TaurusConfigurator.WPF.GettextHelper;
    using GalraDor.TaurusConfigurator.WPF.ViewModel.Design;

    using Syncfusion.UI.Xaml.Diagram;
    using Syncfusion.UI.Xaml.Diagram.Controls;

    /// <summary>
    /// Interaction logic for NetworkDevicesLogicalDiagramControl.xaml
    /// </summary>
    public partial class NetworkDevicesLogicalDiagramControl : AdaptableUserControl
    {
        #region Constants

        /// <summary>
        /// Nodes keep the library defaults except rotation and shadow settings.
        /// </summary>
        private const NodeConstraints DEFAULT_NODE_CONSTRAINTS = NodeConstraints.Default & ~(NodeConstraints.Rotate | NodeConstraints.ShadowSettings);
        private const SelectorConstraints DEFAULT_SELECTOR_CONSTRAINTS = SelectorConstraints.Rotator | SelectorConstraints.UserHandle;
        /// <summary>
        /// Connectors drop default behaviours including selection, dragging, splitting, endpoint
        /// editing and highlighting while objects are dragged.
        /// </summary>
        private const ConnectorConstraints DEFAULT_CONNECTOR_CONSTRAINTS = ConnectorConstraints.Default & ~(ConnectorConstraints.InheritAllProperties | ConnectorConstraints.DrawingOnAdorner | 
                                                                                                            ConnectorConstraints.DrawLengthEditor | ConnectorConstraints.HighlightOnObjectDragging | ConnectorConstraints.Split |
                                                                                                            ConnectorConstraints.Drag | ConnectorConstraints.ConnectorSourceEndPoint | ConnectorConstraints.ConnectorTargetEndPoint | 
                                                                                                            ConnectorConstraints.Select);

        #endregion Constants

        #region Fields

        /// <summary>
        /// Stays null until the DataContext is a NetworkDevicesLinkQualityViewModel; redraws only
        /// run through its PropertyChanged subscription.
        /// </summary>
        private NetworkDevicesLinkQualityViewModel _vm;

        /// <summary>
        /// Typed views of the diagram's node and connector collections, cleared and refilled on
        /// every redraw.
        /// </summary>
        private NodeCollection _nodes;
        private SelectableConnectorCollection _connectors;

        #endregion Fields

        #region Constructor

        public NetworkDevicesLogicalDiagramControl() : base(false)
        {
            InitializeComponent();
            ApplyLocalization();

            // The diagram's collections are held as these concrete types so the drawing methods
            // can clear and add to them directly.
            _nodes = diagram.Nodes as NodeCollection;
            _connectors = diagram.Connectors as SelectableConnectorCollection;

            SelectorViewModel selector = diagram.SelectedItems as SelectorViewModel;
            selector.SelectorConstraints = SelectorConstraints.Rotator | SelectorConstraints.UserHandle;

            IGraphInfo info = diagram.Info as IGraphInfo;
            // Selection events drive both the quick commands shown on the selector and the path
            // highlighting.
            info.ItemSelectedEvent += new SelectedEventHandler(GraphInfo_ItemSelectedEvent);
            info.ItemUnSelectedEvent += new UnSelectedEventHandler(GraphInfo_ItemUnSelectedEvent);

            // Removing the handler before adding it keeps a single subscription when
            // DataContextChanged has already attached one.
            Loaded += (s, e) =>
            {
                if (_vm != null)
                {
                    _vm.PropertyChanged -= _vm_PropertyChanged;
                    _vm.PropertyChanged += _vm_PropertyChanged;
                }
            };
            // Detaching on unload stops a control that is no longer shown from rebuilding its
            // diagram.
            Unloaded += (s, e) =>
            {
                if (_vm != null)
                {
                    _vm.PropertyChanged -= _vm_PropertyChanged;
                }
            };
        }

        #endregion Constructor

        #region EventHandlers

        /// <summary>
        /// Moves the PropertyChanged subscription from the old view model to the new one; a
        /// DataContext of any other type leaves _vm null and no handler attached.
        /// </summary>
        private void AdaptableUserControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (_vm != null)
            {
                _vm.PropertyChanged -= _vm_PropertyChanged;
            }

            _vm = DataContext as NetworkDevicesLinkQualityViewModel;

            if (_vm != null)
            {
                _vm.PropertyChanged += _vm_PropertyChanged;
            }
        }

        /// <summary>
        /// Any other property change clears and rebuilds the whole diagram, so toggling that flag
        /// alone leaves the drawing untouched.
        /// </summary>
        private void _vm_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName != "HasModificationsPending")
            {
                _TryDrawLogicalDiagram();
            }
        }

        /// <summary>
        /// Only Remove actions are handled, and other actions such as Reset are ignored; each
        /// removed connector's node IDs are device indexes, which are converted back to ints and
        /// passed to the view model so it drops that path.
        /// </summary>
        private void ConnectorCollection_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                foreach (object old in e.OldItems)
                {
                    ConnectorViewModel removedConnector = (ConnectorViewModel)old;
                    int sourceNodeIndex = Convert.ToInt32(removedConnector.SourceNodeID);
                    int targetNodeIndex = Convert.ToInt32(removedConnector.TargetNodeID);

                    _vm.RemovePath(sourceNodeIndex, targetNodeIndex);
                }
            }
        }

        /// <summary>
        /// The selected item type decides the quick commands: a connector gets a single remove
        /// command, while nodes and other items get an empty set.
        /// </summary>
        private void GraphInfo_ItemSelectedEvent(object sender, DiagramEventArgs args)
        {
            IGraphInfo info = diagram.Info as IGraphInfo;
            SelectorViewModel selector = diagram.SelectedItems as SelectorViewModel;

            if (args.Item is ConnectorViewModel)
            {
                QuickCommandCollection commands = new QuickCommandCollection();

                // The remove command runs the diagram's own Delete command and is shown only for
                // connectors.
                QuickCommandViewModel quickRemoveCommand = FloorDiagramControlHelper.CreateQuickCommand(diagram, false, false);
                quickRemoveCommand.Content = (System.Windows.Media.Imaging.BitmapImage)FindResource("Image_UI_QuickCommands_Design_Remove");
                quickRemoveCommand.Command = info.Commands.Delete;
                quickRemoveCommand.VisibilityMode = VisibilityMode.Connector;

                commands.Add(quickRemoveCommand);
                selector.Commands = commands;

                // Selecting a connector clears any route highlighting left over from a previously
                // selected node.
                _ClearPathsHighlight();
            }
            else if (args.Item is NodeViewModel)
            {
                selector.Commands = new QuickCommandCollection();

                // Selecting a node highlights both of its routes.
                _SetPathsHighlight((NodeViewModel)args.Item);
            }
            else
            {
                selector.Commands = new QuickCommandCollection();

                _ClearPathsHighlight();
            }
        }

        /// <summary>
        /// Any deselection removes all route highlighting.
        /// </summary>
        private void GraphInfo_ItemUnSelectedEvent(object sender, DiagramEventArgs args)
        {
            _ClearPathsHighlight();
        }

        /// <summary>
        /// Walks the templated parent chain from the touched Image through its ContentPresenter to
        /// the QuickCommand, then runs the command of its view model with that view model's own
        /// parameter.
        /// </summary>
        private void QuickCommand_TouchDown(object sender, TouchEventArgs e)
        {
            Image content = e.Source as Image;
            ContentPresenter commandPresenter = content.TemplatedParent as ContentPresenter;
            QuickCommand command = commandPresenter.TemplatedParent as QuickCommand;
            QuickCommandViewModel vm = command.DataContext as QuickCommandViewModel;

            object commandParameter = vm.CommandParameter;
            vm.Command.Execute(commandParameter);
        }

        #endregion EventHandlers

        #region Override Methods

        /// <summary>
        /// Interaction mode doesn't change anything in this control.
        /// </summary>
        protected override void AdaptUIToInteractionMode(InteractionMode interactionMode)
        {
        }

        /// <summary>
        /// Called from the constructor after InitializeComponent, since the buttons exist only
        /// after that call.
        /// </summary>
        protected override void ApplyLocalization()
        {
            restoreButton.Content = Catalog.GetString("Restore");
            tryFindPathsButton.Content = Catalog.GetString("Try find paths");
        }

        #endregion Override Methods

        #region Private Methods

        /// <summary>
        /// The order of steps matters: remaining devices are found before primary paths are drawn
        /// because header space depends on them, and secondary paths come after primary ones so
        /// their duplicate check sees the tree's connectors.
        /// </summary>
        private void _TryDrawLogicalDiagram()
        {
            _connectors.Clear();
            _nodes.Clear();

            if (_vm.Paths != null)
            {
                LogicalDiagramLayoutTree layoutTree = _CreatePrimaryPathsLayoutTree();
                layoutTree.DoLayout();

                // Devices missing from the tree are found now, while the tree is still the only
                // record of which devices are placed.
                List<int> remainingDeviceIndexes = _GetRemainingDeviceIndexes(layoutTree);

                // For example, two devices without a primary path give a count of 2, so the tree
                // is shifted down 64 to leave the top row at y = 32 free for them.
                bool addSpaceForHeader = remainingDeviceIndexes.Count > 0;
                _DrawPrimaryPaths(layoutTree, addSpaceForHeader);

                _DrawSecondaryPaths();
                _DrawRemainingNodes(remainingDeviceIndexes);
                // Colours come last because they walk every node drawn by the earlier steps.
                _ApplyNodeColors();
            }

            // Default interactions are disabled after every rebuild, including when Paths is null.
            FloorDiagramControlHelper.DisableDefaultInteractionCommands(diagram);
            FloorDiagramControlHelper.DisableDragOnModifierKeysPressed(diagram);
        }

        /// <summary>
        /// Device indexes are zero-based while ExpanderNumber is one-based, so deviceIndex 3 looks
        /// up expander 4, and the node data shows 4.
        /// </summary>
        private NodeViewModel _CreateNode(int deviceIndex)
        {
            NetworkDeviceViewModel networkExpander = _vm.NetworkDiscoveryContext.NetworkDevices.Where(d => d.ExpanderNumber == (deviceIndex + 1)).FirstOrDefault();
            string floorDescription = _vm.GetFloorDescription(networkExpander.FloorID);
            SelectableNodeData data = new SelectableNodeData(deviceIndex + 1, networkExpander.Identifier, floorDescription, networkExpander.UniqueIDString);

            // The node ID and its single centred port ID both equal the device index, so
            // connectors can refer to a node by its index alone; ZIndex 2 keeps nodes above
            // connectors at 1.
            NodeViewModel node = new NodeViewModel
            {
                ID = deviceIndex,
                Content = data,
                Constraints = DEFAULT_NODE_CONSTRAINTS,

                Ports = new PortCollection()
                {
                    new NodePortViewModel
                    {
                        ID = deviceIndex,
                        NodeOffsetX = 0.5,
                        NodeOffsetY = 0.5
                    }
                },

                Annotations = new AnnotationCollection(),

                ZIndex = 2
            };

            return node;
        }

        private SelectableConnectorViewModel _CreateConnector(int sourceDeviceIndex, int targetDeviceIndex)
        {
            // Source and target use the device index for both node and port, matching the IDs set
            // in _CreateNode.
            SelectableConnectorViewModel connector = new SelectableConnectorViewModel
            {
                SourceNodeID = sourceDeviceIndex,
                SourcePortID = sourceDeviceIndex,
                TargetNodeID = targetDeviceIndex,
                TargetPortID = targetDeviceIndex,

                Constraints = DEFAULT_CONNECTOR_CONSTRAINTS,

                Segments = new ObservableCollection<IConnectorSegment>()
                {
                    new StraightSegment {}
                },

                Annotations = new AnnotationCollection(),

                ZIndex = 1
            };

            return connector;
        }

        /// <summary>
        /// Each primary path is read as a hop sequence starting at the root, so its first entry is
        /// skipped; each later hop reuses a matching child or adds a new one, so shared prefixes
        /// merge.
        /// </summary>
        private LogicalDiagramLayoutTree _CreatePrimaryPathsLayoutTree()
        {
            // The root always stands for device index 0.
            LogicalDiagramLayoutItem rootItem = new LogicalDiagramLayoutItem(0);
            LogicalDiagramLayoutTree layoutTree = new LogicalDiagramLayoutTree(rootItem);

            foreach (NetworkDeviceViewModel device in _vm.NetworkDiscoveryContext.NetworkDevices)
            {
                int deviceIndex = device.ExpanderNumber.Value - 1;

                // Paths is indexed by zero-based device index.
                byte[] primaryPath = _vm.Paths[deviceIndex].Primary;
                if (primaryPath == null) continue; // path not set, skip node until remaining nodes drawing

                TreeNode<LogicalDiagramLayoutItem> currentNode = layoutTree.Root;

                for (int i = 1; i < primaryPath.Length; i++)
                {
                    // For example, paths [0, 2, 5] and [0, 2, 7] yield root 0 with one child 2,
                    // which has children 5 and 7; a device reached through different prefixes gets
                    // one tree node per branch.
                    IEnumerable<TreeNode<LogicalDiagramLayoutItem>> childNode = currentNode.Children.Where(n => n.Value.DeviceIndex == primaryPath[i]);
                    if (childNode.Count() == 0)
                    {
                        LogicalDiagramLayoutItem newItem = new LogicalDiagramLayoutItem(primaryPath[i]);
                        TreeNode<LogicalDiagramLayoutItem> newNode = new TreeNode<LogicalDiagramLayoutItem>(newItem);
                        currentNode.AddChild(newNode);
                        currentNode = newNode;
                    }
                    else
                    {
                        currentNode = childNode.First();
                    }
                }
            }

            return layoutTree;
        }

        /// <summary>
        /// Breadth-first order adds each parent before its children, and every non-root node gets
        /// one connector to its parent.
        /// </summary>
        private void _DrawPrimaryPaths(LogicalDiagramLayoutTree layoutTree, bool addHeaderSpace)
        {
            // Layout nodes level by level and child by child
            layoutTree.ExecuteActionBreadthFirst(n =>
            {
                int currentDeviceIndex = n.Value.DeviceIndex;
                NodeViewModel node = _CreateNode(currentDeviceIndex);

                // Layout cells are 72 wide and 104 tall with a 32 margin: LayoutX 2 and LayoutY 1
                // give (176, 136), or y = 200 with header space.
                node.OffsetX = 32 + n.Value.LayoutX * 72;
                node.OffsetY = 32 + n.Value.LayoutY * 104;
                if (addHeaderSpace) node.OffsetY += 64;

                // layout node
                _nodes.Add(node);

                // layout connector to parent
                if (n.Parent != null)
                {
                    int parentDeviceIndex = n.Parent.Value.DeviceIndex;
                    SelectableConnectorViewModel connectorToParent = _CreateConnector(parentDeviceIndex, currentDeviceIndex);

                    _connectors.Add(connectorToParent);
                }
            });
        }

        /// <summary>
        /// For each consecutive pair in a device's secondary path, a connector is added unless one
        /// already joins the two devices in either direction.
        /// </summary>
        private void _DrawSecondaryPaths()
        {
            foreach (NetworkDeviceViewModel device in _vm.NetworkDiscoveryContext.NetworkDevices)
            {
                int deviceIndex = device.ExpanderNumber.Value - 1;

                byte[] secondaryPath = _vm.Paths[deviceIndex].Secondary;
                if (secondaryPath == null) continue; // path not set, skip node

                for (int i = 0; i < secondaryPath.Length - 1; i++)
                {
                    // For example, [0, 3, 4] checks 0–3 and 3–4; a match in either direction also
                    // blocks duplicates from other devices' secondary paths.
                    IEnumerable<ConnectorViewModel> existingConnector = _connectors.Where(c => ((int)c.SourceNodeID == secondaryPath[i] && (int)c.TargetNodeID == secondaryPath[i + 1])
                                                                                            || ((int)c.SourceNodeID == secondaryPath[i + 1] && (int)c.TargetNodeID == secondaryPath[i]));
                    if (existingConnector.Count() == 0)
                    {
                        SelectableConnectorViewModel connectorToParent = _CreateConnector(secondaryPath[i], secondaryPath[i + 1]);

                        _connectors.Add(connectorToParent);
                    }
                }
            }
        }

        /// <summary>
        /// Starts from every device's zero-based index and removes each index found in the tree,
        /// leaving the devices that had no primary path.
        /// </summary>
        private List<int> _GetRemainingDeviceIndexes(LogicalDiagramLayoutTree layoutTree)
        {
            List<int> devices = _vm.NetworkDiscoveryContext.NetworkDevices.Select(d => d.Address.ExpanderNumber - 1).ToList();

            // List.Remove drops one occurrence per call, so a device appearing twice in the tree
            // is still removed after its first visit.
            layoutTree.ExecuteActionBreadthFirst(n => devices.Remove(n.Value.DeviceIndex));

            return devices;
        }

        /// <summary>
        /// Places devices in a single row at y = 32, spaced 64 apart: i = 0, 1, 2 give x = 32, 96,
        /// 160.
        /// </summary>
        private void _DrawRemainingNodes(List<int> deviceIndexes)
        {
            for (int i = 0; i < deviceIndexes.Count; i++)
            {
                NodeViewModel node = _CreateNode(deviceIndexes[i]);

                node.OffsetX = 32 + 2 * i * 32;
                node.OffsetY = 32;

                _nodes.Add(node);
            }
        }

        /// <summary>
        /// Device index 0 is the root and is always shown as reachable; for other devices,
        /// reachability comes from the lengths of their paths.
        /// </summary>
        private void _ApplyNodeColors()
        {
            foreach (NodeViewModel node in _nodes)
            {
                SelectableNodeData data = (SelectableNodeData)node.Content;

                int deviceIndex = data.Number - 1;
                if (deviceIndex == 0)
                {
                    data.Reachability = ReachabilityState.Reachable;
                }
                else
                {
                    byte[] primaryPath = _vm.Paths[deviceIndex].Primary;
                    byte[] secondaryPath = _vm.Paths[deviceIndex].Secondary;

                    // A path needs at least two hops to link two devices: primary [0, 4] with no
                    // secondary gives PartiallyReachable, and a primary of length 1 gives
                    // NotReachable.
                    if (primaryPath == null || primaryPath.Length < 2)
                        data.Reachability = ReachabilityState.NotReachable;
                    else if (secondaryPath == null || secondaryPath.Length < 2)
                        data.Reachability = ReachabilityState.PartiallyReachable;
                    else
                        data.Reachability = ReachabilityState.Reachable;
                }
            }
        }

        /// <summary>
        /// The root has no route of its own, so only its own node is highlighted.
        /// </summary>
        private void _SetPathsHighlight(NodeViewModel selectedNode)
        {
            SelectableNodeData data = (SelectableNodeData)selectedNode.Content;

            int deviceIndex = data.Number - 1;
            if (deviceIndex == 0)
            {
                data.IsHighlighted = true;
            }
            else
            {
                // Primary is marked before secondary; a hop shared by both routes keeps both flags.
                Mark(_vm.Paths[deviceIndex].Primary, true);
                Mark(_vm.Paths[deviceIndex].Secondary, false);
            }
        }

        /// <summary>
        /// Resets every highlight flag and restores the default ZIndex values of 2 for nodes and 1
        /// for connectors.
        /// </summary>
        private void _ClearPathsHighlight()
        {
            foreach (NodeViewModel node in _nodes)
            {
                SelectableNodeData data = (SelectableNodeData)node.Content;
                data.IsHighlighted = false;

                node.ZIndex = 2;
            }

            foreach (SelectableConnectorViewModel connector in _connectors)
            {
                connector.IsOnPrimaryPath = false;
                connector.IsOnSecondaryPath = false;

                connector.ZIndex = 1;
            }
        }

        /// <summary>
        /// Null and empty paths are ignored; a single-entry path skips the loop and highlights only
        /// its one node.
        /// </summary>
        private void Mark(byte[] path, bool isPrimary)
        {
            if (path == null || path.Length == 0) return;

            // set path and highlight nodes
            for (int i = 0; i < path.Length - 1; i++)
            {
                // Each hop raises its source node to ZIndex 4 and its connector to 3, so the
                // highlighted route draws above the rest.
                byte sourceNodeIndex = path[i];
                byte targetNodeIndex = path[i + 1];

                // set node
                IEnumerable<NodeViewModel> nodeToSelect = _nodes.Where(n => (int)n.ID == sourceNodeIndex);
                if (nodeToSelect.Count() > 0)
                {
                    NodeViewModel node = nodeToSelect.First();

                    SelectableNodeData data = (SelectableNodeData)node.Content;
                    data.IsHighlighted = true;

                    node.ZIndex = 4;
                }

                // set connector
                IEnumerable<SelectableConnectorViewModel> connectorToSelect = _connectors.Where(c => ((int)c.SourceNodeID == sourceNodeIndex && (int)c.TargetNodeID == targetNodeIndex)
                                                                                                    || ((int)c.SourceNodeID == targetNodeIndex && (int)c.TargetNodeID == sourceNodeIndex));
                if (connectorToSelect.Count() > 0)
                {
                    SelectableConnectorViewModel connector = connectorToSelect.First();

                    // The flags are OR-ed, so a connector shared by both routes keeps both marks
                    // no matter which route is marked second.
                    connector.IsOnPrimaryPath |= isPrimary;
                    connector.IsOnSecondaryPath |= !isPrimary;

                    connector.ZIndex = 3;
                }
            }

            // set last node
            byte lastTargetNodeIndex = path[path.Length - 1];
            IEnumerable<NodeViewModel> lastNodeToSelect = _nodes.Where(n => (int)n.ID == lastTargetNodeIndex);

            if (lastNodeToSelect.Count() > 0)
            {
                NodeViewModel lastNode = lastNodeToSelect.First();

                SelectableNodeData data = (SelectableNodeData)lastNode.Content;
                data.IsHighlighted = true;

                lastNode.ZIndex = 4;
            }
        }

        #endregion Private Methods
    }
}
