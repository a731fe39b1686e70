/*
 * Hosts viewerControl in a dialog, passes the Device property through to it, and closes when the
 * bound DeviceInfoViewModel asks to.
 */
using GalraDor.TaurusConfigurator.WPF.ViewModel.Status;
using GalraDor.TaurusConfigurator.Data.ViewModels;
using System;
using System.Windows;
using GalraDor.TaurusConfigurator.WPF.ViewModel;
using Autofac;
using static GalraDor.TaurusConfigurator.WPF.GettextHelper;

namespace GalraDor.TaurusConfigurator.WPF.View.Status
{
    public partial class DeviceInfoDialog : AdaptableDialog
    {
        #region Constructors

        public DeviceInfoDialog()
        {
            InitializeComponent();
            ApplyLocalization();

            // Moves the close subscription from the old view model to the new one on each
            // DataContext change, so only the current view model can close the dialog.
            // Non-matching values are ignored.
            viewerControl.DataContextChanged += (s, e) =>
            {
                DeviceInfoViewModel oldVM = e.OldValue as DeviceInfoViewModel;
                if (oldVM != null)
                {
                    oldVM.RequestCloseWindow -= DeviceStatusViewer_RequestCloseWindow;
                }
                DeviceInfoViewModel newVM = e.NewValue as DeviceInfoViewModel;
                if (newVM != null)
                {
                    newVM.RequestCloseWindow += DeviceStatusViewer_RequestCloseWindow;
                }
            };
        }

        /// <summary>
        /// Raised by the bound view model's RequestCloseWindow event.
        /// </summary>
        private void DeviceStatusViewer_RequestCloseWindow(object sender, EventArgs e)
        {
            Close();
        }

        #endregion Constructors

        #region Protected methods

        protected override void ApplyLocalization()
        {
            Title = Catalog.GetString("Device status");
        }

        #endregion Protected methods

        #region Public properties

        /// <summary>
        /// Returns null while viewerControl is null, and an assignment made then is dropped.
        /// </summary>
        public DeviceViewModel Device
        {
            get => viewerControl?.Device;
            set
            {
                if (viewerControl != null)
                {
                    viewerControl.Device = value;
                }
            }
        }

        #endregion Public properties
    }
}
