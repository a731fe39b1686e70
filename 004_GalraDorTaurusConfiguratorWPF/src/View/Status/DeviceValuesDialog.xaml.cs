/*
 * Shows live link-quality values for one device in a resizable dialog. Assigning a device as
 * DataContext picks either a network-device or a child-device values view model, builds the
 * matching control and places it in contentControl. That view model is kept in _contentVM so that
 * the Loaded and Closing handlers can start and stop its refresh.
 */
using GalraDor.TaurusConfigurator.Data.ViewModels;
using GalraDor.TaurusConfigurator.WPF.Services;
using GalraDor.TaurusConfigurator.WPF.ViewModel.Status.DeviceValues;
using System;
using System.ComponentModel;
using System.Windows;

namespace GalraDor.TaurusConfigurator.WPF.View.Status
{
    /// <summary>
    /// Interaktionslogik für DeviceValuesDialog.xaml
    /// </summary>
    public partial class DeviceValuesDialog : AdaptableDialog
    {
        #region PUBLIC DATA PROPERTIES

        /// <summary>
        /// Reads back null when the DataContext holds anything that is not a DeviceViewModel;
        /// setting it raises DataContextChanged, which builds the content.
        /// </summary>
        public DeviceViewModel? Device { get => DataContext as DeviceViewModel; set => DataContext = value; }

        #endregion

        #region METHODS

        public DeviceValuesDialog() : base()
        {
            InitializeComponent();
            ResizeMode = ResizeMode.CanResizeWithGrip;
            ApplyLocalization();
            DataContextChanged += DeviceValuesDialog_DataContextChanged;
        }

        private void DeviceValuesDialog_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Network devices are tested first; a value that is neither kind clears both the view
            // model and the shown content, so the previous device's control does not stay up.
            if (e.NewValue is NetworkDeviceViewModel ndvm)
            {
                var networkDeviceValuesVM = new NetworkDeviceValuesViewModel(ndvm);
                _contentVM = networkDeviceValuesVM;

                var control = new View.Status.DeviceValues.NetworkDeviceLinkQualityControl
                {
                    DataContext = networkDeviceValuesVM
                };

                contentControl.Content = control;
            }
            else if (e.NewValue is ChildDeviceViewModel cdvm)
            {
                var childDeviceValuesVM = new ChildDeviceValuesViewModel(cdvm);
                _contentVM = childDeviceValuesVM;

                var control = new View.Status.DeviceValues.ChildDeviceLinkQualityControl
                {
                    DataContext = childDeviceValuesVM
                };

                contentControl.Content = control;
            }
            else
            {
                _contentVM = null;
                contentControl.Content = null;
            }
        }

        private void AdaptableDialog_Activated(object sender, EventArgs e)
        {
        }

        private void AdaptableDialog_Deactivated(object sender, EventArgs e)
        {
        }

        private void AdaptableDialog_Loaded(object sender, RoutedEventArgs e)
        {
            // Refresh is started only here, so the device should be assigned before the dialog
            // loads; a view model set later is not started by this class.
            _contentVM?.StartRefresh();
        }

        private void AdaptableDialog_Closing(object sender, CancelEventArgs e)
        {
            _contentVM?.StopRefresh();
        }

        protected override void ApplyLocalization()
        {
            Title = GettextHelper.Catalog.GetString("Device values");
        }

        #endregion

        #region PRIVATE PROPERTIES

        private GalraDor.TaurusConfigurator.WPF.ViewModel.Status.DeviceValues.IAutoRefreshViewModel? _contentVM;

        #endregion
    }
}
