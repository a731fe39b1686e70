using System;

namespace GalraDor.TaurusConfigurator.WPF.ViewModel.Status.DeviceValues
{
  /// <summary>
  /// Class representing a value sample of background noise for a child device.
  /// </summary>
  public class ChildDeviceBackgroundNoiseSample : Sample
  {
    /// <summary>
    /// Gets the background noise value of the channel A, in dB.
    /// </summary>
    public double ChannelA { get; private set; }

    /// <summary>
    /// Gets the background noise value of the channel B, in dB.
    /// </summary>
    public double ChannelB { get; private set; }

    /// <summary>
    /// Initializes a new instance of the ChildDeviceBackgroundNoiseSample.
    /// </summary>
    /// <param name="timestamp">The sample date and time.</param>
    /// <param name="channelA">The background noise value of the channel A, in dB.</param>
    /// <param name="channelB">The background noise value of the channel B, in dB.</param>
    public ChildDeviceBackgroundNoiseSample(DateTime timestamp, double channelA, double channelB)
      : base(timestamp)
    {
      // Values in dB; NaN stands for a missing reading.
      ChannelA = channelA;
      ChannelB = channelB;
    }

    /// <summary>
    /// Initializes a new instance of the ChildDeviceBackgroundNoiseSample.
    /// </summary>
    /// <param name="timestamp">The sample date and time.</param>
    public ChildDeviceBackgroundNoiseSample(DateTime timestamp) : base(timestamp)
    {
      // NaN marks a sample with no reading, so it stays apart from a real 0 dB value.
      ChannelA = double.NaN; // no value
      ChannelB = double.NaN; // no value
    }
  }

  /// <summary>
  /// Class representing a sample of RSSI value for a child device.
  /// </summary>
  public class ChildDeviceRSSISample : Sample
  {
    /// <summary>
    /// Gets the RSSI value of the child device, in dB.
    /// </summary>
    public double Value { get; private set; }

    /// <summary>
    /// Initializes a new instance of the ChildDeviceRSSISample.
    /// </summary>
    /// <param name="timestamp">The sample date and time.</param>
    /// <param name="value">The RSSI value of the child device, in dB.</param>
    public ChildDeviceRSSISample(DateTime timestamp, double value) : base(timestamp)
    {
      Value = value;
    }

    /// <summary>
    /// Initializes a new instance of the ChildDeviceRSSISample.
    /// </summary>
    /// <param name="timestamp">The sample date and time.</param>
    public ChildDeviceRSSISample(DateTime timestamp) : base(timestamp)
    {
      // NaN marks a sample without an RSSI reading, so it stays apart from a real 0 dB value.
      Value = double.NaN; // no value
    }
  }
}
