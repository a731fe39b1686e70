/*
 * Localizes the answer label and the send button of a child-device command parameter panel,
 * applying the gettext strings in the constructor right after InitializeComponent has created
 * those named elements.
 */
using GalraDor.TaurusConfigurator.Shared.View;

namespace GalraDor.TaurusConfigurator.WPF.View.Status.DeviceCommand
{
    /// <summary>
    /// Interaction logic for ChildDeviceCommandParameterControl.xaml
    /// </summary>
    public partial class ChildDeviceCommandParameterControl : AdaptableUserControl
    {
        #region Constructors

        public ChildDeviceCommandParameterControl() : base(false)
        {
            InitializeComponent();

            ApplyLocalization();
        }

        #endregion Constructors

        #region Methods

        protected override void ApplyLocalization()
        {
            // The colon is part of the catalog key, so each translation supplies its own
            // punctuation.
            answerLabel.Content = GettextHelper.Catalog.GetString("Answer:");
            sendButton.Content = GettextHelper.Catalog.GetString("Send");
        }

        #endregion Methods
    }
}
