/*
 * Code-behind for a fire detector status panel that fills its labels with translated text and
 * resizes its grid to suit the detector being shown. When the data context changes to a
 * child-device view model whose current device is a fire detector, the handler checks the
 * detector's identifier against two fixed sets. One set decides whether the contamination rows are
 * shown, and the other decides whether the rate-of-rise and thermal rows are shown. Each hidden
 * group of rows is taken off the control's total height, so the panel shrinks rather than leaving
 * blank space.
 */
using GalraDor.TaurusConfigurator.Data.ViewModels.ChildDevices.FireDetectors;
using GalraDor.TaurusConfigurator.WPF.ViewModel.Status;
using System.Windows;
using GalraDor.TaurusConfigurator.Shared.View;

namespace GalraDor.TaurusConfigurator.WPF.View.Status.DeviceInfo.ChildDevices
{

    /// <summary>
    /// Interaction logic for FireDetectorControl.xaml
    /// </summary>
    public partial class FireDetectorControl : AdaptableUserControl
    {
        private const double DEFAULT_GRID_HEIGHT = 306d;
        private const double DEFAULT_STATUS_ROW_HEIGHT = 220d;
        private const double DEFAULT_ROW_HEIGHT = 20;


        public FireDetectorControl() : base(false)
        {
            InitializeComponent();
            ApplyLocalization();
        }

        protected override void AdaptUIToInteractionMode(InteractionMode interactionMode)
        {

        }


        private void AdaptableUserControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Any other data context or device type leaves the row heights and control height as
            // they were last set.
            if (sender is AdaptableUserControl control
                && control.DataContext is ChildDeviceInfoViewModel vm
                && vm.CurrentDevice is FireDetectorViewModel fireDetector)
            {
                // Worked heights: an identifier in both sets (196611) keeps 306. One only in the
                // second set (e.g. 197125) gives 306 - 60 = 246. One only in the first set
                // (196609) gives 306 - 40 = 266, and one in neither gives 206.
                var height = DEFAULT_GRID_HEIGHT;
                if ((int)fireDetector.Identifier == 196609 || (int)fireDetector.Identifier == 196611)
                {
                    contaminationFaultRow.Visibility = Visibility.Visible;
                    statusRow.Height = new GridLength(DEFAULT_STATUS_ROW_HEIGHT);
                    opticalValueRow.Height = new GridLength(DEFAULT_ROW_HEIGHT);
                    contaminationValueRow.Height = new GridLength(DEFAULT_ROW_HEIGHT);
                }
                else
                {
                    contaminationFaultRow.Visibility = Visibility.Collapsed;
                    // The status row drops to 200 because the contamination fault line inside it
                    // is collapsed, and the two analog rows are zeroed; together these make up the
                    // 60 subtracted below.
                    statusRow.Height = new GridLength(220 - DEFAULT_ROW_HEIGHT);
                    opticalValueRow.Height = new GridLength(0);
                    contaminationValueRow.Height = new GridLength(0);
                    height -= 60;
                }
                if ((int)fireDetector.Identifier == 197127 || (int)fireDetector.Identifier == 197125 || (int)fireDetector.Identifier == 197126 || (int)fireDetector.Identifier == 196611)
                {
                    rorValueRow.Height = new GridLength(DEFAULT_ROW_HEIGHT);
                    thermalValueRow.Height = new GridLength(DEFAULT_ROW_HEIGHT);
                }
                else
                {
                    // Zeroing both rows removes 2 × 20, which matches the 40 subtracted from the
                    // height.
                    rorValueRow.Height = new GridLength(0);
                    thermalValueRow.Height = new GridLength(0);
                    height -= 40;
                }
                control.Height = height;
            }
        }

        protected override void ApplyLocalization()
        {
            statusTB.Text = GettextHelper.Catalog.GetString("Status");
            alarmTB.Text = GettextHelper.Catalog.GetString("Alarm");
            tamperTB.Text = GettextHelper.Catalog.GetString("Tamper");
            faultTB.Text = GettextHelper.Catalog.GetString("Fault");
            batteryATB.Text = GettextHelper.Catalog.GetString("Battery A");
            batteryBTB.Text = GettextHelper.Catalog.GetString("Battery B");
            linkTB.Text = GettextHelper.Catalog.GetString("Link");
            substitutionAttemptTB.Text = GettextHelper.Catalog.GetString("Substitution Attempt");
            generalFaultTB.Text = GettextHelper.Catalog.GetString("General Fault");
            contaminationTB.Text = GettextHelper.Catalog.GetString("Contamination");
            analogValuesTB.Text = GettextHelper.Catalog.GetString("Analog values:");

            avOpticalTB.Text = GettextHelper.Catalog.GetString("Optical:");
            avRorTB.Text = GettextHelper.Catalog.GetString("Rate of Rise:");
            avThermalTB.Text = GettextHelper.Catalog.GetString("Thermal:");
            avContaminationTB.Text = GettextHelper.Catalog.GetString("Contamination:");
        }
    }
}
