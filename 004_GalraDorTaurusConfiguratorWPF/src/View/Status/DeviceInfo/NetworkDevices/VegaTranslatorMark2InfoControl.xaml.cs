/*
 * Displays a network device's status panel whose layout depends on the bound view model. On each
 * data-context change it checks whether redundancy is enabled. It then either shows or collapses
 * the other-device column, the role row and the matching address and ID elements, and resizes the
 * control to fit. Captions are set once, right after InitializeComponent.
 */
using GalraDor.TaurusConfigurator.Data.ViewModels;
using GalraDor.TaurusConfigurator.WPF.ViewModel.Status;
using System.Windows;
using GalraDor.TaurusConfigurator.Shared.View;

namespace GalraDor.TaurusConfigurator.WPF.View.Status.DeviceInfo.NetworkDevices
{
    public partial class VegaTranslatorMark2InfoControl : AdaptableUserControl
    {
        /// <summary>
        /// This is the control height with the role row shown; the collapsed layout subtracts
        /// ROLE_COLUMN_HEIGHT from it.
        /// </summary>
        private const int DEFAULT_HEIGHT = 256;
        private const int STATUS_COLUMN_WIDTH = 24;
        private const int ROLE_COLUMN_HEIGHT = 24;

        public VegaTranslatorMark2InfoControl() : base(false)
        {
            this.InitializeComponent();
            this.ApplyLocalization();
        }

        /// <summary>
        /// A new value that is not a NetworkDeviceInfoViewModel, such as null, leaves the previous
        /// layout as it was.
        /// </summary>
        private void AdaptableUserControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue is NetworkDeviceInfoViewModel networkDeviceInfo)
            {
                // A Properties object of any other type takes the else branch, just as redundancy
                // being off does.
                if (networkDeviceInfo.CurrentDevice.Properties is NetworkDevicePropertiesViewModel properties && properties.IsRedundancyEnabled)
                {
                    otherDeviceColumn.Width = new GridLength(STATUS_COLUMN_WIDTH);
                    roleRow.Height = new GridLength(ROLE_COLUMN_HEIGHT);
                    this.Height = DEFAULT_HEIGHT;

                    otherVirtualAddressTB.Visibility = Visibility.Visible;
                    otherUniqueIDTB.Visibility = Visibility.Visible;
                }
                else
                {
                    otherDeviceColumn.Width = new GridLength(0);
                    roleRow.Height = new GridLength(0);
                    // For example, 256 - 24 gives 232, so the height drops by exactly the row that
                    // was zeroed.
                    this.Height = DEFAULT_HEIGHT - ROLE_COLUMN_HEIGHT;
                    otherVirtualAddressTB.Visibility = Visibility.Collapsed;
                    otherUniqueIDTB.Visibility = Visibility.Collapsed;
                }
            }
        }

        protected override void AdaptUIToInteractionMode(InteractionMode interactionMode)
        {
        }

        protected override void ApplyLocalization()
        {
            deviceTB.Text = GettextHelper.Catalog.GetString("Device:");
            radioAddressTB.Text = GettextHelper.Catalog.GetString("Radio address:");
            uniqueIDTB.Text = GettextHelper.Catalog.GetString("Unique ID");
            tamperTB.Text = GettextHelper.Catalog.GetString("Tamper");
            generalFaultTB.Text = GettextHelper.Catalog.GetString("General fault");
            fatalFaultTB.Text = GettextHelper.Catalog.GetString("Fatal fault");
            psuFaultTB.Text = GettextHelper.Catalog.GetString("PSU mains fault");
            psuBatteryFaultTB.Text = GettextHelper.Catalog.GetString("PSU battery fault");
            // This is set whether or not redundancy is enabled, because the handler above changes
            // only sizes and visibility, never caption text.
            roleTB.Text = GettextHelper.Catalog.GetString("Role:");
        }
    }
}
