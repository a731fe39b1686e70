/*
 * Shows a child device's common properties in the device properties editor and shrinks the control
 * to fit the rows in use. The DataContext change handler only acts when the DataContext is a
 * ChildDevicePropertiesEditorViewModel holding a ChildDeviceViewModel. It starts from a 110 high
 * grid and always hides the FCP zone number row. It also hides the LED row for an Evmeria
 * coordinator, then sets the control's own Height. Labels are filled from the gettext catalog
 * once, in the constructor.
 */
using System.Windows;
using System.Windows.Controls;
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Data.ViewModels;
using GalraDor.TaurusConfigurator.WPF.ViewModel.Design;
using GalraDor.TaurusConfigurator.Shared.View;

namespace GalraDor.TaurusConfigurator.WPF.View.Design.DevicePropertiesEditor
{
    /// <summary>
    /// Interaction logic for CommonChildDeviceControl.xaml
    /// </summary>
    public partial class CommonChildDeviceControl : AdaptableUserControl
    {
        /// <summary>
        /// Control height with every row shown; the height of each row that gets hidden is
        /// subtracted from it.
        /// </summary>
        private const double DEFAULT_GRID_HEIGHT = 110;
        /// <summary>
        /// Height taken off when the FCP zone number row is hidden.
        /// </summary>
        private const double DEFAULT_ROW_HEIGHT = 24;
        private const double DEFAULT_CHECKBOX_HEIGHT = 20;
        /// <summary>
        /// Height taken off when the LED row is hidden.
        /// </summary>
        private const double DEFAULT_LED_ROW_HEIGHT = 38;

        public CommonChildDeviceControl()
            : base(false)
        {
            // InitializeComponent must run before ApplyLocalization so the named label elements
            // exist when their text is set.
            InitializeComponent();
            ApplyLocalization();
        }

        /// <summary>
        /// Resizes only when the DataContext is a ChildDevicePropertiesEditorViewModel whose
        /// CurrentDevice is a ChildDeviceViewModel.
        /// </summary>
        private void UserControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            AdaptableUserControl? adaptableControl = sender as AdaptableUserControl;
            if (adaptableControl != null)
            {
                ChildDevicePropertiesEditorViewModel? vm = adaptableControl.DataContext as ChildDevicePropertiesEditorViewModel;
                if (vm != null)
                {
                    ChildDeviceViewModel? newDevice = vm.CurrentDevice as ChildDeviceViewModel;
                    if (newDevice != null)
                    {
                        double gridHeight = DEFAULT_GRID_HEIGHT;

                        // The FCP zone number row is collapsed by giving it zero height, and this
                        // happens for every child device, so the control is never taller than 86.
                        fcpZoneNumberRow.Height = new GridLength(0);
                        gridHeight -= DEFAULT_ROW_HEIGHT;

                        // With no coordinator the LED row stays visible. With an Evmeria
                        // coordinator the height becomes 110 - 24 - 38 = 48; otherwise it is 110 -
                        // 24 = 86.
                        if (vm.Coordinator != null && DeviceIdentifierHelper.IsCoordinator_Evmeria(vm.Coordinator.Identifier))
                        {
                            ledRow.Height = new GridLength(0);
                            gridHeight -= DEFAULT_LED_ROW_HEIGHT;
                        }

                        // The Height is set on the control itself so it matches the rows just
                        // collapsed; when the DataContext or device has another type, the earlier
                        // height is kept.
                        adaptableControl.Height = gridHeight;
                    }
                }
            }
        }

        protected override void AdaptUIToInteractionMode(InteractionMode interactionMode)
        {
        }

        protected override void ApplyLocalization()
        {
            fcpZoneNumberLabel.Text = GettextHelper.Catalog.GetString("FCP zone number:");
            fwVersionLabel.Text = GettextHelper.Catalog.GetString("Firmware version:");
            productionLotLabel.Text = GettextHelper.Catalog.GetString("Production lot:");
            ledLabel.Text = GettextHelper.Catalog.GetString("LED:");
            faultLabel.Content = GettextHelper.Catalog.GetString("Fault");
            communicationLabel.Content = GettextHelper.Catalog.GetString("Communication");
        }
    }
}
