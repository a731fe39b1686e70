using System;
using System.Collections.Generic;

namespace GalraDor.TaurusConfigurator.Services.Logging
{
	/// <summary>
	/// Open takes the file path, and Close ends use; being IDisposable, the reader can also be
	/// released through using. Network-device entries are selected by one expander byte, and
	/// child-device entries by an expander byte and a device byte. Range queries take int epoch
	/// bounds, while the ReadLast methods take a DateTime instead. The Process methods take no
	/// epoch arguments, so any range for them can come only from the processor's StartEpoch and
	/// EndEpoch. The common-epoch methods take an expected occurrence count rather than a device
	/// number.
	/// </summary>
	public interface ILogFileReader : IDisposable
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
		/// Reads the network device link quality entries.
		/// </summary>
		IEnumerable<NetworkDeviceLinkQualityLogEntry> ReadNetworkDeviceLinkQualityEntries(byte expanderNumber, int startEpoch, int endEpoch);
		/// <summary>
		/// Processes the network device link quality entries.
		/// </summary>
		/// <param name="expanderNumbers">The expander numbers.</param>
		/// <param name="processor">The processor.</param>
		void ProcessNetworkDeviceLinkQualityEntries(IEnumerable<byte> expanderNumbers, ILogEntryProcessor<NetworkDeviceLinkQualityLogEntry> processor);
		/// <summary>
		/// Reads the last network device link quality entries.
		/// </summary>
		/// <param name="expanderNumber">The expander number.</param>
		/// <param name="lastTimestamp">The last timestamp.</param>
		IEnumerable<NetworkDeviceLinkQualityLogEntry> ReadLastNetworkDeviceLinkQualityEntries(byte expanderNumber, DateTime lastTimestamp);
		/// <summary>
		/// Reads the last valid network device link quality common epoch.
		/// </summary>
		int ReadLastValidNetworkDeviceLinkQualityCommonEpoch(int expectedOccurrencies);
		/// <summary>
		/// Reads the last valid network device link quality epoch.
		/// </summary>
		/// <param name="expanderNumber">The expander number.</param>
		int ReadLastValidNetworkDeviceLinkQualityEpoch(byte expanderNumber);

		/// <summary>
		/// Reads the child device link quality entries.
		/// </summary>
		/// <param name="expanderNumber">The expander number.</param>
		/// <param name="deviceNumber">The device number.</param>
		/// <param name="startEpoch">The start epoch.</param>
		/// <param name="endEpoch">The end epoch.</param>
		IEnumerable<ChildDeviceLinkQualityLogEntry> ReadChildDeviceLinkQualityEntries(byte expanderNumber, byte deviceNumber, int startEpoch, int endEpoch);
		/// <summary>
		/// Reads the last child device link quality entries.
		/// </summary>
		/// <param name="expanderNumber">The expander number.</param>
		/// <param name="deviceNumber">The device number.</param>
		/// <param name="lastTimestamp">The last timestamp.</param>
		IEnumerable<ChildDeviceLinkQualityLogEntry> ReadLastChildDeviceLinkQualityEntries(byte expanderNumber, byte deviceNumber, DateTime lastTimestamp);
		/// <summary>
		/// Reads the last valid child device link quality common epoch.
		/// </summary>
		int ReadLastValidChildDeviceLinkQualityCommonEpoch(int expectedOccurrencies);
		/// <summary>
		/// Reads the last valid child device link quality epoch.
		/// </summary>
		/// <param name="expanderNumber">The expander number.</param>
		/// <param name="deviceNumber">The device number.</param>
		int ReadLastValidChildDeviceLinkQualityEpoch(byte expanderNumber, byte deviceNumber);

		/// <summary>
		/// Processes the network link quality entries.
		/// </summary>
		/// <param name="expanderNumbers">The expander numbers.</param>
		/// <param name="processor">The processor.</param>
		void ProcessNetworkLinkQualityEntries(IEnumerable<byte> expanderNumbers, ILogEntryProcessor<NetworkLinkQualityLogEntry> processor);
		/// <summary>
		/// Reads the last valid network link quality epoch.
		/// </summary>
		int ReadLastValidNetworkLinkQualityEpoch(int expectedOccurrencies);
	}
}
