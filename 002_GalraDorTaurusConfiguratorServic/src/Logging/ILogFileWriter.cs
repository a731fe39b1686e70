using System;

namespace GalraDor.TaurusConfigurator.Services.Logging
{
	/// <summary>
	/// There is one write method per entry type, and ChildDeviceDataLogEntry is the only type here
	/// without link quality in its name. Both Close and Dispose are available to end use of the
	/// file.
	/// </summary>
	public interface ILogFileWriter : IDisposable
	{
		/// <summary>
		/// Opens the specified log file path.
		/// </summary>
		/// <param name="logFilePath">The log file path.</param>
		void Open(string logFilePath);

		/// <summary>
		/// Closes this instance.
		/// </summary>
		void Close();

		/// <summary>
		/// Writes the network device link quality entry.
		/// </summary>
		/// <param name="entry">The entry.</param>
		void WriteNetworkDeviceLinkQualityEntry(NetworkDeviceLinkQualityLogEntry entry);

		/// <summary>
		/// Writes the child device link quality entry.
		/// </summary>
		/// <param name="entry">The entry.</param>
		void WriteChildDeviceLinkQualityEntry(ChildDeviceLinkQualityLogEntry entry);

		/// <summary>
		/// Writes the child device data entry.
		/// </summary>
		/// <param name="entry">The entry.</param>
		void WriteChildDeviceDataEntry(ChildDeviceDataLogEntry entry);

		/// <summary>
		/// Writes the network link quality entry.
		/// </summary>
		/// <param name="entry">The entry.</param>
		void WriteNetworkLinkQualityEntry(NetworkLinkQualityLogEntry entry);
	}
}
