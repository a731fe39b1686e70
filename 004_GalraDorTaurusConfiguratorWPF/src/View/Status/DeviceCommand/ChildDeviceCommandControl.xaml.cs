/*
 * Sets up the command panel for a child device and fills every group box header and button caption
 * with text looked up through the gettext catalog. The constructor builds the XAML element tree
 * first and then applies the translated strings, so the named elements already exist when
 * ApplyLocalization writes to them.
 */
using GalraDor.TaurusConfigurator.Shared.View;

namespace GalraDor.TaurusConfigurator.WPF.View.Status.DeviceCommand
{
    /// <summary>
    /// Interaction logic for ChildDeviceCommandControl.xaml
    /// </summary>
    public partial class ChildDeviceCommandControl : AdaptableUserControl
    {
        #region Constructors

        public ChildDeviceCommandControl() : base(false)
        {
            InitializeComponent();

            // Runs after InitializeComponent because the named buttons and group boxes are only
            // created there; calling it earlier would touch fields that are still unset.
            ApplyLocalization();
        }

        #endregion Constructors

        #region Methods

        protected override void ApplyLocalization()
        {
            // One lookup of "General" serves both the reset-alarm and the physical-reset group
            // boxes, so the two headers always show the same translation.
            string generalHeader = GettextHelper.Catalog.GetString("General");
            resetAlarmGB.Header = generalHeader;
            physicalResetGB.Header = generalHeader;

            resetAlarmButton.Content = GettextHelper.Catalog.GetString("Reset alarm");
            physicalResetButton.Content = GettextHelper.Catalog.GetString("Physical Reset");
            setWULButton.Content = GettextHelper.Catalog.GetString("Set WUL mode");
            setOutputGB.Header = GettextHelper.Catalog.GetString("Set output");
            primaryONButton.Content = GettextHelper.Catalog.GetString("Primary ON");
            secondaryONButton.Content = GettextHelper.Catalog.GetString("Secondary ON");
            offButton.Content = GettextHelper.Catalog.GetString("OFF");
            inputGB.Header = GettextHelper.Catalog.GetString("Input");
            enterTestButton.Content = GettextHelper.Catalog.GetString("Enter test mode");
            exitTestButton.Content = GettextHelper.Catalog.GetString("Exit test mode");
            testGB.Header = GettextHelper.Catalog.GetString("Test");
            locationTestButton.Content = GettextHelper.Catalog.GetString("Location Test");
            LuminaryTestButton.Content = GettextHelper.Catalog.GetString("Luminary Test");
            ledsGB.Header = GettextHelper.Catalog.GetString("Led");
            greenLedBlinkButton.Content = GettextHelper.Catalog.GetString("Green led Blink");
            ledOffButton.Content = GettextHelper.Catalog.GetString("Led OFF");
        }

        #endregion Methods
    }
}
