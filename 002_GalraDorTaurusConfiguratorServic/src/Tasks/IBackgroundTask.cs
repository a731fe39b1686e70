/*
 * Handle for a long-running job: Execute returns an awaitable Task, Cancel asks it to stop, and
 * events report progress and termination.
 */
using System;
using System.Threading.Tasks;

namespace GalraDor.TaurusConfigurator.Services.Tasks
{
    public interface IBackgroundTask
    {
        string Title { get; }
        bool Success { get; }

        Task Execute();
        void Cancel();

        event EventHandler<BackgroundTaskProgress> ProgressChanged;
        event EventHandler Terminated;
    }
}
