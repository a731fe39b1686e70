/*
 * Shows a progress bar, a message and a cancel button for an IBackgroundTask. The constructor
 * subscribes to the task's progress, the Loaded handler runs the task and closes the dialog when
 * it finishes, and Cancel forwards to the task.
 */
using System.Windows;
using GalraDor.TaurusConfigurator.Services;
using GalraDor.TaurusConfigurator.Services.Tasks;

namespace GalraDor.TaurusConfigurator.WPF.View
{
    /// <summary>
    /// Interaction logic for BackgroundTaskProgressDialog.xaml
    /// </summary>
    public partial class BackgroundTaskProgressDialog : AdaptableDialog
    {
        private readonly IBackgroundTask _task;

        public BackgroundTaskProgressDialog(IBackgroundTask task = null)
        {
            this.InitializeComponent();
            // Runs before the task is attached, so the task's StartingMessage replaces the
            // localized placeholder text.
            this.ApplyLocalization();

            if (task != null)
            {
                // Track background task progress
                this._task = task;
                this._task.ProgressChanged += this.Task_ProgressChanged;
                // Initial status
                this.progressMessage.Text = this._task.StartingMessage;
            }
        }

        private void Task_ProgressChanged(object sender, BackgroundTaskProgress e)
        {
            // Maximum is set before Value because the progress bar clamps Value to the current
            // Maximum.
            this.progressBar.Maximum = e.Maximum;
            this.progressBar.Value = e.Current;
            this.progressMessage.Text = e.Message;
        }

        private async void Dialog_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // With no task the dialog closes as soon as it loads. Cancelling does not close it
            // directly; it closes when Execute returns.
            if (this._task != null)
                await this._task.Execute();
            this.Close();
        }
        private void CancelButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            this._task?.Cancel();
        }

        protected override void ApplyLocalization()
        {
            this.progressMessage.Text = GettextHelper.Catalog.GetString("Waiting...");
            this.cancelButton.Content = GettextHelper.Catalog.GetString("Cancel");
        }
    }
}
