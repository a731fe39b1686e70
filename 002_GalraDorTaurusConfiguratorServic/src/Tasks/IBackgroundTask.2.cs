/*
 * Declares a cancellable background task that runs through Execute, reports progress, connection
 * and termination through events, and exposes its state as a TaskState byte: Idle, Connected or
 * Terminated.
 */
using System;
using System.Threading.Tasks;

namespace GalraDor.TaurusConfigurator.Services.Tasks
{
	/// <summary>
	/// Background task interface.
	/// </summary>
	public interface IBackgroundTask
    {
		string Title { get; }
		string StartingMessage { get; }
		bool Success { get; }
		TaskState State { get; }

		Task Execute();

		void Cancel();

		event EventHandler<BackgroundTaskProgress> ProgressChanged;

		event EventHandler Connected;

		event EventHandler Terminated;
    }

	public enum TaskState : byte
	{
		Idle = 0, Connected, Terminated,
	}
}
