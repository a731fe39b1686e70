/*
 * Immutable snapshot of background task progress: current step, maximum and an optional message,
 * with a debug assertion that current is at most maximum.
 */
using System.Diagnostics;

namespace GalraDor.TaurusConfigurator.Services
{
	public class BackgroundTaskProgress
	{
		public int Current { get; private set; }
		public int Maximum { get; private set; }
		public string Message { get; private set; }

		public BackgroundTaskProgress(int current, int maximum, string message = null)
		{
            Debug.Assert(current <= maximum);
			Current = current;
			Maximum = maximum;
			Message = message;
		}
	}
}
