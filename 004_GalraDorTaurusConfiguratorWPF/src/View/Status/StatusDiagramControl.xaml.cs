/*
 * Shows one floor, for status monitoring, as a Syncfusion diagram of device nodes over the floor's
 * picture. The bound FloorViewModel is handed to the shared StatusDiagramViewModel taken from the
 * Locator resource, and the floor's image and scale factor set the page background and size.
 * Selecting a device node builds a row of quick commands from those view model commands that can
 * run for that device. Two sliders drive zoom and icon size, and viewport changes write the zoom
 * back into the slider, so slider and diagram stay in step.
 */
using GalraDor.TaurusConfigurator.Data;
using GalraDor.TaurusConfigurator.Data.ViewModels;
using GalraDor.TaurusConfigurator.WPF.View.Controls;
using GalraDor.TaurusConfigurator.WPF.View.Status.Controls;
using GalraDor.TaurusConfigurator.WPF.ViewModel;
using GalraDor.TaurusConfigurator.WPF.ViewModel.Status;
using Syncfusion.UI.Xaml.Diagram;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace GalraDor.TaurusConfigurator.WPF.View.Status
{
    /// <summary>
    /// Interaction logic for StatusDiagramControl.xaml
    /// </summary>
    public partial class StatusDiagramControl
    {
        const SelectorConstraints DEFAULT_SELECTOR_CONSTRAINTS = (SelectorConstraints)136;

        /// <summary>
        /// Shared status diagram view model taken from the Locator resource. It receives the
        /// current floor and the selected node, and supplies the commands and device nodes.
        /// </summary>
        readonly StatusDiagramViewModel _diagramVM;

        /// <summary>
        /// The floor currently bound as DataContext, or null. _RefreshBackgroundImage reads it.
        /// </summary>
        FloorViewModel _currentFloor;
        Brush _defaultBrush;
        Brush _highlightBrush;

        #region Constructors
        public StatusDiagramControl() : base(false)
        {
            InitializeComponent();
            ApplyLocalization();

            _defaultBrush = new SolidColorBrush(Colors.White);
            _highlightBrush = new SolidColorBrush(Colors.LimeGreen);

            // FindResource throws if the Locator resource cannot be found, so the control depends
            // on that resource being in scope.
            ViewModelLocator locator = (ViewModelLocator)FindResource("Locator");
            _diagramVM = locator.StatusDiagram;

            // The cast assumes SelectedItems is a SelectorViewModel. The same cast is repeated
            // when quick commands are set.
            SelectorViewModel selector = this.diagram.SelectedItems as SelectorViewModel;
            selector.SelectorConstraints = DEFAULT_SELECTOR_CONSTRAINTS;

            FloorDiagramControlHelper.DisableDefaultInteractionCommands(this.diagram);
            FloorDiagramControlHelper.DisableDragOnModifierKeysPressed(this.diagram);

            this.DataContextChanged += this.DesignDiagramControl_DataContextChanged;

            // Selection and viewport events come from the diagram's graph info rather than from
            // WPF routed events.
            IGraphInfo info = this.diagram.Info as IGraphInfo;
            info.ItemSelectedEvent += this.GraphInfo_ItemSelectedEvent;
            info.ViewPortChangedEvent += this.GraphInfo_ViewPortChangedEvent;
        }
        #endregion Constructors

        #region Event Handlers
        void DesignDiagramControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Detach old event.
            if (e.OldValue is FloorViewModel oldFloor)
            {
                oldFloor.PropertyChanged -= this.Floor_PropertyChanged;
            }

            // Cleared before the new value is checked, so a context that is not a floor leaves no
            // stale floor behind, and the refresh below then removes the picture.
            this._currentFloor = null;

            // Attach new event.
            if (e.NewValue is FloorViewModel currentFloor)
            {
                currentFloor.PropertyChanged += this.Floor_PropertyChanged;
                this._currentFloor = currentFloor;

                // Set floor.
                _diagramVM.SetFloor(currentFloor);
            }

            // Load map.
            this._RefreshBackgroundImage();
        }

        /// <summary>
        /// Event on when <see cref="FloorViewModel"/> was changed.
        /// </summary>
        void Floor_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only these two properties change the page background or size, so other floor changes
            // are ignored here.
            if (e.PropertyName == nameof(FloorViewModel.BackgroundImage) || e.PropertyName == nameof(FloorViewModel.BackgroundImageScaleFactor))
            {
                this._RefreshBackgroundImage();
            }
        }

        /// <summary>
        /// Event on when item was selected on diagram.
        /// </summary>
        void GraphInfo_ItemSelectedEvent(object sender, DiagramEventArgs args)
        {
            // If selected item is node.
            if (!(args.Item is DeviceNodeViewModel node)) return;

            // Items that are not device nodes return early above, which leaves CurrentNode and the
            // current quick commands as they were.
            _diagramVM.CurrentNode = node;

            // Update quick commands.
            SelectorViewModel selector = this.diagram.SelectedItems as SelectorViewModel;
            // A new collection is built on each device-node selection, so the commands reflect
            // what can run for that device at that moment.
            QuickCommandCollection commands = this._GetQuickCommands(node);
            selector.Commands = commands;
        }

        void QuickCommand_TouchDown(object sender, TouchEventArgs e)
        {
            // Walks up from the touched Image through its templated parents to the QuickCommand
            // and its view model. This relies on the quick command template placing an Image
            // inside a ContentPresenter; any other shape makes one of the casts yield null.
            Image image = e.Source as Image;
            ContentPresenter templatedParent = image.TemplatedParent as ContentPresenter;
            QuickCommand baseQuickCommand = templatedParent.TemplatedParent as QuickCommand;
            QuickCommandViewModel quickCommandVM = baseQuickCommand.DataContext as QuickCommandViewModel;

            object parameter = quickCommandVM.CommandParameter;
            // The command runs without a CanExecute check, using the parameter stored when the
            // quick command was built.
            quickCommandVM.Command.Execute(parameter);
        }

        void SliderButton_Click(object sender, RoutedEventArgs e)
        {
            // Handlers wired in XAML can fire during InitializeComponent, before _diagramVM is
            // assigned, and this check ignores those calls.
            if (this._diagramVM == null) return;

            if (sender == this.diagramZoomButton)
            {
                double defaultZoom = (double)this.FindResource("DefaultZoom_Diagram");
                // Setting the slider raises Slider_ValueChanged, which then applies the default
                // zoom. The icon reset below works the same way.
                this.diagramZoomSlider.Value = defaultZoom;
            }

            if (sender == this.iconSizeButton)
            {
                double defaultWidth = (double)this.FindResource("DefaultSize_Icon");
                this.iconSizeSlider.Value = defaultWidth;
            }
        }

        void Slider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (this._diagramVM == null) return;

            if (sender == this.diagramZoomSlider)
            {
                IGraphInfo info = this.diagram.Info as IGraphInfo;
                // ZoomTo carries the slider value as the target zoom. The zoom runs only when the
                // diagram's Zoom command accepts the parameter.
                ZoomPositionParameter parameter = new ZoomPositionParameter() { ZoomCommand = (ZoomCommand)3, ZoomTo = e.NewValue };

                if (info.Commands.Zoom.CanExecute(parameter))
                {
                    info.Commands.Zoom.Execute(parameter);
                }
            }

            if (sender == this.iconSizeSlider)
            {
                foreach (NodeViewModel nodeVM in this._diagramVM.DeviceNodes)
                {
                    if (nodeVM is BaseDeviceNodeViewModel deviceNodeVM)
                    {
                        // Resize device.
                        if (deviceNodeVM.Content is DeviceViewModel deviceVM)
                        {
                            // Width and height both take the slider value, so icons stay square.
                            // RefreshSize then updates the node, and it runs even when the node's
                            // content is not a DeviceViewModel.
                            deviceVM.IconWidth = e.NewValue;
                            deviceVM.IconHeight = e.NewValue;
                        }

                        // Resize node.
                        deviceNodeVM.RefreshSize();
                    }
                }
            }
        }

        void GraphInfo_ViewPortChangedEvent(object sender, ChangeEventArgs<object, ScrollChanged> args)
        {
            // The inequality check breaks the loop: the slider change zooms the diagram, which
            // raises this event again with the same zoom, and then nothing more is written.
            if (diagramZoomSlider.Value != args.NewValue.CurrentZoom)
            {
                this.diagramZoomSlider.Value = args.NewValue.CurrentZoom;
            }
        }
        #endregion Event Handlers

        #region Methods
        void _RefreshBackgroundImage()
        {
            // The null-conditional covers both cases, no floor and a floor without a picture, and
            // both lead to the else branch.
            if (_currentFloor?.BackgroundImage != null)
            {
                // Create picture.
                BitmapImage bitmap = BitmapImageHelper.CreateFromRawBytes(_currentFloor.BackgroundImage);
                ImageBrush floorPicture = new ImageBrush(bitmap);

                // Set picture.
                this.diagram.PageSettings.PageBackground = floorPicture;
                // Page size is the image's pixel size times the floor's scale factor. For example,
                // a 1000×800 pixel picture at 0.5 gives a 500×400 page.
                this.diagram.PageSettings.PageWidth = bitmap.PixelWidth * _currentFloor.BackgroundImageScaleFactor;
                this.diagram.PageSettings.PageHeight = bitmap.PixelHeight * _currentFloor.BackgroundImageScaleFactor;

                this.diagram.ScrollSettings.ScrollLimit = ScrollLimit.Infinity;
            }
            else
            {
                // Remove picture.
                this.diagram.PageSettings.PageBackground = new SolidColorBrush(Colors.Transparent);
                // Without a picture the page shrinks to zero size and shows a transparent
                // background. The scroll limit is the same in both branches.
                this.diagram.PageSettings.PageWidth = 0;
                this.diagram.PageSettings.PageHeight = 0;

                this.diagram.ScrollSettings.ScrollLimit = ScrollLimit.Infinity;
            }
        }

        /// <summary>
        /// Get quick commands depending on <see cref="DeviceViewModel"/> type.
        /// </summary>
        QuickCommandCollection _GetQuickCommands(BaseDeviceNodeViewModel node)
        {
            // Debug.Assert checks only in debug builds; in release a null node would fail at
            // node.Device.
            Debug.Assert(node != null);

            DeviceViewModel device = node.Device;
            QuickCommandCollection commands = new QuickCommandCollection();

            // Each command is offered only when its CanExecute accepts the device, so the
            // collection holds zero to four entries, in the order info, values, remote, network
            // map.
            if (_diagramVM.ShowDeviceInfo.CanExecute(device))
            {
                QuickCommandViewModel command = FloorDiagramControlHelper.CreateQuickCommand(diagram);
                command.Content = new ImageDescriptionTuple()
                {
                    Image = (BitmapImage)FindResource("Image_UI_QuickCommands_Status_Info"),
                    Description = WPF.Resources.UIStrings.QuickCommands.Status.Info
                };
                command.Command = new QuickCommandProxy(_diagramVM.ShowDeviceInfo, node);
                command.CommandParameter = device;

                commands.Add(command);
            }
            if (_diagramVM.ShowDeviceValues.CanExecute(device))
            {
                QuickCommandViewModel command = FloorDiagramControlHelper.CreateQuickCommand(diagram);
                command.Content = new ImageDescriptionTuple()
                {
                    Image = (BitmapImage)FindResource("Image_UI_QuickCommands_Status_Values"),
                    Description = WPF.Resources.UIStrings.QuickCommands.Status.Values
                };
                command.Command = new QuickCommandProxy(_diagramVM.ShowDeviceValues, node);
                command.CommandParameter = device;

                commands.Add(command);
            }
            if (_diagramVM.ShowDeviceCommandDialog.CanExecute(device))
            {
                QuickCommandViewModel command = FloorDiagramControlHelper.CreateQuickCommand(diagram);
                command.Content = new ImageDescriptionTuple()
                {
                    Image = (BitmapImage)FindResource("Image_UI_QuickCommands_Status_Remote"),
                    Description = WPF.Resources.UIStrings.QuickCommands.Status.Remote
                };
                command.Command = new QuickCommandProxy(_diagramVM.ShowDeviceCommandDialog, node);
                command.CommandParameter = device;

                commands.Add(command);
            }
            // The network map command applies only to NetworkDeviceViewModel devices, and it
            // receives the network device as its parameter.
            if (device is NetworkDeviceViewModel networkDevice)
            {
                if (_diagramVM.ShowNetworkMap.CanExecute(networkDevice))
                {
                    QuickCommandViewModel command = FloorDiagramControlHelper.CreateQuickCommand(diagram);
                    command.Content = new ImageDescriptionTuple()
                    {
                        Image = (BitmapImage)FindResource("Image_UI_QuickCommands_Common_NetworkMap"),
                        Description = WPF.Resources.UIStrings.QuickCommands.Common.NetworkMap
                    };
                    command.Command = new QuickCommandProxy(_diagramVM.ShowNetworkMap, node);
                    command.CommandParameter = networkDevice;

                    commands.Add(command);
                }
            }

            // Apply margins.
            bool isEven = commands.Count % 2 == 0;
            // Lays the commands out 40 apart and 32 down, centred on zero. With 3 commands,
            // middleIndex is 1 and the offsets are -40, 0, 40. With 4, middleIndex is 1, the even
            // shift starts at -60, and the offsets are -60, -20, 20, 60. With none, (-1)/2
            // truncates to 0 and the loop does nothing.
            int middleIndex = (commands.Count - 1) / 2;
            int leftPos = -40 * middleIndex;
            if (isEven) leftPos -= 20;

            for (int i = 0; i < commands.Count; ++i)
            {
                commands[i].Margin = new Thickness(leftPos, 32, 0, 0);
                leftPos += 40;
            }

            return commands;
        }
        #endregion Methods

        #region UserControl
        protected override void ApplyLocalization()
        {
            diagramZoomButton.ToolTip = GettextHelper.Catalog.GetString("Restore default zoom");
            iconSizeButton.ToolTip = GettextHelper.Catalog.GetString("Restore default icon size");
        }

        protected override void AdaptUIToInteractionMode(InteractionMode interactionMode)
        {
            // Nothing to adapt.
        }
        #endregion UserControl
    }
}
