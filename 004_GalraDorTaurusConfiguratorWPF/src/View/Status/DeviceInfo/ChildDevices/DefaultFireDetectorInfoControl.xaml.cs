/*
 * Shows the status and analog readings of a fire detector, with captions translated through the
 * gettext catalog. Whenever the data context changes to a fire-detector view model, the handler
 * reads the detector's operational subtype from its identifier. It shows only the grid rows that
 * subtype has readings for and hides the others by giving them zero height. It then shrinks the
 * control's Height by the height of each hidden row, so no empty space is left in the layout.
 */
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Shared.View;
using GalraDor.TaurusConfigurator.WPF.ViewModel.Status;
using System.Windows;

namespace GalraDor.TaurusConfigurator.WPF.View.Status.DeviceInfo.ChildDevices
{
    /// <summary>
    /// The Default Fire Detector Info Control
    /// </summary>
    public partial class DefaultFireDetectorInfoControl : AdaptableUserControl
    {
        /// <summary>
        /// Row height in device-independent pixels, used both to show a row and to work out how
        /// much height is removed when rows are hidden.
        /// </summary>
        private const double DEFAULT_ROW_HEIGHT = 24.0;

        /// <summary>
        /// Constructor
        /// </summary>
        public DefaultFireDetectorInfoControl() : base(false)
        {
            // InitializeComponent builds the TextBlocks and row definitions that ApplyLocalization
            // and the data-context handler write to, so it must come first.
            InitializeComponent();

            ApplyLocalization();
        }

        /// <summary>
        /// Apply localization
        /// </summary>
        protected override void ApplyLocalization()
        {
            deviceTB.Text = GettextHelper.Catalog.GetString("Device:");
            radioAddressTB.Text = GettextHelper.Catalog.GetString("Radio address:");
            uniqueIDTB.Text = GettextHelper.Catalog.GetString("Unique ID");
            linkQualityTB.Text = GettextHelper.Catalog.GetString("Link quality (last valid read):");
            radioEfficiencyTB.Text = GettextHelper.Catalog.GetString("Radio efficiency:");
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
            opticalValueTB.Text = GettextHelper.Catalog.GetString("Optical:");
            rorValueTB.Text = GettextHelper.Catalog.GetString("Rate of Rise:");
            thermalValueTB.Text = GettextHelper.Catalog.GetString("Thermal:");
            contaminationValueTB.Text = GettextHelper.Catalog.GetString("Contamination:");
        }

        /// <summary>
        /// Apply the mode
        /// </summary>
        /// <param name="interactionMode">interaction mode</param>
        protected override void AdaptUIToInteractionMode(InteractionMode interactionMode)
        {
            // Nothing to do
        }

        /// <summary>
        /// Handle UI on each changed data context
        /// </summary>
        /// <param name="sender">notification sender</param>
        /// <param name="e">event info</param>
        private void AdaptableUserControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Anything other than an AdaptableUserControl, and any view model that is not a
            // ChildDeviceInfoViewModel, leaves the layout as it is.
            AdaptableUserControl adaptableUserControl = sender as AdaptableUserControl;
            if (adaptableUserControl != null)
            {
                ChildDeviceInfoViewModel viewModel = adaptableUserControl.DataContext as ChildDeviceInfoViewModel;
                // The subtype cast below is only meaningful for fire detectors, so other device
                // types skip the whole row-sizing step.
                if (viewModel != null && DeviceIdentifierHelper.IsFireDetector(viewModel.CurrentDevice.Identifier))
                {
                    DeviceSubtype_FireDetector subtype_FireDetector = (DeviceSubtype_FireDetector)DeviceIdentifierHelper.GetDeviceSubtype_Operational(viewModel.CurrentDevice.Identifier);

                    // The new height starts from the control's current Height, and each group of
                    // hidden rows is subtracted from it.
                    double newHeight = Height;

                    // Contamination
                    if (subtype_FireDetector == DeviceSubtype_FireDetector.OpticalDetector ||
                        subtype_FireDetector == DeviceSubtype_FireDetector.MultiSensorDetector)
                    {
                        // Optical and multi-sensor detectors report contamination and an optical
                        // value, so these three rows keep their full height.
                        contaminationRow.Height = new GridLength(DEFAULT_ROW_HEIGHT);
                        opticalValueRow.Height = new GridLength(DEFAULT_ROW_HEIGHT);
                        contaminationValueRow.Height = new GridLength(DEFAULT_ROW_HEIGHT);
                    }
                    else
                    {
                        contaminationRow.Height = new GridLength(0);
                        opticalValueRow.Height = new GridLength(0);
                        contaminationValueRow.Height = new GridLength(0);
                        // Three rows are hidden, so 3 × 24 = 72 is taken off. A thermal static
                        // detector, for example, loses only these 72.
                        newHeight -= 3 * DEFAULT_ROW_HEIGHT;
                    }

                    // Thermal + RoR
                    if (subtype_FireDetector == DeviceSubtype_FireDetector.Thermal_Static ||
                        subtype_FireDetector == DeviceSubtype_FireDetector.Thermal_RoR ||
                        subtype_FireDetector == DeviceSubtype_FireDetector.Thermal_HT ||
                        subtype_FireDetector == DeviceSubtype_FireDetector.MultiSensorDetector)
                    {
                        // Thermal and multi-sensor types report a rate of rise and a temperature,
                        // so both rows stay visible.
                        rorValueRow.Height = new GridLength(DEFAULT_ROW_HEIGHT);
                        thermalValueRow.Height = new GridLength(DEFAULT_ROW_HEIGHT);
                    }
                    else
                    {
                        rorValueRow.Height = new GridLength(0);
                        thermalValueRow.Height = new GridLength(0);
                        // Two rows are hidden, so 48 is taken off. An optical detector loses 48 in
                        // total, a multi-sensor detector loses nothing, and a subtype that matches
                        // neither group loses 72 + 48 = 120.
                        newHeight -= 2 * DEFAULT_ROW_HEIGHT;
                    }

                    // Height is written once, after both groups have been checked, so the two
                    // reductions add together.
                    Height = newHeight;
                }
            }
        }
    }
}
