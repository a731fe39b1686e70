/*
 * Shows one of a fixed set of replace-device confirmation messages beside a dialog icon. The
 * constructor stores the message and icon choice, and SetIcon and ApplyLocalization then turn
 * those enum values into an image resource and translated text. The icon is fixed once the control
 * is built. The message can be switched later through OverwriteMessageID, which re-runs the same
 * text lookup.
 */
using GalraDor.TaurusConfigurator.Shared.View;
using static GalraDor.TaurusConfigurator.WPF.GettextHelper;
using System.Windows.Controls;

namespace GalraDor.TaurusConfigurator.WPF.View.Design.ReplaceDeviceWizardControls
{
    public partial class IconMessageControl : AdaptableUserControl
    {
        /// <summary>
        /// Not readonly because OverwriteMessageID replaces it after construction.
        /// </summary>
        private MessageID _messageID;
        private readonly MessageIcon _icon;

        /// <summary>
        /// Needed for XAML and designer use. It yields the "..." placeholder text and no icon.
        /// </summary>
        public IconMessageControl()
            : this(MessageID.None, MessageIcon.None)
        {
        }

        public IconMessageControl(MessageID messageID, MessageIcon icon)
            : base(false)
        {
            // Must run first, because it assigns the named elements iconImage and messageTextBlock
            // that SetIcon and ApplyLocalization write to.
            InitializeComponent();

            _messageID = messageID;
            _icon = icon;

            SetIcon();
            ApplyLocalization();
        }

        protected override void AdaptUIToInteractionMode(InteractionMode interactionMode)
        {
        }

        protected override void ApplyLocalization()
        {
            // Each case picks a gettext message id. The \n sequences become line breaks in the
            // TextBlock. The Coordinator and ChildDevice texts tell the user to press Finish,
            // while both Expander texts say Next.
            switch (_messageID)
            {
                case MessageID.CoordinatorConfirmation:
                    messageTextBlock.Text = Catalog.GetString("Are you sure you want to replace the current device?\nTo not compromise the system integrity, before replacing the current device it is needed to power off the device to replace.\nPlease press Finish when done or Cancel if you want to abort operation.");
                    break;

                case MessageID.ExpanderConfirmation:
                    messageTextBlock.Text = Catalog.GetString("Are you sure you want to replace the current device?\nTo not compromise the system integrity, before replacing the current device it is needed to power off the device to replace.\nPlease press Next when done or Cancel if you want to abort operation.");
                    break;

                case MessageID.ExpanderConfirmation_Mark2Warning:
                    messageTextBlock.Text = Catalog.GetString("Are you sure you want to replace the current device?\nTo not compromise the system integrity, before replacing the current device it is needed to power off the device to replace.\nBe sure that the expander have been set in legacy discovery mode before continue.\nPlease press Next when done or Cancel if you want to abort operation.");
                    break;

                case MessageID.ChildDeviceConfirmation:
                    messageTextBlock.Text = Catalog.GetString("Are you sure you want to replace the current device?\nTo not compromise the system integrity, before proceeding it is needed to power off the current device removing its batteries.\nPlease press Finish when done or Cancel if you want to abort operation.");
                    break;

                case MessageID.None:
                // Also catches enum values that have no case of their own, so every MessageID
                // yields some text.
                default:
                    messageTextBlock.Text = Catalog.GetString("...");
                    break;
            }
        }

        private void SetIcon()
        {
            switch (_icon)
            {
                case MessageIcon.Error:
                    // FindResource searches this control's resources and then its ancestors and
                    // application resources. It throws if the key is not found, and the cast
                    // assumes the resource is an ImageSource.
                    iconImage.Source = (System.Windows.Media.ImageSource)FindResource("Image_UI_Dialogs_Error");
                    break;

                case MessageIcon.Warning:
                    iconImage.Source = (System.Windows.Media.ImageSource)FindResource("Image_UI_Dialogs_Warning");
                    break;

                case MessageIcon.Question:
                    iconImage.Source = (System.Windows.Media.ImageSource)FindResource("Image_UI_Dialogs_Question");
                    break;

                case MessageIcon.Info:
                    iconImage.Source = (System.Windows.Media.ImageSource)FindResource("Image_UI_Dialogs_Info");
                    break;

                case MessageIcon.None:
                default:
                    // Clearing the source leaves the image element empty, so no icon is drawn.
                    iconImage.Source = null;
                    break;
            }
        }

        /// <summary>
        /// Sets the new id first, because ApplyLocalization reads _messageID to choose the text.
        /// </summary>
        public void OverwriteMessageID(MessageID messageID)
        {
            _messageID = messageID;
            ApplyLocalization();
        }
    }
}
