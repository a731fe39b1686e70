/*
 * Factory methods for Syncfusion WizardPage objects used in the replace-device wizard. The warning
 * and question pages differ only in the icon given to their IconMessageControl, which takes a
 * MessageID. The message page takes ready-made text instead.
 */
using static GalraDor.TaurusConfigurator.WPF.GettextHelper;
using Syncfusion.Windows.Tools.Controls;
using System.Windows;
using System.Windows.Controls;

namespace GalraDor.TaurusConfigurator.WPF.View.Design.ReplaceDeviceWizardControls
{
    internal static class WizardPageHelper
    {
        public static WizardPage CreateWarningPage
            (string pageName, MessageID messageID, string title, string description = "...")
        {
            WizardPage wizardPage = new WizardPage
            {
                Name = pageName,
                Title = title,
                Description = description,
                Content = new IconMessageControl(messageID, MessageIcon.Warning),
            };

            return wizardPage;
        }

        /// <summary>
        /// Same as CreateWarningPage except for the question icon.
        /// </summary>
        public static WizardPage CreateQuestionPage
            (string pageName, MessageID messageID, string title, string description = "...")
        {
            WizardPage wizardPage = new WizardPage
            {
                Name = pageName,
                Title = title,
                Description = description,
                Content = new IconMessageControl(messageID, MessageIcon.Question),
            };

            return wizardPage;
        }

        /// <summary>
        /// Use this when the text is not one of the MessageID cases. The caller must pass
        /// already-translated text, since it is shown as given. Wrapping keeps long messages within
        /// the page width.
        /// </summary>
        public static WizardPage CreateMessagePage
            (string pageName, string message, string title, string description = "...")
        {
            WizardPage wizardPage = new WizardPage
            {
                Name = pageName,
                Title = title,
                Description = description,
                Content = new TextBlock
                {
                    Text = message,
                    TextWrapping = TextWrapping.Wrap,
                }
            };

            return wizardPage;
        }
    }
}
