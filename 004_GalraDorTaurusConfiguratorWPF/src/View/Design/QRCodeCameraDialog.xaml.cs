using AForge.Video;
using AForge.Video.DirectShow;
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Localization;
using GalraDor.TaurusConfigurator.Services;
using static GalraDor.TaurusConfigurator.WPF.GettextHelper;
using GalraDor.TaurusConfigurator.WPF.Services;
using GalraDor.TaurusConfigurator.WPF.ViewModel;
using GalaSoft.MvvmLight.CommandWpf;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using ZXing;
using Point = System.Windows.Point;

namespace GalraDor.TaurusConfigurator.WPF.View.Design
{
    /// <summary>
    /// Interaction logic for QRCodeCameraDialog.xaml
    /// </summary>
    public partial class QRCodeCameraDialog : QRCodeInputDialog
    {
        #region Private Fields and Constants

        /// <summary>
        /// The BarcodeReader used for decoding.
        /// </summary>
        private BarcodeReader _barcodeReader;
        /// <summary>
        /// The available capture devices.
        /// </summary>
        private FilterInfoCollection _availableCaptureDevices;
        /// <summary>
        /// Replaced on every camera switch; it must be stopped before it is replaced or the dialog
        /// closes.
        /// </summary>
        private VideoCaptureDevice _currentCaptureDevice;
        /// <summary>
        /// Guards _lastFrame, which the capture thread writes in NewFrame and the UI timer reads in
        /// _timer_Tick.
        /// </summary>
        private readonly object _lastFrameLock;
        private Bitmap _lastFrame;
        /// <summary>
        /// Text of the last handled code. A repeated read of the same text is skipped once and then
        /// forgotten, so a code left in view is handled on every other read.
        /// </summary>
        private string _lastQRCode;
        private readonly DispatcherTimer _timer;
        private List<VideoCapabilities> _availableResolutions;
        /// <summary>
        /// Position of the device's first reported capability within _availableResolutions, or 0
        /// when it is not found.
        /// </summary>
        private int? _defaultResolutionIndex;

        //The current capture device, resolution index and horizontal flip are shared across the dialogs opened,
        //thus they are declared as static.
        private static int _currentCaptureDeviceIndex = -1;
        /// <summary>
        /// Null when the device reports no capabilities; the device then starts with its own
        /// default format.
        /// </summary>
        private static int? _currentResolutionIndex;
        /// <summary>
        /// -1 mirrors the picture and 1 shows it unmirrored. The value is static, so the next
        /// dialog opens with the same choice.
        /// </summary>
        private static int _scaleX = -1;

        private static TimeSpan BARCODE_READER_SCAN_PERIOD = TimeSpan.FromMilliseconds(100);
        /// <summary>
        /// Pause after a handled code. The tick compares the interval against this value to detect
        /// that the pause has ended.
        /// </summary>
        private static TimeSpan BARCODE_READER_FILTER_PERIOD = TimeSpan.FromMilliseconds(2000);

        #endregion Private Fields and Constants

        #region Constructors and Lifecycle Events Handlers
        public QRCodeCameraDialog(DesignViewModel designVM, IDialogService dialogService)
            : base(designVM, dialogService)
        {
            InitializeComponent();
            ApplyLocalization();

            // Initialization
            _lastFrameLock = new object();
            _lastFrame = null;
            _lastQRCode = string.Empty;

            _timer = new DispatcherTimer();
            _timer.Interval = BARCODE_READER_SCAN_PERIOD;
            _timer.Tick += _timer_Tick;

            _barcodeReader = new BarcodeReader();
            _barcodeReader.Options.PossibleFormats = new List<BarcodeFormat>
            {
                BarcodeFormat.ITF,
                BarcodeFormat.CODE_128,
                BarcodeFormat.QR_CODE
            };

            // Relies on the XAML giving capturedImage a ScaleTransform, so the remembered
            // mirroring is applied to each new dialog.
            var trans = capturedImage.LayoutTransform as ScaleTransform;
            trans.ScaleX = _scaleX;
        }

        private void Dialog_Loaded(object sender, RoutedEventArgs e)
        {
            // Devices are enumerated on every load, so a camera plugged in between dialogs is
            // listed.
            _availableCaptureDevices = new FilterInfoCollection(FilterCategory.VideoInputDevice);

            if (_availableCaptureDevices.Count > 0)
            {
                // -1 means no dialog has chosen a camera yet.
                if (_currentCaptureDeviceIndex == -1 || _currentCaptureDeviceIndex >= _availableCaptureDevices.Count)
                {
                    _currentCaptureDeviceIndex = 0;
                }

                _SetCaptureDevice(_currentCaptureDeviceIndex);
                errorLabel.Visibility = Visibility.Hidden;
                capturedImage.Visibility = Visibility.Visible;

                _StartCaptureDevice();
            }
            else
            {
                capturedImage.Visibility = Visibility.Hidden;
                errorLabel.Visibility = Visibility.Visible;
            }

            // The commands are created before DataContext is set, because these properties raise
            // no change notification and bindings read them only once.
            SwitchCamera = new RelayCommand(_SwitchCamera, _CameraCommand_CanExecute);
            FlipHorizontal = new RelayCommand(_FlipHorizontal, _CameraCommand_CanExecute);
            IncreaseResolution = new RelayCommand(_IncreaseResolution, _IncreaseResolution_CanExecute);
            SetDefaultResolution = new RelayCommand(_SetDefaultResolution, _HandleResolution_CanExecute);
            DecreaseResolution = new RelayCommand(_DecreaseResolution, _DecreaseResolution_CanExecute);

            DataContext = this;
        }

        private void Dialog_Closing(object sender, CancelEventArgs e)
        {
            // We must ensure that the device is properly released, otherwise we leak native resources.
            if (_currentCaptureDevice is not null && _currentCaptureDevice.IsRunning)
            {
                _StopCaptureDevice();
            }
        }

        /// <summary>
        /// Runs on the capture thread, so the preview update is queued to the UI thread.
        /// </summary>
        private void _currentCaptureDevice_NewFrame(object sender, NewFrameEventArgs eventArgs)
        {
            //IMPORTANT: be sure to clone and Dispose any other resource (like BitmapSource or a MemoryStream)
            //based on the received bitmap image or you will leak native memory.
            Bitmap bitmap = (Bitmap)eventArgs.Frame.Clone();
            // Frozen inside _CreateBitmapImage so it can be handed to the UI thread.
            BitmapImage bi = _CreateBitmapImage(bitmap);

            PlatformServices.Dispatcher.CheckBeginInvokeOnUI(delegate { capturedImage.Source = bi; });

            lock (_lastFrameLock)
            {
                // Only the newest frame is kept. Frames arriving between two ticks are never
                // decoded.
                _lastFrame?.Dispose();
                _lastFrame = bitmap;
            }
        }

        /// <summary>
        /// Runs on the UI thread, so decoding also blocks the UI for its duration.
        /// </summary>
        private void _timer_Tick(object sender, EventArgs e)
        {
            Bitmap image = null;

            lock (_lastFrameLock)
            {
                if (_lastFrame is null)
                    return;

                image = _lastFrame;
                _lastFrame = null;
            }

            // The first tick after the 2000 ms pause restores fast scanning.
            if (_timer.Interval == BARCODE_READER_FILTER_PERIOD)
            {
                PlatformServices.Dispatcher.RunAsyncAndWait(delegate
                {
                    _timer.Stop();
                    _timer.Interval = BARCODE_READER_SCAN_PERIOD;
                    _timer.Start();
                });
            }

            try
            {
                Result result = _barcodeReader.Decode(image);

                if (result is not null && !string.IsNullOrEmpty(result.Text))
                {
                    // Example: with a code held in view, the read at 0 ms is handled, the read at
                    // about 2000 ms is skipped, and the read at about 2100 ms is handled again.
                    if (result.Text.Equals(_lastQRCode))
                    {
                        _lastQRCode = string.Empty;
                        image.Dispose();
                        return;
                    }

                    PlatformServices.Dispatcher.RunAsyncAndWait(delegate
                    {
                        // Stops frames and ticks while the code is handled and a warning box may
                        // be open.
                        _StopCaptureDevice();

                        try
                        {
                            DeviceIdentifier? parsedDevice = _HandleQRCode(result.Text, out string error);
                            if (parsedDevice != null)
                            {
                                Storyboard successBorderStoryboard = (Storyboard)controlsPanel.FindResource("successStoryboard");
                                successBorderStoryboard.Begin();
                                _PlaySuccessSound();
                            }

                            // Reached only without an exception. After a QRCodeException the scan
                            // period stays, so decoding resumes at once.
                            _timer.Stop();
                            _timer.Interval = BARCODE_READER_FILTER_PERIOD;
                            _timer.Start();
                        }
                        catch (QRCodeException exception)
                        {
                            Storyboard failureBorderStoryboard = (Storyboard)controlsPanel.FindResource("failureStoryboard");
                            failureBorderStoryboard.Begin();
                            _PlayFailureSound();
                            DialogHelper.ShowWarning(exception.Message);
                        }
                        finally
                        {
                            // Runs for both outcomes, so a rejected code is also skipped on its
                            // next read.
                            _lastQRCode = result.Text;
                            _StartCaptureDevice();
                        }
                    });
                }
            }
            catch (Exception exception)
            {
                // Decode errors only skip this frame.
                Debug.WriteLine("Exception: " + exception.Message);
            }
           
            //By disposing here, we only free up local resources.
            //The images shown are independent copies and are handled by WPF.
            image.Dispose();
        }

        #endregion Constructors and Lifecycle Events Handlers ---------------------------

        #region Bindings

        public RelayCommand SwitchCamera { get; private set; }
        public RelayCommand FlipHorizontal { get; private set; }
        public RelayCommand IncreaseResolution { get; private set; }
        public RelayCommand SetDefaultResolution { get; private set; }
        public RelayCommand DecreaseResolution { get; private set; }

        #endregion Bindings -------------------------------------------------------------

        #region Command Methods

        /// <summary>
        /// Valid only after Dialog_Loaded, which fills _availableCaptureDevices.
        /// </summary>
        private bool _CameraCommand_CanExecute() => _availableCaptureDevices.Count > 0;

        private void _SwitchCamera()
        {
            _StopCaptureDevice();
            var total = _availableCaptureDevices.Count;
            var current = _currentCaptureDeviceIndex;
            // Wraps around: with 3 cameras, index 2 goes to 0.
            var next = (current + 1) % total;
            _currentCaptureDeviceIndex = next;
            _SetCaptureDevice(_currentCaptureDeviceIndex);
            _StartCaptureDevice();
        }

        private void _FlipHorizontal()
        {
            if (_scaleX > 0)
                _scaleX = -1;
            else
                _scaleX = 1;

            var trans = capturedImage.LayoutTransform as ScaleTransform;
            trans.ScaleX = _scaleX;
        }

        private bool _HandleResolution_CanExecute()
        {
            bool canExecute = true;
            if (_availableCaptureDevices.Count == 0)
                canExecute = false;

            // A null list compares false, so this check passes. The Increase and Decrease checks
            // still require a resolution index.
            if (_availableResolutions?.Count < 2)
                canExecute = false;

            return canExecute;
        }

        private void _IncreaseResolution()
        {
            _StopCaptureDevice();

            // A null index means the device lists no capabilities, so the device is only
            // restarted.
            if (_currentResolutionIndex.HasValue)
            {
                //Decreasing it: being a list sorted from greater resolution with greater frame rate to smallest resolution and smallest frame rate, 
                //by decreasing its value the resolution gets bigger.
                _currentResolutionIndex = _currentResolutionIndex - 1;
            }

            _StartCaptureDevice();
        }

        private bool _IncreaseResolution_CanExecute()
        {
            bool canExecute = false;

            if (_HandleResolution_CanExecute())
            {
                //Increasing it means choosing a different setting that is before it.
                if (_currentResolutionIndex is not null && _currentResolutionIndex > 0)
                {
                    canExecute = true;
                }
            }

            return canExecute;
        }

        private void _SetDefaultResolution()
        {
            _StopCaptureDevice();

            if (_currentResolutionIndex.HasValue)
            {
                _currentResolutionIndex = _defaultResolutionIndex;
            }

            _StartCaptureDevice();
        }

        private void _DecreaseResolution()
        {
            _StopCaptureDevice();

            if (_currentResolutionIndex.HasValue)
            {
                //Increasing it: being a list sorted from greater resolution with greater frame rate to smallest resolution and smallest frame rate, 
                //by increasing its value the resolution gets smaller.
                _currentResolutionIndex = _currentResolutionIndex + 1;
            }

            _StartCaptureDevice();
        }

        private bool _DecreaseResolution_CanExecute()
        {
            bool canExecute = false;

            if (_HandleResolution_CanExecute())
            {
                //Decreasing it means choosing a different setting that is after it.
                if (_currentResolutionIndex is not null && _currentResolutionIndex < _availableResolutions.Count - 1)
                {
                    canExecute = true;
                }
            }

            return canExecute;
        }
        #endregion Command Methods

        #region Localization

        protected override void ApplyLocalization()
        {
            Title = Catalog.GetString("Add device by QR code");
            errorLabel.Content = Catalog.GetString("No camera available");
        }
        #endregion --------------------------------------------------------------------
        private void _SetCaptureDevice(int deviceIndex)
        {
            var deviceMoniker = _availableCaptureDevices[_currentCaptureDeviceIndex].MonikerString;

            // A new device object is built each time. Callers stop the previous one first.
            _currentCaptureDevice = new VideoCaptureDevice(deviceMoniker);

            if (!_currentCaptureDevice.VideoCapabilities.Any())
            {
                //If there's no available resolution types (native size + frame rate), just use the default behavior to load the device.
                _currentResolutionIndex = null;
                return;
            }

            //This will provide the device's native resolution - specifically, it's the one that's first in the list of available capabilities.
            VideoCapabilities defaultResolution = _currentCaptureDevice.VideoCapabilities.First();

            //Check the available video resolution types sorting them out by greater frame size + greater frame rate
            //if two or more resolution types are the same, get the greater frame rate among them.
            var videoCapabilities = _currentCaptureDevice.VideoCapabilities
                .OrderByDescending(vc => vc.FrameSize.Width)
                .ThenByDescending(vc => vc.FrameSize.Height)
                .ThenByDescending(vc => vc.AverageFrameRate);

            // Example: 1920x1080@30, 1920x1080@15 and 1280x720@30 reduce to 1920x1080@30 and
            // 1280x720@30, largest first.
            _availableResolutions = new List<VideoCapabilities>();

            foreach (VideoCapabilities tempResolution in videoCapabilities)
            {
                //Keep only one entry per frame size (the first one of the sorted list, i.e. the one with the greater frame rate),
                //not considering the same resolutions combined with different frame rates.
                int filteredResolutionsCount = _availableResolutions.Count(vc => vc.FrameSize == tempResolution.FrameSize);

                if (filteredResolutionsCount == 0)
                {
                    _availableResolutions.Add(tempResolution);
                }
            }

            //Configure the default index for this device. Since the first element of the device's capabilities is the default resolution
            //that the device provides, we get its first occurence in the sorted list to configure the default index for that
            //device.
            _defaultResolutionIndex = _availableResolutions.IndexOf(defaultResolution);

            //If the default resolution is not one of the available resolutions, fall back to the first one.
            if(_defaultResolutionIndex < 0)
            {
                _defaultResolutionIndex = 0;
            }

            //Start with the device's default resolution.
            _currentResolutionIndex = _defaultResolutionIndex;
        }

        /// <summary>
        /// Starts the capture device, applying resolution and frame events. Lock on _lastFrameLock object might be useful to avoid processing a frame
        /// that was being processed since the last one.
        /// </summary>
        private void _StartCaptureDevice()
        {
            lock (_lastFrameLock)
            {
                // Dropped so the timer never decodes a frame from the previous device or
                // resolution.
                _lastFrame = null;
            }

            if (_currentResolutionIndex.HasValue)
            {
                // Set before Start so the new capture uses it.
                _currentCaptureDevice.VideoResolution = _availableResolutions[_currentResolutionIndex.Value];
            }
            
            // Attached on every start and detached in _StopCaptureDevice. Start and stop calls
            // must stay paired or each frame is handled more than once.
            _currentCaptureDevice.NewFrame += _currentCaptureDevice_NewFrame;
            _currentCaptureDevice.Start();

            _timer.Start();
        }

        /// <summary>
        /// Stops the capture device. Lock in _lastFrameLock might be useful to avoid setting the _lastFrame
        /// object to null while it was being processed.
        /// </summary>
        private void _StopCaptureDevice()
        {
            _timer.Stop();

            // NewFrame only queues its UI update, so WaitForStop on the UI thread does not wait on
            // the UI itself.
            _currentCaptureDevice.SignalToStop();
            _currentCaptureDevice.NewFrame -= _currentCaptureDevice_NewFrame;
            _currentCaptureDevice.WaitForStop();
        }

        /// <summary>
        /// OnLoad reads the whole stream in EndInit, so the stream can be disposed afterwards.
        /// Freeze lets the image cross threads.
        /// </summary>
        private BitmapImage _CreateBitmapImage(Bitmap img)
        {
            BitmapImage finalImage = new BitmapImage();

            using (var ms = new System.IO.MemoryStream())
            {
                // BMP keeps the pixels lossless for the preview.
                img.Save(ms, System.Drawing.Imaging.ImageFormat.Bmp);
                ms.Seek(0, SeekOrigin.Begin);
                finalImage.BeginInit();
                finalImage.StreamSource = ms;
                finalImage.CacheOption = BitmapCacheOption.OnLoad;
                finalImage.EndInit();
            }

            finalImage.Freeze();

            return finalImage;
        }
    }
}
