/*
 * Device properties editor that swaps in a device-specific editor control and view model whenever
 * Device changes. Assigning Device looks up the editor registered for the device's identifier and
 * wraps the device in a matching editor view model, which becomes the DataContext. It then copies
 * the editor's size onto the host area and resizes the enclosing window to fit, with fixed
 * padding.
 */
using GalraDor.TaurusConfigurator.Data.ViewModels;
using GalraDor.TaurusConfigurator.Devices;
using GalraDor.TaurusConfigurator.Shared.View;
using static GalraDor.TaurusConfigurator.WPF.GettextHelper;
using GalraDor.TaurusConfigurator.WPF.ViewModel.Design;
using System.Windows.Controls;

namespace GalraDor.TaurusConfigurator.WPF.View.Design
{
    /// <summary>
    /// Логика взаимодействия для DevicePropertiesEditorControl.xaml
    /// </summary>
    public partial class DevicePropertiesEditorControl : AdaptableUserControl
    {
        #region Constants and Fields

        /// <summary>
        /// Extra size added around the editor area. For example, a 400 by 300 editor gives a 410 by
        /// 380 window.
        /// </summary>
        private const double WIDTH_PADDING = 10;
        private const double HEIGHT_PADDING = 80;

        private DeviceViewModel _device;
        #endregion

        #region Properties 

        public DeviceViewModel Device
        { 
            get => _device; 

            set
            {
                // Assigning the same device again does nothing, so the editor and window size are
                // not reset.
                if (_device != value)
                {
                    UserControl editor = null;
                    DevicePropertiesEditorViewModel devicePropertiesEditorViewModel = null;

                    // Only network and child devices are handled. Any other value, including null,
                    // leaves the editor and view model null, so DataContext becomes null while the
                    // previous editor content stays.
                    if (value is NetworkDeviceViewModel networkDeviceViewModel)
                    {
                        // The lookup's success flag is ignored. When no editor is registered,
                        // editor stays null and the current content and size are kept.
                        DevicesRegister.Instance.TryGetPropertiesEditorControl(networkDeviceViewModel.Identifier, out var propertiesEditorControl);
                        editor = propertiesEditorControl;
                        devicePropertiesEditorViewModel = new NetworkDevicePropertiesEditorViewModel(networkDeviceViewModel);
                    }
                    else if (value is ChildDeviceViewModel childDeviceViewModel)
                    {
                        DevicesRegister.Instance.TryGetPropertiesEditorControl(childDeviceViewModel.Identifier, out var propertiesEditorControl);
                        editor = propertiesEditorControl;
                        devicePropertiesEditorViewModel = new ChildDevicePropertiesEditorViewModel(childDeviceViewModel);
                    }

                    if (editor != null)
                    {
                        commonDeviceControl.Content = editor;
                    }

                    DataContext = devicePropertiesEditorViewModel;

                    if (editor != null)
                    {
                        commonDeviceControl.Width = editor.Width;
                        commonDeviceControl.Height = editor.Height;
                    }

                    double width = commonDeviceControl.Width;
                    double height = commonDeviceControl.Height;

                    // The width has already been read, so the host area's width goes back to
                    // automatic while its height stays fixed.
                    commonDeviceControl.Width = double.NaN;

                    var window = System.Windows.Window.GetWindow(this);

                    // GetWindow returns null while the control is not inside a window, and then
                    // the window is not resized.
                    if(window != null)
                    {
                        window.Width = width + WIDTH_PADDING;
                        window.Height = height + HEIGHT_PADDING;
                    }

                    _device = value;
                }
            }
        }

        #endregion
        public DevicePropertiesEditorControl() : base(false)
        {
            InitializeComponent();

            okButton.Content = Catalog.GetString("OK");
            applyButton.Content = Catalog.GetString("Apply");
            cancelButton.Content = Catalog.GetString("Cancel");
        }

        protected override void AdaptUIToInteractionMode(InteractionMode interactionMode)
        {
        }
    }
}
