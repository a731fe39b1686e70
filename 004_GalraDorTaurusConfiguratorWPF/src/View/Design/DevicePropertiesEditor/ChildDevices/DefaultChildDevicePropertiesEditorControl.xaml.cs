/*
 * Sizes and localizes a child device properties editor. Label texts are set once, at construction,
 * from the gettext Catalog. Each data context change recomputes the height from 270. It first
 * restores the FCP zone number and LED rows to full height. For a
 * ChildDevicePropertiesEditorViewModel with a current device, it then collapses the zone row, and
 * also the LED row under an Evmeria coordinator, subtracting each collapsed row.
 */
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Data.ViewModels;
using GalraDor.TaurusConfigurator.Shared.View;
using GalraDor.TaurusConfigurator.WPF.ViewModel;
using GalraDor.TaurusConfigurator.WPF.ViewModel.Design;
using System.Windows;
using static GalraDor.TaurusConfigurator.WPF.GettextHelper;

namespace GalraDor.TaurusConfigurator.WPF.View.Design.DevicePropertiesEditor.ChildDevices
{
    /// <summary>
    /// The default child device properties editor control.
    /// </summary>
    public partial class DefaultChildDevicePropertiesEditorControl : AdaptableUserControl
    {
        /// <summary>
        /// Full control height with every row shown; collapsed rows are subtracted from it.
        /// </summary>
        private const int DEFAULT_HEIGHT = 270;
        /// <summary>
        /// Height of the FCP zone number row, restored on each data context change.
        /// </summary>
        private const int DEFAULT_ROW_HEIGHT = 24;
        private const int DEFAULT_CHECKBOX_HEIGHT = 20;
        /// <summary>
        /// LED row height; collapsing that row takes 38 off the total.
        /// </summary>
        private const int DEFAULT_LED_ROW_HEIGHT = 38;

        private readonly DesignViewModel _designVM;

        /// <summary>
        /// Initializes a new instance of the <see cref="DefaultChildDevicePropertiesEditorControl"/> class.
        /// </summary>
        public DefaultChildDevicePropertiesEditorControl() : base(false)
        {
            // Must run before ApplyLocalization, which writes to the named elements created here.
            InitializeComponent();

            ApplyLocalization();

            // FindResource throws if no "Locator" resource is reachable, and the cast expects a
            // ViewModelLocator.
            var locator = (ViewModelLocator)FindResource("Locator");
            _designVM = locator.Design;
        }

        #region Events

        #endregion Events

        #region Methods

        /// <summary>
        /// Adapts User Interface to current InteractionMode
        /// </summary>
        /// <param name="interactionMode">The interaction mode.</param>
        protected override void AdaptUIToInteractionMode(InteractionMode interactionMode)
        {
        }

        private void UserControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Both rows are reset before any check, so a collapse for one device does not carry
            // over to the next; any other or null context yields 270 with both rows shown.
            int newHeight = DEFAULT_HEIGHT;
            fcpZoneNumberRow.Height = new GridLength(DEFAULT_ROW_HEIGHT);
            ledRow.Height = new GridLength(DEFAULT_LED_ROW_HEIGHT);
            // The type pattern also rejects a null NewValue.
            if (e.NewValue is ChildDevicePropertiesEditorViewModel viewModel && viewModel.CurrentDevice != null)
            {
                // Any current device hides the zone number row, leaving 246 before the LED check.
                fcpZoneNumberRow.Height = new GridLength(0);
                newHeight -= DEFAULT_ROW_HEIGHT;

                // The LED row hides only for an Evmeria coordinator: 270 - 24 - 38 = 208; otherwise
                // 270 - 24 = 246.
                if (viewModel.Coordinator != null && DeviceIdentifierHelper.IsCoordinator_Evmeria(viewModel.Coordinator.Identifier))
                {
                    ledRow.Height = new GridLength(0);
                    newHeight -= DEFAULT_LED_ROW_HEIGHT;
                }
            }

            // The computed total becomes the control's fixed height.
            Height = newHeight;
        }

        /// <summary>
        /// Applies the localization.
        /// </summary>
        protected override void ApplyLocalization()
        {
            // The English literals are the gettext lookup keys, so editing one changes which
            // translation is found.
            deviceTextBlock.Text = Catalog.GetString("Device:");
            noteTextBlock.Text = Catalog.GetString("Note:");
            radioAddrTextBlock.Text = Catalog.GetString("Radio address:");
            uniqueIDTextBlock.Text = Catalog.GetString("Unique ID");
            fcpZoneNumberLabel.Text = Catalog.GetString("FCP zone number:");

            fwVersionLabel.Text = Catalog.GetString("Firmware version:");
            productionLotLabel.Text = Catalog.GetString("Production lot:");
            ledLabel.Text = Catalog.GetString("LED:");

            // These two are content controls, so they take Content instead of Text.
            faultLabel.Content = Catalog.GetString("Fault");
            communicationLabel.Content = Catalog.GetString("Communication");
        }

        #endregion Methods
    }
}
