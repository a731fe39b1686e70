/*
 * Localizes the network-device command panel: its one group box header and two reset button
 * captions are set from the gettext catalog in the constructor, after InitializeComponent has
 * built the controls they belong to.
 */
using GalraDor.TaurusConfigurator.Shared.View;

namespace GalraDor.TaurusConfigurator.WPF.View.Status.DeviceCommand
{
    /// <summary>
    /// Interaction logic for NetworkDeviceCommandControl.xaml
    /// </summary>
    public partial class NetworkDeviceCommandControl : AdaptableUserControl
    {
        #region Constructors

        public NetworkDeviceCommandControl() : base(false)
        {
            InitializeComponent();

            ApplyLocalization();
        }

        #endregion Constructors

        #region Methods

        protected override void ApplyLocalization()
        {
            generalGB.Header = GettextHelper.Catalog.GetString("General");
            resetButton.Content = GettextHelper.Catalog.GetString("Reset");
            physicalResetButton.Content = GettextHelper.Catalog.GetString("Physical Reset");
        }

        #endregion Methods
    }
}
