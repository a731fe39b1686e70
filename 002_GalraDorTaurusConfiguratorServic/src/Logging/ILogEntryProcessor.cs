/*
 * Handles typed log entries one at a time and exposes a start and end epoch.
 */
namespace GalraDor.TaurusConfigurator.Services.Logging
{
	public interface ILogEntryProcessor<T> where T : LogEntry
	{
		int StartEpoch { get; }
		int EndEpoch { get; }

		void ProcessEntry(T entry);
	}
}
