using System;
using System.Collections.Generic;
using System.Linq;
using GalraDor.TaurusConfigurator.Services;
using GalraDor.TaurusConfigurator.Services.Logging;

namespace GalraDor.TaurusConfigurator.WPF.ViewModel.Status.DeviceValues
{
  /// <summary>
  /// Converts raw log entries into samples, mapping the NoValue marker and null fields to NaN.
  /// </summary>
  internal static class LogEntryHelper
  {
    /// <summary>
    /// Value of a log entry field that holds no value.
    /// </summary>
    internal const sbyte NoValue = -128;

    /// <summary>
    /// Converts a network device link quality log entry to an RSSI sample.
    /// </summary>
    /// <param name="entry">The log entry to convert.</param>
    /// <returns>The converted RSSI sample.</returns>
    public static NetworkDeviceRSSISample ToRSSISample(this NetworkDeviceLinkQualityLogEntry entry)
    {
      double rssiPrimaryPath = double.NaN;
      // A null field and the NoValue marker are both treated as missing and become NaN.
      if (entry.RSSI_PrimaryPath is not null && entry.RSSI_PrimaryPath.Value != NoValue)
      {
        rssiPrimaryPath = entry.RSSI_PrimaryPath.Value;
      }
      double rssiSecondaryPath = double.NaN;
      if (entry.RSSI_SecondaryPath is not null && entry.RSSI_SecondaryPath.Value != NoValue)
      {
        rssiSecondaryPath = entry.RSSI_SecondaryPath.Value;
      }
      var sample = new NetworkDeviceRSSISample(entry.Timestamp, rssiPrimaryPath, rssiSecondaryPath);
      return sample;
    }

    /// <summary>
    /// Converts a network device link quality log entry to a background noise sample.
    /// </summary>
    /// <param name="entry">The log entry to convert.</param>
    /// <returns>The converted background noise sample.</returns>
    public static NetworkDeviceBackgroundNoiseSample ToBackgroundNoiseSample(this NetworkDeviceLinkQualityLogEntry entry)
    {
      // Each channel is checked on its own, so one missing channel does not hide the others.
      double noiseNetworkChannelA = (entry.BackgroundNoise_NetworkChannelA != NoValue) ? entry.BackgroundNoise_NetworkChannelA : double.NaN;
      double noiseNetworkChannelB = (entry.BackgroundNoise_NetworkChannelB != NoValue) ? entry.BackgroundNoise_NetworkChannelB : double.NaN;
      double noiseFieldChannelA = (entry.BackgroundNoise_FieldChannelA != NoValue) ? entry.BackgroundNoise_FieldChannelA : double.NaN;
      double noiseFieldChannelB = (entry.BackgroundNoise_FieldChannelB != NoValue) ? entry.BackgroundNoise_FieldChannelB : double.NaN;
      var sample = new NetworkDeviceBackgroundNoiseSample(entry.Timestamp, noiseNetworkChannelA, noiseNetworkChannelB, noiseFieldChannelA, noiseFieldChannelB);
      return sample;
    }

    /// <summary>
    /// Converts a child device link quality log entry to an RSSI sample.
    /// </summary>
    /// <param name="entry">The log entry to convert.</param>
    /// <returns>The converted RSSI sample.</returns>
    public static ChildDeviceRSSISample ToRSSISample(this ChildDeviceLinkQualityLogEntry entry)
    {
      // Example: an RSSI of -70 gives -70.0, while -128 gives NaN.
      double rssi = (entry.RSSI != NoValue) ? entry.RSSI : double.NaN;
      var sample = new ChildDeviceRSSISample(entry.Timestamp, rssi);
      return sample;
    }

    /// <summary>
    /// Converts a child device link quality log entry to a background noise sample.
    /// </summary>
    /// <param name="entry">The log entry to convert.</param>
    /// <returns>The converted background noise sample.</returns>
    public static ChildDeviceBackgroundNoiseSample ToBackgroundNoiseSample(this ChildDeviceLinkQualityLogEntry entry)
    {
      double noiseFieldChannelA = (entry.BackgroundNoise_ChannelA != NoValue) ? entry.BackgroundNoise_ChannelA : double.NaN;
      double noiseFieldChannelB = (entry.BackgroundNoise_ChannelB != NoValue) ? entry.BackgroundNoise_ChannelB : double.NaN;
      var sample = new ChildDeviceBackgroundNoiseSample(entry.Timestamp, noiseFieldChannelA, noiseFieldChannelB);
      return sample;
    }
  }

  /// <summary>
  /// Abstract class to process log entries of type <typeparamref name="TEntry"/>.
  /// </summary>
  internal abstract class LogEntryProcessor<TEntry, TSample> : ILogEntryProcessor<TEntry>
    where TEntry : LogEntry
    where TSample : Sample
  {
    #region Private fields

    /// <summary>
    /// One slot per epoch: index = epoch - StartEpoch. Slots with no entry stay null.
    /// </summary>
    protected TSample[] _samples;

    #endregion

    #region ILogEntryProcessor<TEntry> implementation

    /// <summary>
    /// Process a log entry.
    /// </summary>
    /// <param name="entry">The log entry to process.</param>
    public abstract void ProcessEntry(TEntry entry);

    #endregion

    /// <summary>
    /// Gets the first epoch to be included in process (index 0 of the processing array).
    /// </summary>
    public int StartEpoch { get; private set; }

    /// <summary>
    /// Gets the last epoch to be included in process (last element of the processing array).
    /// </summary>
    public int EndEpoch { get; private set; }

    /// <summary>
    /// Initializes a new instance of the LogEntryProcessor class.
    /// </summary>
    /// <param name="startEpoch">The first epoch to be included in process (index 0 of the processing array).</param>
    /// <param name="endEpoch">The last epoch to be included in process (last element of the processing array).</param>
    public LogEntryProcessor(int startEpoch, int endEpoch)
    {
      SetInterval(startEpoch, endEpoch);
    }

    /// <summary>
    /// Sets the epoch interval to be processed.
    /// </summary>
    /// <param name="startEpoch">The first epoch to be included in process (index 0 of the processing array).</param>
    /// <param name="endEpoch">The last epoch to be included in process (last element of the processing array).</param>
    public void SetInterval(int startEpoch, int endEpoch)
    {
      // Both ends are inclusive. Example: epochs 10 to 14 give 5 slots. When endEpoch is below
      // startEpoch the length is negative and the array cannot be created.
      var arrayLength = endEpoch+1 - startEpoch;
      // Setting a new interval throws away every sample collected so far.
      _samples = (TSample[])Array.CreateInstance(typeof(TSample), arrayLength);
      StartEpoch = startEpoch;
      EndEpoch = endEpoch;
    }

    /// <summary>
    /// Gets the results of this log entry processor.
    /// </summary>
    /// <returns>Results.</returns>
    public IEnumerable<TSample> GetResults() => _samples.Where(s => s is not null);
  }

  /// <summary>
  /// Class representing a value sample of background noise for a network device.
  /// </summary>
  public class NetworkDeviceBackgroundNoiseSample : Sample
  {
    /// <summary>
    /// Gets the network channel background noise value of the channel A, in dB.
    /// </summary>
    public double NetworkChannelA { get; private set; }

    /// <summary>
    /// Gets the network channel background noise value of the channel B, in dB.
    /// </summary>
    public double NetworkChannelB { get; private set; }

    /// <summary>
    /// Gets the field channel background noise value of the channel A, in dB.
    /// </summary>
    public double FieldChannelA { get; private set; }

    /// <summary>
    /// Gets the field channel background noise value of the channel B, in dB.
    /// </summary>
    public double FieldChannelB { get; private set; }

    public NetworkDeviceBackgroundNoiseSample(DateTime timestamp, double networkChannelA, double networkChannelB, double fieldChannelA, double fieldChannelB)
      : base(timestamp)
    {
      NetworkChannelA = networkChannelA;
      NetworkChannelB = networkChannelB;
      FieldChannelA = fieldChannelA;
      FieldChannelB = fieldChannelB;
    }

    public NetworkDeviceBackgroundNoiseSample(DateTime timestamp) : base(timestamp)
    {
      NetworkChannelA = double.NaN; // no value
      NetworkChannelB = double.NaN; // no value
      FieldChannelA = double.NaN; // no value
      FieldChannelB = double.NaN; // no value
    }
  }

  /// <summary>
  /// Implements the network device log entry processor.
  /// </summary>
  /// <remarks>
  /// Initializes a new instance of the class <see cref="NetworkDeviceLogEntryProcessor"/>.
  /// </remarks>
  /// <param name="map">Sample map</param>
  /// <param name="startEpoch">The first epoch to be included in process (index 0 of the processing array).</param>
  /// <param name="endEpoch">The last epoch to be included in process (last element of the processing array).</param>
  internal class NetworkDeviceLogEntryProcessor(
    NetworkDeviceSampleMap map,
    int startEpoch,
    int endEpoch)
    : LogEntryProcessor<NetworkDeviceLinkQualityLogEntry, NetworkValuesSample>(startEpoch, endEpoch)
  {
    #region Private fields

    /// <summary>
    /// The sample map of sample indexes.
    /// </summary>
    private readonly NetworkDeviceSampleMap _map = map ?? throw new ArgumentNullException(nameof(map));
    private readonly DebugUtilities _dbgUtils = new("NetworkDeviceLogEntryProcessor");

    #endregion

    #region LogEntryProcessor<TEntry> implementation

    /// <summary>
    /// Process a log entry.
    /// </summary>
    /// <param name="entry">The log entry to process.</param>
    public override void ProcessEntry(NetworkDeviceLinkQualityLogEntry entry)
    {
      // An epoch outside StartEpoch..EndEpoch gives an index out of range and throws.
      int index = entry.Epoch - StartEpoch;
      var sample = _samples[index];
      if (sample is null)
      {
        // The first entry of an epoch fixes the timestamp of the shared sample; entries of other
        // devices in the same epoch fill further indexes of it.
        sample = new NetworkValuesSample(entry.Timestamp);
        _samples[index] = sample;
      }
      // Entries of devices that are not in the map still create the epoch sample, but no values
      // are written into it.
      var mapItem = _map.TryGet(entry.ExpanderNumber);
      if (mapItem is not null)
      {
        double backgroundNoiseA = (entry.BackgroundNoise_NetworkChannelA != LogEntryHelper.NoValue) ? entry.BackgroundNoise_NetworkChannelA : double.NaN;
        double backgroundNoiseB = (entry.BackgroundNoise_NetworkChannelB != LogEntryHelper.NoValue) ? entry.BackgroundNoise_NetworkChannelB : double.NaN;
        sample[mapItem.IndexA] = backgroundNoiseA;
        sample[mapItem.IndexB] = backgroundNoiseB;
      }
    }

    #endregion
  }

  /// <summary>
  /// Implements a map used to store sample indexes for network devices.
  /// This class keeps track of the indexes of the values which an instance of <see cref="NetworkValuesSample"/>
  /// should have for a network device with a given expander number.
  /// </summary>
  internal class NetworkDeviceSampleMap : NetworkValuesSampleMap
  {
    /// <summary>
    /// Holds the number / sample index mapping of network devices.
    /// </summary>
    private readonly Dictionary<byte, Item> _dictionary;

    /// <summary>
    /// Initializes a new instance of the class <see cref="NetworkDeviceSampleMap"/>.
    /// </summary>
    public NetworkDeviceSampleMap()
    {
      _dictionary = [];
    }

    /// <summary>
    /// Tries to allocate sample indexes to hold the values of a network device 
    /// to be added to the map. 
    /// </summary>
    /// <param name="number">Expander number</param>
    /// <returns>Map item or null if no indexes could be allocated</returns>
    public Item TryAdd(byte number)
    {
      Item result = null;

      // Two indexes are needed per device: one for channel A and one for channel B.
      int? indexA = TryAllocateIndex();
      int? indexB = TryAllocateIndex();

      // When only one index was allocated it is not released here, and null is returned.
      if (indexA.HasValue && indexB.HasValue)
      {
        string fieldNameA = NetworkValuesSample.GetPropertyName(indexA.Value);
        string fieldNameB = NetworkValuesSample.GetPropertyName(indexB.Value);
        result = new Item(fieldNameA, fieldNameB, indexA.Value, indexB.Value);
        // Dictionary.Add throws for an expander number that is already in the map.
        _dictionary.Add(number, result);
      }

      return result;
    }

    /// <summary>
    /// Removes the network device indicated by a given expander number,
    /// releases its sample indexes and returns a value indicating if the device
    /// was found or not.
    /// </summary>
    /// <param name="number">Expander number</param>
    /// <returns>True if the value is found, false otherwise.</returns>
    public bool TryRemove(byte number)
    {
      bool result = false;

      if (_dictionary.ContainsKey(number))
      {
        var item = _dictionary[number];
        // Both indexes are released after removal so that later TryAdd calls can reuse them.
        _dictionary.Remove(number);
        ReleaseIndex(item.IndexA);
        ReleaseIndex(item.IndexB);
        result = true;
      }

      return result;
    }

    /// <summary>
    /// Tries to get the map item of the network device indicated by a 
    /// given expander number.
    /// </summary>
    /// <param name="number">Expander number</param>
    /// <returns>Map item or null if the device is not included</returns>
    public Item TryGet(byte number)
    {
      Item result = null;

      if (_dictionary.ContainsKey(number))
      {
        result = _dictionary[number];
      }

      return result;
    }

    /// <summary>
    /// Clears the map.
    /// </summary>
    public void Clear()
    {
      foreach (var item in _dictionary.Values)
      {
        ReleaseIndex(item.IndexA);
        ReleaseIndex(item.IndexB);
      }
      _dictionary.Clear();
    }

    /// <summary>
    /// Get a string representation of the current instance of the class.
    /// </summary>
    /// <returns>String representation</returns>
    public override string ToString()
    {
      var builder = new System.Text.StringBuilder();

      builder.Append("NetworkDeviceSampleMap: { ");
      foreach (var num in _dictionary.Keys)
      {
        builder.Append($"{num}={_dictionary[num]} ");
      }
      builder.Append("}");

      return builder.ToString();
    }

    /// <summary>
    /// Represents an item of the map.
    /// </summary>
    public class Item
    {
      public string PropertyNameA { get; private set; }
      public string PropertyNameB { get; private set; }
      public int IndexA { get; private set; }
      public int IndexB { get; private set; }
      public Item(string propertyNameA, string propertyNameB, int indexA, int indexB)
      {
        PropertyNameA = propertyNameA;
        PropertyNameB = propertyNameB;
        IndexA = indexA;
        IndexB = indexB;
      }

      /// <summary>
      /// Get a string representation of the current instance of the class.
      /// </summary>
      /// <returns>String representation</returns>
      public override string ToString() => $"{PropertyNameA}/{PropertyNameB} @{IndexA}/{IndexB}";
    }
  }
}
