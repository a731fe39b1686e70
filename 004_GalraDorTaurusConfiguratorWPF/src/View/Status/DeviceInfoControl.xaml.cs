/*
 * Shows information for one device by hosting a device-specific control taken from DevicesRegister
 * and binding a device info view model. Setting Device finds the control and view model for
 * network or child devices. It then sizes the host window to the hosted control plus fixed
 * padding.
 */
using GalraDor.TaurusConfigurator.WPF.ViewModel.Status;
using GalraDor.TaurusConfigurator.Data.ViewModels;
using GalraDor.TaurusConfigurator.Devices;
using GalraDor.TaurusConfigurator.Shared.View;
using System;
using System.Windows;
using System.Windows.Controls;
using GalraDor.TaurusConfigurator.WPF.ViewModel;

namespace GalraDor.TaurusConfigurator.WPF.View.Status
{
    public partial class DeviceInfoControl : AdaptableUserControl
    {
        #region Fields

        /// <summary>
        /// Added to the hosted control's width and height to size the window. A 400×300 control
        /// gives a 410×380 window.
        /// </summary>
        private const double WIDTH_PADDING = 10;
        private const double HEIGHT_PADDING = 80;

        /// <summary>
        /// Stored only after content, DataContext and window size are updated.
        /// </summary>
        private DeviceViewModel _device;

        #endregion Fields

        #region Constructors

        public DeviceInfoControl() : base(false)
        {
            InitializeComponent();
        }

        #endregion Constructors

        #region Public properties

        public DeviceViewModel Device
        {
            get => _device;
            set
            {
                // Assigning the same instance again does nothing, so the window is not resized a
                // second time.
                if (_device != value)
                {
                    UserControl commonControl = null;
                    DeviceInfoViewModel deviceVM = null;

                    // Network devices are checked first. Any other type leaves both the control
                    // and the view model null.
                    NetworkDeviceViewModel networkDevice = value as NetworkDeviceViewModel;
                    if (networkDevice != null)
                    {
                        // The lookup result is ignored, so when no control comes back the earlier
                        // content stays in place.
                        DevicesRegister.Instance.TryGetInfoControl(networkDevice.Identifier, out var control);
                        commonControl = control;
                        deviceVM = DeviceInfoViewModelHelper.GetSpecificInfoViewModel(networkDevice);
                    }
                    else
                    {
                        ChildDeviceViewModel childDevice = value as ChildDeviceViewModel;
                        if (childDevice != null)
                        {
                            DevicesRegister.Instance.TryGetInfoControl(childDevice.Identifier, out var control);
                            commonControl = control;
                            deviceVM = DeviceInfoViewModelHelper.GetSpecificInfoViewModel(childDevice);
                        }
                    }

                    if (commonControl != null)
                    {
                        commonDeviceControl.Content = commonControl;
                    }
                    // Replaced even when no control was found, so DataContext can become null
                    // while old content is still shown.
                    DataContext = deviceVM;

                    if (commonControl != null)
                    {
                        // Makes the host take the hosted control's fixed size, which is read back
                        // below to size the window.
                        commonDeviceControl.Width = commonControl.Width;
                        commonDeviceControl.Height = commonControl.Height;
                    }

                    // We need to check and resize the window here since the common control might
                    // require some extra space in some cases
                    var width = commonDeviceControl.Width;
                    // The width is captured before being reset to NaN so the host can auto-size,
                    // while the window is still sized from the captured value; the height stays
                    // fixed.
                    var height = commonDeviceControl.Height;
                    commonDeviceControl.Width = Double.NaN;

                    // Returns null while the control is not yet inside a window, and then no
                    // resize happens.
                    Window w = Window.GetWindow(this);
                    if (w != null)
                    {
                        w.Width = width + WIDTH_PADDING;
                        w.Height = height + HEIGHT_PADDING;
                    }

                    _device = value;
                }
            }
        }

        #endregion Public properties

        #region Protected methods

        /// <summary>
        /// No changes are made for any interaction mode.
        /// </summary>
        protected override void AdaptUIToInteractionMode(InteractionMode interactionMode)
        {
        }

        #endregion Protected methods
    }
}
