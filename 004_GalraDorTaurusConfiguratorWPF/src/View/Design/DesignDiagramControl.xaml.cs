/*
 * Hosts a diagram that shows the devices placed on one floor and lets the user drop, move, select
 * and act on them. The DataContext is expected to be a FloorViewModel. When it changes, the floor
 * goes to the DesignDiagramViewModel taken from the Locator resource, and the page background is
 * redrawn from the floor's image bytes and scale factor. Diagram events flow into that view model:
 * selection sets CurrentNode and rebuilds the row of quick commands on the selector, moves are
 * reported through UpdateDevices, and mouse-up toggles the device in the multiple selection. Drops
 * add a device at the cursor, and in hierarchy drag mode also its child devices. Two sliders drive
 * zoom and icon size, and viewport changes feed the current zoom back into the zoom slider.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Data.ViewModels;
using GalraDor.TaurusConfigurator.Data.ViewModels.NetworkDevices;
using GalraDor.TaurusConfigurator.Shared.View;
using GalraDor.TaurusConfigurator.WPF.Resources;
using GalraDor.TaurusConfigurator.WPF.ViewModel;
using GalraDor.TaurusConfigurator.WPF.View.Design.Controls;
using CommunityToolkit.Mvvm.ComponentModel;
using Syncfusion.UI.Xaml.Diagram;
using GetText;
using GalraDor.TaurusConfigurator.WPF.View.Controls;

namespace GalraDor.TaurusConfigurator.WPF.View.Design
{
    public partial class DesignDiagramControl : AdaptableUserControl
    {
        #region fields

        /// <summary>
        /// Applied to the diagram's selector in the constructor, replacing whatever constraints the
        /// selector starts with.
        /// </summary>
        private const SelectorConstraints DEFAULT_SELECTOR_CONSTRAINTS = (SelectorConstraints)136;

        /// <summary>
        /// Grid size for placing child devices dropped together with a network device: 8 columns by
        /// 4 rows, 32 cells in all.
        /// </summary>
        private const int DRAG_TABLE_COLUMNS = 8;
        private const int DRAG_TABLE_ROWS = 4;

        /// <summary>
        /// Taken once from the Locator resource in the constructor; every handler reads and drives
        /// the diagram state through it.
        /// </summary>
        private readonly DesignDiagramViewModel _diagramVM;
        /// <summary>
        /// Floor whose background image is shown; kept so _RefreshBackgroundImage can re-read the
        /// image and scale factor when this floor reports a change.
        /// </summary>
        private FloorViewModel _currentFloor = null;

        /// <summary>
        /// Border brushes of the diagram: the highlight shows while a drag is over it, and the
        /// default brush restores the border on leave and on drop.
        /// </summary>
        private readonly System.Windows.Media.Brush _defaultBrush;
        private readonly System.Windows.Media.Brush _highlightBrush;

        #endregion

        #region Constructor

        public DesignDiagramControl()
            : base(false)
        {
            // Must run first, because the diagram, sliders and buttons used below are created
            // here.
            InitializeComponent();

            // The tooltips are set on buttons created by InitializeComponent, so localization has
            // to follow it.
            ApplyLocalization();

            _defaultBrush = new SolidColorBrush(System.Windows.Media.Colors.White);
            _highlightBrush = new SolidColorBrush(System.Windows.Media.Colors.LimeGreen);

            // The locator is looked up as a resource, so it must be reachable from this control's
            // resource scope; the explicit cast throws if the resource has another type.
            ViewModelLocator viewModelLocator = (ViewModelLocator)this.FindResource("Locator");
            _diagramVM = viewModelLocator.DesignDiagram;

            // The selected-items object is used as a SelectorViewModel throughout this control,
            // and its constraints and quick commands are always set on this same instance.
            SelectorViewModel selector = this.diagram.SelectedItems as SelectorViewModel;
            selector.SelectorConstraints = DEFAULT_SELECTOR_CONSTRAINTS;

            FloorDiagramControlHelper.DisableDefaultInteractionCommands(this.diagram);
            FloorDiagramControlHelper.DisableDragOnModifierKeysPressed(this.diagram);

            // The DataContext carries the floor, so its changes rewire floor notifications and the
            // background.
            this.DataContextChanged += DesignDiagramControl_DataContextChanged;

            // The graph raises the selector, item selection, viewport and mouse-up notifications
            // that the handlers below turn into view model calls.
            IGraphInfo graph = this.diagram.Info as IGraphInfo;
            graph.SelectorChangedEvent += GraphInfo_SelectorChangedEvent;
            graph.ItemSelectedEvent += GraphInfo_ItemSelectedEvent;
            graph.ViewPortChangedEvent += GraphInfo_ViewPortChangedEvent;
            graph.MouseUp += GraphInfo_MouseUp;
        }

        #endregion

        #region Event handlers

        /// <summary>
        /// Moves the PropertyChanged subscription from the old floor to the new one, so only the
        /// floor on display can trigger a background refresh; without the unsubscribe an earlier
        /// floor would keep redrawing this control's page.
        /// </summary>
        private void DesignDiagramControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            FloorViewModel oldFloor = e.OldValue as FloorViewModel;
            if (oldFloor != null)
            {
                oldFloor.PropertyChanged -= Floor_PropertyChanged;
            }

            FloorViewModel newFloor = e.NewValue as FloorViewModel;
            // _currentFloor is null unless the new DataContext is a FloorViewModel.
            _currentFloor = newFloor;
            if (newFloor != null)
            {
                newFloor.PropertyChanged += Floor_PropertyChanged;
                // The view model is told only about real floors; a DataContext that is not a floor
                // leaves it on the floor it had.
                _diagramVM.SetFloor(newFloor);
            }

            // Called in every case, so a null or non-floor DataContext clears the page to a
            // transparent, zero-size background.
            _RefreshBackgroundImage();
        }

        private void Floor_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only the two properties that shape the page image trigger a redraw; other floor
            // changes are ignored here.
            if (e.PropertyName == nameof(FloorViewModel.BackgroundImage) ||
                e.PropertyName == nameof(FloorViewModel.BackgroundImageScaleFactor))
            {
                _RefreshBackgroundImage();
            }
        }

        /// <summary>
        /// Reacts to selector interaction states. In state 5 each selected node is tested for
        /// overlap with other objects, and the change is cancelled if any overlapping object is a
        /// NodeViewModel; the selected devices are then passed to UpdateDevices. In state 0 the
        /// quick commands for the current node are rebuilt.
        /// </summary>
        private void GraphInfo_SelectorChangedEvent(object sender, SelectorChangedEventArgs args)
        {
            SelectorViewModel selector = args.Item as SelectorViewModel;
            if (selector != null)
            {
                if (args.NewValue.InteractionState == (NodeChangedInteractionState)5)
                {
                    IGraphInfo graph = this.diagram.Info as IGraphInfo;

                    // The selector is also a GroupViewModel, whose Nodes are the nodes currently
                    // selected.
                    IEnumerable<object> nodes = (selector as GroupViewModel).Nodes as IEnumerable<object>;
                    List<DeviceViewModel> dragedDevices = new List<DeviceViewModel>();
                    foreach (var node in nodes)
                    {
                        NodeViewModel nodeVM = node as NodeViewModel;
                        DeviceViewModel device = nodeVM.Content as DeviceViewModel;
                        dragedDevices.Add(device);
                        CollisionState state = new CollisionState { Item = nodeVM };
                        // Collision test for this one node; the result is cast to List<object>, so
                        // the graph has to return that type.
                        IEnumerable<object> objects = (List<object>)graph.GetOverlappingObjects(state);
                        foreach (var item in objects)
                        {
                            // Only nodes count as collisions, so overlapping objects of any other
                            // kind do not cancel. Once set, Cancel stays true for the rest of both
                            // loops.
                            if (item is NodeViewModel)
                            {
                                args.Cancel = true;
                            }
                        }
                    }
                    // UpdateDevices receives the list whether or not Cancel was set above; an
                    // empty selection skips the call.
                    if (dragedDevices.Count > 0)
                    {
                        _diagramVM.UpdateDevices(dragedDevices);
                    }

                }
                else if (args.NewValue.InteractionState == (NodeChangedInteractionState)0)
                {
                    // Without a current node there is nothing to build commands for, and the
                    // selector keeps the commands it had.
                    if (_diagramVM.CurrentNode != null)
                    {
                        QuickCommandCollection quickCommands = this._GetQuickCommands(_diagramVM.CurrentNode);
                        selector.Commands = quickCommands;
                    }
                }
            }
        }

        /// <summary>
        /// Only device nodes become the current node; selecting anything else returns early and
        /// leaves CurrentNode and the quick commands unchanged.
        /// </summary>
        private void GraphInfo_ItemSelectedEvent(object sender, DiagramEventArgs args)
        {
            var selectedModelView = args.Item as DeviceNodeViewModel;
            if (selectedModelView is null) return;
            _diagramVM.CurrentNode = selectedModelView;
            SelectorViewModel selector = this.diagram.SelectedItems as SelectorViewModel;
            // Rebuilt on every selection, because which commands appear depends on each command's
            // CanExecute for this device at this moment.
            QuickCommandCollection quickCommands = this._GetQuickCommands(selectedModelView);
            selector.Commands = quickCommands;
        }

        /// <summary>
        /// Toggles the current device in the multiple selection after a mouse-up. This happens only
        /// when the selector holds nodes, the current node is a device node, and that device's
        /// System equals the view model's CurrentSystem. With multiple selection mode active and
        /// the device already in the selection, the device is removed; in every other case,
        /// including when the mode is off, it is added.
        /// </summary>
        private void GraphInfo_MouseUp(object sender, MouseUpEventArgs args)
        {
            SelectorViewModel selector = this.diagram.SelectedItems as SelectorViewModel;
            IEnumerable<object> nodes = (selector as GroupViewModel).Nodes as IEnumerable<object>;
            DeviceNodeViewModel selectedDevice = this._diagramVM.CurrentNode as DeviceNodeViewModel;
            if (nodes.Any() && selectedDevice != null && selectedDevice.Device.System.Equals(_diagramVM.CurrentSystem))
            {
                if (_diagramVM.IsMultipleSelectionModeActive && selectedDevice.Device.IsInMultipleSelection)
                {
                    _diagramVM.RemoveDeviceFromMultipleSelection(selectedDevice.Device);
                    Debug.WriteLine("GraphInfo_MouseUp(): removed from multiple selection");
                }
                else
                {
                    _diagramVM.AddDeviceToMultipleSelection(selectedDevice.Device);
                    Debug.WriteLine("GraphInfo_MouseUp(): added to multiple selection");
                }

            }
        }

        /// <summary>
        /// Runs a quick command from a touch on its image by walking from the Image to its
        /// templated ContentPresenter, then to its templated QuickCommand, whose DataContext is the
        /// QuickCommandViewModel. The touch source must sit in exactly that template chain, since
        /// each step dereferences the result of the previous cast.
        /// </summary>
        private void QuickCommand_TouchDown(object sender, TouchEventArgs e)
        {
            Image touchSource = e.Source as Image;
            ContentPresenter quickCommandContentPresenter = touchSource.TemplatedParent as ContentPresenter;
            QuickCommand quickCommandControl = quickCommandContentPresenter.TemplatedParent as QuickCommand;
            QuickCommandViewModel quickCommandViewModel = quickCommandControl.DataContext as QuickCommandViewModel;
            Object commandParameter = quickCommandViewModel.CommandParameter;
            // For commands built by _GetQuickCommands, Command is the QuickCommandProxy and the
            // parameter is the device or coordinator set there.
            quickCommandViewModel.Command.Execute(commandParameter);
        }

        /// <summary>
        /// Highlights the border while any drag is over the diagram, whatever data the drag
        /// carries; marking the event handled stops it from routing further.
        /// </summary>
        private void Diagram_DragEnter(object sender, DragEventArgs e)
        {
            this.diagram.BorderBrush = this._highlightBrush;
            e.Handled = true;
        }

        private void Diagram_DragLeave(object sender, DragEventArgs e)
        {
            this.diagram.BorderBrush = this._defaultBrush;
            e.Handled = true;
        }

        /// <summary>
        /// Places a dropped DeviceViewModel at the drop point, sized to the icon size slider, and
        /// adds it through AddDeviceToDiagram. Drops of any other data only get the cleanup at the
        /// end.
        /// </summary>
        private void Diagram_Drop(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(typeof(DeviceViewModel)))
            {
                IGraphInfo graph = this.diagram.Info as IGraphInfo;
                // The drop point comes from the graph rather than from the event arguments, and
                // becomes the device's offset.
                Point cursorPosition = graph.GetCurrentPosition(e);
                DeviceViewModel dragedDevice = (DeviceViewModel)e.Data.GetData(typeof(DeviceViewModel));

                dragedDevice.Properties.OffsetX = cursorPosition.X;
                dragedDevice.Properties.OffsetY = cursorPosition.Y;

                // Icons are square: both width and height take the slider value.
                dragedDevice.IconWidth = this.iconSizeSlider.Value;
                dragedDevice.IconHeight = this.iconSizeSlider.Value;

                this._diagramVM.AddDeviceToDiagram.Execute(dragedDevice);

                // In hierarchy drag mode a dropped network device brings its associated child
                // devices along; only children whose FloorID has no value are added.
                if (_diagramVM.IsHierarchyDragModeActive && dragedDevice is NetworkDeviceViewModel dragedNetworkDevice)
                {
                    IEnumerable<ChildDeviceViewModel> associatedDevices = 
                        _diagramVM.GetAssociatedChildDevices(dragedNetworkDevice)
                        .Where(d => !d.FloorID.HasValue);

                    // Grid cell of the next child, with spacing of twice the icon size in both
                    // directions. Example with icon size 30 and a drop at (100, 100): the first
                    // child lands at (100, 160), the second at (160, 160), and the ninth starts
                    // the second row at (100, 220).
                    int columnIndex = 0;
                    int rowIndex = 0; // child devices under the network device in the tree hierarchy -> "1 +"

                    foreach (ChildDeviceViewModel device in associatedDevices)
                    {
                        device.Properties.OffsetX = cursorPosition.X + 2.0 * columnIndex * iconSizeSlider.Value;
                        device.Properties.OffsetY = cursorPosition.Y + 2.0 * (1 + rowIndex) * iconSizeSlider.Value;
                        
                        device.IconWidth = this.iconSizeSlider.Value;
                        device.IconHeight = this.iconSizeSlider.Value;
                        
                        _diagramVM.AddDeviceToDiagram.Execute(device);

                        columnIndex++;
                        // After 8 columns the row advances. After 4 rows the grid restarts at its
                        // first cell, so the 33rd child lands on the same spot as the first.
                        if (columnIndex >= DRAG_TABLE_COLUMNS)
                        {
                            columnIndex = 0;
                            rowIndex++;
                            if (rowIndex >= DRAG_TABLE_ROWS)
                            {
                                columnIndex = 0;
                                rowIndex = 0;
                            }
                        }
                    }
                }

                // Marked handled only when a device was actually dropped.
                e.Handled = true;
            }

            // A drop clears the highlight itself, whatever data it carries.
            this.diagram.BorderBrush = this._defaultBrush;
            App app = Application.Current as App;
            // The touch drag source is cleared after any drop.
            app.TouchDragDropSource = null;
        }

        /// <summary>
        /// Restores a slider to its default value from resources. Setting Value raises
        /// Slider_ValueChanged, which applies the new zoom or icon size. The sender is compared by
        /// reference to tell the two buttons apart.
        /// </summary>
        private void SliderButton_Click(object sender, RoutedEventArgs e)
        {
            // _diagramVM is assigned only after InitializeComponent returns, so any click raised
            // before that point ends here.
            if (this._diagramVM is null)
            {
                return;
            }

            if (ReferenceEquals(sender, this.diagramZoomButton))
            {
                double defaultValue = (double)this.FindResource("DefaultZoom_Diagram");
                this.diagramZoomSlider.Value = defaultValue;
            }

            if (ReferenceEquals(sender, this.iconSizeButton))
            {
                double defaultValue = (double)this.FindResource("DefaultSize_Icon");
                this.iconSizeSlider.Value = defaultValue;
            }
        }

        /// <summary>
        /// Applies a slider change. The zoom slider zooms the diagram to the new value, and the
        /// icon size slider resizes every device node held by the diagram view model.
        /// </summary>
        private void Slider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Same guard as in SliderButton_Click: events raised during InitializeComponent arrive
            // before _diagramVM is set.
            if (this._diagramVM is null)
            {
                return;
            }

            if (ReferenceEquals(sender, this.diagramZoomSlider))
            {
                IGraphInfo graph = this.diagram.Info as IGraphInfo;
                // The zoom target is the slider value itself, and the command runs only if the
                // graph reports it can execute.
                ZoomPositionParameter p = new ZoomPositionParameter { ZoomCommand = (ZoomCommand)3, ZoomTo = e.NewValue };
                if (graph.Commands.Zoom.CanExecute(p))
                {
                    graph.Commands.Zoom.Execute(p);
                }
            }

            if (ReferenceEquals(sender, this.iconSizeSlider))
            {
                // Every BaseDeviceNodeViewModel gets RefreshSize, even when its Content is not a
                // DeviceViewModel and no icon size was set on it.
                foreach (var node in _diagramVM.DeviceNodes)
                {
                    if (node is BaseDeviceNodeViewModel deviceNode)
                    {
                        DeviceViewModel device = deviceNode.Content as DeviceViewModel;
                        if (device != null)
                        {
                            device.IconWidth = e.NewValue;
                            device.IconHeight = e.NewValue;
                        }
                        deviceNode.RefreshSize();
                    }
                }
            }
        }
        /// <summary>
        /// Keeps the zoom slider in step with zoom changes made on the diagram itself. Writing the
        /// slider raises Slider_ValueChanged, which zooms again, so the comparison skips the write
        /// when the slider already shows this zoom.
        /// </summary>
        private void GraphInfo_ViewPortChangedEvent(object sender, ChangeEventArgs<object, ScrollChanged> args)
        {
            if (this.diagramZoomSlider.Value != args.NewValue.CurrentZoom)
            {
                this.diagramZoomSlider.Value = args.NewValue.CurrentZoom;
            }
        }
        #endregion

        #region Helper Methods

        /// <summary>
        /// Draws the current floor's image as the page background and sizes the page to the image's
        /// pixel size times the floor's scale factor. For example, a 2000 by 1000 pixel image at
        /// factor 0.5 gives a 1000 by 500 page. Without a floor or an image, the page becomes
        /// transparent with zero size. Both branches set the same scroll limit.
        /// </summary>
        private void _RefreshBackgroundImage()
        {
            if (this._currentFloor?.BackgroundImage != null)
            {
                // The bitmap is rebuilt from the floor's raw bytes on every call, including when
                // only the scale factor changed.
                BitmapImage backgroundImage = BitmapImageHelper.CreateFromRawBytes(this._currentFloor.BackgroundImage);
                ImageBrush backgroundBrush = new ImageBrush(backgroundImage);
                this.diagram.PageSettings.PageBackground = backgroundBrush;
                this.diagram.PageSettings.PageWidth = backgroundImage.PixelWidth * this._currentFloor.BackgroundImageScaleFactor;
                this.diagram.PageSettings.PageHeight = backgroundImage.PixelHeight * this._currentFloor.BackgroundImageScaleFactor;
                this.diagram.ScrollSettings.ScrollLimit = (ScrollLimit)0;
            }
            else
            {
                this.diagram.PageSettings.PageBackground = new SolidColorBrush(Colors.Transparent);
                this.diagram.PageSettings.PageWidth = 0;
                this.diagram.PageSettings.PageHeight = 0;
                this.diagram.ScrollSettings.ScrollLimit = (ScrollLimit)0;
            }

        }

        /// <summary>
        /// Builds the quick commands shown around the selected node. In single selection mode, the
        /// device's type (network or child) decides which commands are candidates, and each
        /// candidate is offered only if its CanExecute accepts the device. In multiple selection
        /// mode only EndSelectedChildDevicesAssignment for a network device can appear. The order
        /// of the Add calls is the left-to-right order on screen. Each command is wrapped in a
        /// QuickCommandProxy together with the node.
        /// </summary>
        private QuickCommandCollection _GetQuickCommands(BaseDeviceNodeViewModel node)
        {
            // Callers pass a non-null node; Debug.Assert is compiled out of release builds, where
            // a null node throws on the next line instead.
            Debug.Assert(node != null);
            DeviceViewModel device = node.Device;

            // Either cast may yield null, and each section below tests its variable before use.
            NetworkDeviceViewModel networkDevice = device as NetworkDeviceViewModel;
            ChildDeviceViewModel childDevice = device as ChildDeviceViewModel;

            QuickCommandCollection quickCommands = new QuickCommandCollection();

            if (this._diagramVM.IsSingleSelectionModeActive)
            {

                if (this._diagramVM.EditDeviceProperties.CanExecute(device))
                {
                    QuickCommandViewModel quickCommand = FloorDiagramControlHelper.CreateQuickCommand(this.diagram, false, false);
                    quickCommand.Content = new ImageDescriptionTuple
                    {
                        Image = (BitmapImage)this.FindResource("Image_UI_QuickCommands_Design_Properties"),
                        Description = UIStrings.QuickCommands.Design.Properties,
                    };
                    quickCommand.Command = new QuickCommandProxy(this._diagramVM.EditDeviceProperties, node);
                    quickCommand.CommandParameter = device;
                    quickCommands.Add(quickCommand);
                }

                if (networkDevice != null)
                {
                    // Null unless the network device is a coordinator; it gates the Wizard and
                    // address reassignment commands below.
                    CoordinatorViewModel coordinator = networkDevice as CoordinatorViewModel;

                    // Lock and unlock are candidates only when IsCoordinator_BridgeMCU accepts the
                    // identifier, and each still needs its own CanExecute.
                    if (DeviceIdentifierHelper.IsCoordinator_BridgeMCU(networkDevice.Identifier))
                    {
                        if (_diagramVM.EnterMaintenanceMode.CanExecute(networkDevice))
                        {
                            QuickCommandViewModel quickCommand = FloorDiagramControlHelper.CreateQuickCommand(this.diagram, false, false);
                            quickCommand.Content = new ImageDescriptionTuple
                            {
                                Image = (BitmapImage)this.FindResource("Image_UI_QuickCommands_Design_Lock"),
                                Description = UIStrings.QuickCommands.Design.Lock,
                            };
                            quickCommand.Command = new QuickCommandProxy(this._diagramVM.EnterMaintenanceMode, node);
                            quickCommand.CommandParameter = networkDevice;
                            quickCommands.Add(quickCommand);
                        }

                        if (_diagramVM.LeaveMaintenanceMode.CanExecute(networkDevice))
                        {
                            QuickCommandViewModel quickCommand = FloorDiagramControlHelper.CreateQuickCommand(this.diagram, false, false);
                            quickCommand.Content = new ImageDescriptionTuple
                            {
                                Image = (BitmapImage)this.FindResource("Image_UI_QuickCommands_Design_Unlock"),
                                Description = UIStrings.QuickCommands.Design.Unlock,
                            };
                            quickCommand.Command = new QuickCommandProxy(this._diagramVM.LeaveMaintenanceMode, node);
                            quickCommand.CommandParameter = networkDevice;
                            quickCommands.Add(quickCommand);
                        }
                    }

                    if (coordinator != null)
                    {
                        if (_diagramVM.BuildSystem.CanExecute(coordinator))
                        {
                            QuickCommandViewModel quickCommand = FloorDiagramControlHelper.CreateQuickCommand(diagram, false, false);
                            quickCommand.Content = new ImageDescriptionTuple
                            {
                                Image = (BitmapImage)FindResource("Image_UI_QuickCommands_Design_Wizard"),
                                Description = UIStrings.QuickCommands.Design.Wizard,
                            };
                            quickCommand.Command = new QuickCommandProxy(_diagramVM.BuildSystem, node);
                            quickCommand.CommandParameter = coordinator;
                            quickCommands.Add(quickCommand);
                        }
                    }
                    
                    if (_diagramVM.ShowNetworkMap.CanExecute(networkDevice))
                    {
                        QuickCommandViewModel quickCommand = FloorDiagramControlHelper.CreateQuickCommand(this.diagram, false, false);
                        quickCommand.Content = new ImageDescriptionTuple
                        {
                            Image = (BitmapImage)this.FindResource("Image_UI_QuickCommands_Common_NetworkMap"),
                            Description = UIStrings.QuickCommands.Common.NetworkMap,
                        };
                        quickCommand.Command = new QuickCommandProxy(this._diagramVM.ShowNetworkMap, node);
                        quickCommand.CommandParameter = networkDevice;
                        quickCommands.Add(quickCommand);
                    }

                    // Needs a coordinator whose Properties are a
                    // VegaCoordinatorPropertiesViewModel, as well as the command's consent.
                    if (coordinator != null && networkDevice.Properties is VegaCoordinatorPropertiesViewModel && _diagramVM.ReassignVirtualAddresses.CanExecute(coordinator))
                    {
                        QuickCommandViewModel quickCommand = FloorDiagramControlHelper.CreateQuickCommand(this.diagram, false, false);
                        quickCommand.Content = new ImageDescriptionTuple
                        {
                            Image = (BitmapImage)this.FindResource("Image_UI_QuickCommands_Design_ReassignLoopAddresses"),
                            Description = UIStrings.QuickCommands.Design.ReassignLoopAddresses,
                        };
                        quickCommand.Command = new QuickCommandProxy(this._diagramVM.ReassignVirtualAddresses, node);
                        quickCommand.CommandParameter = coordinator;
                        quickCommands.Add(quickCommand);
                    }

                    if (_diagramVM.ProgramNetworkDevice_Local.CanExecute(networkDevice))
                    {
                        // The second CreateQuickCommand flag is true here only for network devices
                        // whose identifier IsCoordinator rejects.
                        bool hasBreakoutCable = !DeviceIdentifierHelper.IsCoordinator(networkDevice.Identifier);
                        QuickCommandViewModel quickCommand = FloorDiagramControlHelper.CreateQuickCommand(this.diagram, hasBreakoutCable, false);
                        quickCommand.Content = new ImageDescriptionTuple
                        {
                            Image = (BitmapImage)this.FindResource("Image_UI_QuickCommands_Design_Program"),
                            Description = UIStrings.QuickCommands.Design.Program_Local,
                        };
                        quickCommand.Command = new QuickCommandProxy(this._diagramVM.ProgramNetworkDevice_Local, node);
                        quickCommand.CommandParameter = networkDevice;
                        quickCommands.Add(quickCommand);
                    }

                    if (this._diagramVM.ProgramNetworkDevice_Remote.CanExecute(networkDevice))
                    {
                        QuickCommandViewModel quickCommand = FloorDiagramControlHelper.CreateQuickCommand(this.diagram, false, false);
                        quickCommand.Content = new ImageDescriptionTuple
                        {
                            Image = (BitmapImage)this.FindResource("Image_UI_QuickCommands_Design_Program"),
                            Description = UIStrings.QuickCommands.Design.Program_Remote,
                        };
                        quickCommand.Command = new QuickCommandProxy(this._diagramVM.ProgramNetworkDevice_Remote, node);
                        quickCommand.CommandParameter = networkDevice;
                        quickCommands.Add(quickCommand);
                    }

                    if (this._diagramVM.SynchronizeReduntantSlave.CanExecute(networkDevice))
                    {
                        QuickCommandViewModel quickCommand = FloorDiagramControlHelper.CreateQuickCommand(this.diagram, false, false);
                        quickCommand.Content = new ImageDescriptionTuple
                        {
                            Image = (BitmapImage)this.FindResource("Image_UI_QuickCommands_Design_SynchronizeRedundantSlave"),
                            Description = UIStrings.QuickCommands.Design.SynchronizeRedundantSlave,
                        };
                        quickCommand.Command = new QuickCommandProxy(this._diagramVM.SynchronizeReduntantSlave, node);
                        quickCommand.CommandParameter = networkDevice;
                        quickCommands.Add(quickCommand);
                    }
                }

                if (childDevice != null)
                {
                    // Shares the Program image and the remote-program description with
                    // ProgramNetworkDevice_Remote.
                    if (_diagramVM.ProgramChildDevice.CanExecute(childDevice))
                    {
                        QuickCommandViewModel quickCommand = FloorDiagramControlHelper.CreateQuickCommand(this.diagram, false, false);
                        quickCommand.Content = new ImageDescriptionTuple
                        {
                            Image = (BitmapImage)this.FindResource("Image_UI_QuickCommands_Design_Program"),
                            Description = UIStrings.QuickCommands.Design.Program_Remote,
                        };
                        quickCommand.Command = new QuickCommandProxy(this._diagramVM.ProgramChildDevice, node);
                        quickCommand.CommandParameter = childDevice;
                        quickCommands.Add(quickCommand);
                    }
                }

                // Offered for any device type, and placed between the program commands and the
                // assignment commands.
                if (this._diagramVM.ReplaceDevice.CanExecute(device))
                {
                    QuickCommandViewModel quickCommand = FloorDiagramControlHelper.CreateQuickCommand(this.diagram, false, false);
                    quickCommand.Content = new ImageDescriptionTuple
                    {
                        Image = (BitmapImage)this.FindResource("Image_UI_QuickCommands_Design_Replace"),
                        Description = UIStrings.QuickCommands.Design.Replace,
                    };
                    quickCommand.Command = new QuickCommandProxy(this._diagramVM.ReplaceDevice, node);
                    quickCommand.CommandParameter = device;
                    quickCommands.Add(quickCommand);
                }

                if (childDevice != null)
                {
                    if (this._diagramVM.StartChildDeviceAssignment.CanExecute(childDevice))
                    {
                        QuickCommandViewModel quickCommand = FloorDiagramControlHelper.CreateQuickCommand(this.diagram, false, false);
                        quickCommand.Content = new ImageDescriptionTuple
                        {
                            Image = (BitmapImage)this.FindResource("Image_UI_QuickCommands_Design_Assign"),
                            Description = UIStrings.QuickCommands.Design.Assign,
                        };
                        quickCommand.Command = new QuickCommandProxy(this._diagramVM.StartChildDeviceAssignment, node);
                        quickCommand.CommandParameter = childDevice;
                        quickCommands.Add(quickCommand);
                    }

                    if (this._diagramVM.UnassignChildDevice.CanExecute(childDevice))
                    {
                        QuickCommandViewModel quickCommand = FloorDiagramControlHelper.CreateQuickCommand(this.diagram, false, false);
                        quickCommand.Content = new ImageDescriptionTuple
                        {
                            Image = (BitmapImage)this.FindResource("Image_UI_QuickCommands_Design_Unassign"),
                            Description = UIStrings.QuickCommands.Design.Unassign,
                        };
                        quickCommand.Command = new QuickCommandProxy(this._diagramVM.UnassignChildDevice, node);
                        quickCommand.CommandParameter = childDevice;
                        quickCommands.Add(quickCommand);
                    }

                    if (this._diagramVM.LinkChildDevice_Normal.CanExecute(childDevice))
                    {
                        // Both link commands pass true as CreateQuickCommand's second flag, as the
                        // local program command does for non-coordinators.
                        QuickCommandViewModel quickCommand = FloorDiagramControlHelper.CreateQuickCommand(this.diagram, true, false);
                        quickCommand.Content = new ImageDescriptionTuple
                        {
                            Image = (BitmapImage)this.FindResource("Image_UI_QuickCommands_Design_Link"),
                            Description = UIStrings.QuickCommands.Design.Link,
                        };
                        quickCommand.Command = new QuickCommandProxy(this._diagramVM.LinkChildDevice_Normal, node);
                        quickCommand.CommandParameter = childDevice;
                        quickCommands.Add(quickCommand);
                    }

                    if (this._diagramVM.LinkChildDevice_WakeUp.CanExecute(childDevice))
                    {
                        QuickCommandViewModel quickCommand = FloorDiagramControlHelper.CreateQuickCommand(this.diagram, true, false);
                        quickCommand.Content = new ImageDescriptionTuple
                        {
                            Image = (BitmapImage)this.FindResource("Image_UI_QuickCommands_Design_WakeUpLink"),
                            Description = UIStrings.QuickCommands.Design.WakeUpLink,
                        };
                        quickCommand.Command = new QuickCommandProxy(this._diagramVM.LinkChildDevice_WakeUp, node);
                        quickCommand.CommandParameter = childDevice;
                        quickCommands.Add(quickCommand);
                    }
                }

                if (networkDevice != null)
                {
                    // Uses the same Assign image and text as StartChildDeviceAssignment; which of
                    // the two appears depends on the selected device's type.
                    if (this._diagramVM.EndChildDeviceAssignment.CanExecute(networkDevice))
                    {
                        QuickCommandViewModel quickCommand = FloorDiagramControlHelper.CreateQuickCommand(this.diagram, false, false);
                        quickCommand.Content = new ImageDescriptionTuple
                        {
                            Image = (BitmapImage)this.FindResource("Image_UI_QuickCommands_Design_Assign"),
                            Description = UIStrings.QuickCommands.Design.Assign,
                        };
                        quickCommand.Command = new QuickCommandProxy(this._diagramVM.EndChildDeviceAssignment, node);
                        quickCommand.CommandParameter = networkDevice;
                        quickCommands.Add(quickCommand);
                    }

                    if (this._diagramVM.StartNetworkDeviceLinkDenial.CanExecute(networkDevice))
                    {
                        QuickCommandViewModel quickCommand = FloorDiagramControlHelper.CreateQuickCommand(this.diagram, false, false);
                        // Starting and ending a link denial use the same image and description.
                        quickCommand.Content = new ImageDescriptionTuple
                        {
                            Image = (BitmapImage)this.FindResource("Image_UI_QuickCommands_Design_Link"),
                            Description = UIStrings.QuickCommands.Design.Deny,
                        };
                        quickCommand.Command = new QuickCommandProxy(this._diagramVM.StartNetworkDeviceLinkDenial, node);
                        quickCommand.CommandParameter = networkDevice;
                        quickCommands.Add(quickCommand);
                    }

                    if (this._diagramVM.EndNetworkDeviceLinkDenial.CanExecute(networkDevice))
                    {
                        QuickCommandViewModel quickCommand = FloorDiagramControlHelper.CreateQuickCommand(this.diagram, false, false);
                        quickCommand.Content = new ImageDescriptionTuple
                        {
                            Image = (BitmapImage)this.FindResource("Image_UI_QuickCommands_Design_Link"),
                            Description = UIStrings.QuickCommands.Design.Deny,
                        };
                        quickCommand.Command = new QuickCommandProxy(this._diagramVM.EndNetworkDeviceLinkDenial, node);
                        quickCommand.CommandParameter = networkDevice;
                        quickCommands.Add(quickCommand);
                    }
                }

                if (this._diagramVM.RemoveDeviceFromDiagram.CanExecute(device))
                {
                    QuickCommandViewModel quickCommand = FloorDiagramControlHelper.CreateQuickCommand(this.diagram, false, false);
                    quickCommand.Content = new ImageDescriptionTuple
                    {
                        Image = (BitmapImage)this.FindResource("Image_UI_QuickCommands_Design_Remove"),
                        Description = UIStrings.QuickCommands.Design.Remove,
                    };
                    quickCommand.Command = new QuickCommandProxy(this._diagramVM.RemoveDeviceFromDiagram, node);
                    quickCommand.CommandParameter = device;
                    quickCommands.Add(quickCommand);
                }
            }
            else//is multiple selection
            {
                // In multiple selection mode only a network device can get a command; any other
                // device gets an empty collection.
                if (networkDevice != null)
                {
                    if (this._diagramVM.EndSelectedChildDevicesAssignment.CanExecute(networkDevice))
                    {
                        QuickCommandViewModel quickCommand = FloorDiagramControlHelper.CreateQuickCommand(this.diagram, false, false);
                        quickCommand.Content = new ImageDescriptionTuple
                        {
                            Image = (BitmapImage)this.FindResource("Image_UI_QuickCommands_Design_Assign"),
                            Description = UIStrings.QuickCommands.Design.Assign,
                        };
                        quickCommand.Command = new QuickCommandProxy(this._diagramVM.EndSelectedChildDevicesAssignment, node);
                        quickCommand.CommandParameter = networkDevice;
                        quickCommands.Add(quickCommand);
                    }
                }
            }

            // Centers the row on the node at 40 units per command, with the flag set for an even
            // count, which moves the start a further 20 to the left. Example: 3 commands give
            // middleIndex 1 and margins -40, 0, 40; 4 commands give middleIndex 1, a start of -60,
            // and margins -60, -20, 20, 60. With 0 commands the loop does nothing.
            bool isOdd = (quickCommands.Count % 2 == 0);
            int middleIndex = (quickCommands.Count - 1) / 2;
            int leftgPos = -40 * middleIndex;
            if (isOdd) leftgPos -= 20;

            for (int i = 0; i < quickCommands.Count; i++)
            {
                // The top margin of 32 is the same for every command, so all sit in one row.
                quickCommands[i].Margin = new Thickness(leftgPos, 32, 0, 0);
                leftgPos += 40;
            }

            return quickCommands;
        }

        #endregion

        #region middle layer utility infrastructure

        /// <summary>
        /// Sets the two reset buttons' tooltips through the gettext catalog; the constructor calls
        /// it after InitializeComponent.
        /// </summary>
        protected override void ApplyLocalization()
        {
            this.diagramZoomButton.ToolTip = GettextHelper.Catalog.GetString("Restore default zoom");
            this.iconSizeButton.ToolTip = GettextHelper.Catalog.GetString("Restore default icon size");
        }

        /// <summary>
        /// Left empty, so interaction mode changes do not alter this control.
        /// </summary>
        protected override void AdaptUIToInteractionMode(InteractionMode interactionMode)
        {

        }
        #endregion
    }
}
