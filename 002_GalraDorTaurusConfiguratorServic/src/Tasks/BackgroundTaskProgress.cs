/*
 * Immutable snapshot of a task's progress: a step count out of a maximum, with an optional
 * message.
 */
using System.Diagnostics;

namespace GalraDor.TaurusConfigurator.Services.Tasks
{
    public class BackgroundTaskProgress
    {
        public int Current { get; private set; }
        public int Maximum { get; private set; }
        public string Message { get; private set; }

        public BackgroundTaskProgress(int current, int maximum, string message = null)
        {
            // Checked only in debug builds; for example, step 2 of 4 passes.
            Debug.Assert(current <= maximum);

            Current = current;
            Maximum = maximum;
            Message = message;
        }
    }
}
