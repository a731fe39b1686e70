/*
 * Declares a reader for link-quality records stored in a log file. A reader is opened on a path,
 * queried, then closed or disposed. It covers three record kinds: network, network-device and
 * child-device. Each kind offers some of these queries: the latest qualifying epoch, entries
 * within an epoch range, entries after a timestamp, or pushing matching entries into a processor.
 */
namespace GalraDor.TaurusConfigurator.Services.Logging
{
    using System;
    using System.Collections.Generic;

    public interface ILogFileReader : IDisposable
    {
        void Open(string logFilePath);
        void Close();

        /// <summary>
        /// expectedOccurrencies is the minimum number of records an epoch must hold before it
        /// counts as valid.
        /// </summary>
        int ReadLastValidNetworkLinkQualityEpoch(int expectedOccurrencies);
        /// <summary>
        /// The processor supplies the epoch range to read and receives each matching entry;
        /// expanderNumbers selects which expanders are included.
        /// </summary>
        void ProcessNetworkLinkQualityEntries(IEnumerable<byte> expanderNumbers, ILogEntryProcessor<NetworkLinkQualityLogEntry> processor);

        int ReadLastValidNetworkDeviceLinkQualityCommonEpoch(int expectedOccurrencies);
        int ReadLastValidNetworkDeviceLinkQualityEpoch(byte expanderNumber);
        IEnumerable<NetworkDeviceLinkQualityLogEntry> ReadNetworkDeviceLinkQualityEntries(byte expanderNumber, int startEpoch, int endEpoch);
        void ProcessNetworkDeviceLinkQualityEntries(IEnumerable<byte> expanderNumbers, ILogEntryProcessor<NetworkDeviceLinkQualityLogEntry> processor);
        IEnumerable<NetworkDeviceLinkQualityLogEntry> ReadLastNetworkDeviceLinkQualityEntries(byte expanderNumber, DateTime lastTimestamp);

        int ReadLastValidChildDeviceLinkQualityCommonEpoch(int expectedOccurrencies);
        int ReadLastValidChildDeviceLinkQualityEpoch(byte expanderNumber, byte deviceNumber);
        IEnumerable<ChildDeviceLinkQualityLogEntry> ReadChildDeviceLinkQualityEntries(byte expanderNumber, byte deviceNumber, int startEpoch, int endEpoch);
        IEnumerable<ChildDeviceLinkQualityLogEntry> ReadLastChildDeviceLinkQualityEntries(byte expanderNumber, byte deviceNumber, DateTime lastTimestamp);
    }
}
