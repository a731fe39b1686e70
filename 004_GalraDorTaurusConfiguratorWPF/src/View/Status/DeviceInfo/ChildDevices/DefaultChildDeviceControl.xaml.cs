/*
 * Shows a child device's status flags in the device info view and sizes the control to the status
 * lines that apply. The resizing happens only when the DataContext becomes a
 * ChildDeviceInfoViewModel holding a ChildDeviceViewModel. The alarm line is shown only for input
 * devices, and the output-activated line only for output devices. Each hidden line takes 20 off
 * both the status row height and the control height. Labels come from the gettext catalog in the
 * constructor.
 */
using System.Windows;
using System.Windows.Controls;
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Data.ViewModels;
using GalraDor.TaurusConfigurator.Localization;
using GalraDor.TaurusConfigurator.WPF.ViewModel.Status;
using GalraDor.TaurusConfigurator.Shared.View;

namespace GalraDor.TaurusConfigurator.WPF.View.Status.DeviceInfo.ChildDevices
{
    /// <summary>
    /// Interaction logic for DefaultChildDeviceControl.xaml
    /// </summary>
    public partial class DefaultChildDeviceControl : AdaptableUserControl
    {
        /// <summary>
        /// Control height when both optional status lines are shown.
        /// </summary>
        private const double DEFAULT_GRID_HEIGHT = 190;
        /// <summary>
        /// Status row height when both optional status lines are shown.
        /// </summary>
        private const double DEFAULT_STATUS_ROW_HEIGHT = 186;
        /// <summary>
        /// Height of one optional status line, either alarm or output activated.
        /// </summary>
        private const double DEFAULT_ROW_HEIGHT = 20;

        public DefaultChildDeviceControl()
            : base(false)
        {
            InitializeComponent();
            ApplyLocalization();
        }

        protected override void AdaptUIToInteractionMode(InteractionMode interactionMode)
        {
        }

        private void AdaptableUserControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            AdaptableUserControl adaptableUserControl = sender as AdaptableUserControl;
            if (adaptableUserControl != null)
            {
                ChildDeviceInfoViewModel vm = adaptableUserControl.DataContext as ChildDeviceInfoViewModel;
                if (vm != null)
                {
                    ChildDeviceViewModel currentDevice = vm.CurrentDevice as ChildDeviceViewModel;
                    if (currentDevice != null)
                    {
                        // Both heights restart from the defaults on every DataContext change. For
                        // example, an input-only device gives a status row of 166 and a control of
                        // 170. A device that is neither input nor output gives 146 and 150.
                        double statusRowHeight = DEFAULT_STATUS_ROW_HEIGHT;
                        double gridHeight = DEFAULT_GRID_HEIGHT;

                        // Input and output are checked separately, so each line is shown or hidden
                        // on its own.
                        if (DeviceIdentifierHelper.IsChildDevice_Input(currentDevice.Identifier))
                        {
                            alarmStatusRow.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            // Collapsed removes the line from layout, so both heights are cut by
                            // the same 20 to keep the grid tight.
                            statusRowHeight -= DEFAULT_ROW_HEIGHT;
                            alarmStatusRow.Visibility = Visibility.Collapsed;
                            gridHeight -= DEFAULT_ROW_HEIGHT;
                        }

                        if (DeviceIdentifierHelper.IsChildDevice_Output(currentDevice.Identifier))
                        {
                            outputActivatedStatusRow.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            statusRowHeight -= DEFAULT_ROW_HEIGHT;
                            outputActivatedStatusRow.Visibility = Visibility.Collapsed;
                            gridHeight -= DEFAULT_ROW_HEIGHT;
                        }

                        // Visibility is set in both branches, so a control reused for another
                        // device type shows the right lines.
                        statusRow.Height = new GridLength(statusRowHeight);
                        adaptableUserControl.Height = gridHeight;
                    }
                }
            }
        }

        protected override void ApplyLocalization()
        {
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
    }
}
