/*
 * Shows the information panel for a generic child device, with captions localized from the gettext
 * catalog at construction. Whenever the data context changes to a child-device info view model
 * whose current device is a ChildDeviceViewModel, the handler shows or collapses the alarm and
 * output-activated rows according to the device identifier. It also shrinks the control's Height
 * by one row height for each collapsed row. Interaction mode changes leave the layout untouched.
 */
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Data.ViewModels;
using GalraDor.TaurusConfigurator.Shared.View;
using System.Windows;
using System.Windows.Controls;

namespace GalraDor.TaurusConfigurator.WPF.View.Status.DeviceInfo.ChildDevices
{
    /// <summary>
    /// Interaction logic for DefaultChildDeviceInfoControl.xaml
    /// </summary>
    public partial class DefaultChildDeviceInfoControl : AdaptableUserControl
    {
        #region Fields

        /// <summary>
        /// Height in device-independent units of a visible alarm or output row, and also the amount
        /// removed from the control's Height for each row that is collapsed.
        /// </summary>
        private const double DEFAULT_ROW_HEIGHT = 24.0;

        #endregion Fields

        #region Constructors

        public DefaultChildDeviceInfoControl() : base(false)
        {
            InitializeComponent();

            ApplyLocalization();
        }

        #endregion Constructors

        #region Methods

        protected override void ApplyLocalization()
        {
            deviceTB.Text = GettextHelper.Catalog.GetString("Device:");
            radioAddressTB.Text = GettextHelper.Catalog.GetString("Radio address:");

            uniqueIDTB.Text = GettextHelper.Catalog.GetString("Unique ID");
            linkQualityTB.Text = GettextHelper.Catalog.GetString("Link quality (last valid read):");
            radioEfficiencyTB.Text = GettextHelper.Catalog.GetString("Radio efficiency:");

            statusTB.Text = GettextHelper.Catalog.GetString("Status");
            alarmTB.Text = GettextHelper.Catalog.GetString("Alarm");
            outputActivatedTB.Text = GettextHelper.Catalog.GetString("Output Activated");
            tamperTB.Text = GettextHelper.Catalog.GetString("Tamper");
            faultTB.Text = GettextHelper.Catalog.GetString("Fault");
            batteryATB.Text = GettextHelper.Catalog.GetString("Battery A");
            batteryBTB.Text = GettextHelper.Catalog.GetString("Battery B");
            linkTB.Text = GettextHelper.Catalog.GetString("Link");
            substitutionAttemptTB.Text = GettextHelper.Catalog.GetString("Substitution Attempt");
        }

        protected override void AdaptUIToInteractionMode(InteractionMode interactionMode)
        {
            return;
        }

        private void AdaptableUserControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Nothing happens unless the data context is the child-device info view model and its
            // current device is a ChildDeviceViewModel; otherwise the rows and Height keep their
            // previous values.
            if (sender is AdaptableUserControl control && control.DataContext is ViewModel.Status.ChildDeviceInfoViewModel viewModel && viewModel.CurrentDevice is ChildDeviceViewModel device)
            {
                // The new height starts from the current Height, not from a fixed total. Example:
                // with Height 300, a device that is neither input nor output collapses both rows
                // and ends at 252, while a device that is both keeps 300.
                double controlHeightValue = Height;

                if (DeviceIdentifierHelper.IsChildDevice_Input(device.Identifier))
                {
                    alarmRow.Height = new GridLength(DEFAULT_ROW_HEIGHT);
                }
                else
                {
                    alarmRow.Height = new GridLength(0);

                    controlHeightValue -= DEFAULT_ROW_HEIGHT;
                }
                if (DeviceIdentifierHelper.IsChildDevice_Output(device.Identifier))
                {
                    outputActivatedRow.Height = new GridLength(DEFAULT_ROW_HEIGHT);
                }
                else
                {
                    outputActivatedRow.Height = new GridLength(0);

                    controlHeightValue -= DEFAULT_ROW_HEIGHT;
                }

                Height = controlHeightValue;
            }
        }

        #endregion Methods
    }
}
