using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using GalraDor.TaurusConfigurator.Data.ViewModels;
using GalraDor.TaurusConfigurator.Services;
using GalraDor.TaurusConfigurator.Services.Logging;
using GalraDor.TaurusConfigurator.WPF.ViewModel;

namespace GalraDor.TaurusConfigurator.WPF.ViewModel.Status.DeviceValues
{
  /// <summary>
  /// Class representing the value archive and view model for a child device.
  /// </summary>
  public class ChildDeviceValuesViewModel : DeviceValuesViewModel<ChildDeviceViewModel, ChildDeviceRSSISample, ChildDeviceBackgroundNoiseSample>
  {
    /// <summary>
    /// Initializes a new instance of the ChildDeviceValuesViewModel class.
    /// </summary>
    /// <param name="device">The child device to handle.</param>
    public ChildDeviceValuesViewModel(ChildDeviceViewModel device) : base(device)
    {
    }

    /// <summary>
    /// Reloads the data of this instance.
    /// </summary>
    protected override void ReloadData()
    {
      byte expanderNumber = Device.ExpanderNumber.Value;
      byte deviceNumber = Device.DeviceNumber.Value;

      // Read the last epoch from the log file.
      var currentEpoch = LogFileReader.ReadLastValidChildDeviceLinkQualityEpoch(expanderNumber, deviceNumber);
      // Loads at most Capacity epochs back and is clamped at epoch 0. Example: current epoch 50
      // and capacity 100 give start 0.
      var startEpoch = Math.Max(currentEpoch - Capacity, 0);

      // Read all available log entries from the log file into a list.
      var entries = LogFileReader.ReadChildDeviceLinkQualityEntries(expanderNumber, deviceNumber, startEpoch, currentEpoch);
      // The result of the reader is enumerated several times here: Count, both Select queries and
      // Max.
      if (entries.Count() > 0)
      {
        // The Select queries are deferred, so the conversion runs when AddRange enumerates them on
        // the UI thread.
        var rssiSamples = entries.Select(e => LogEntryHelper.ToRSSISample(e));
        var backgroundNoiseSamples = entries.Select(e => LogEntryHelper.ToBackgroundNoiseSample(e));

        // The sample collections are changed only on the UI thread, since they are presumably
        // bound to the view.
        PlatformServices.Dispatcher.InvokeOnUI(() =>
        {
          Stopwatch stopWatch = Stopwatch.StartNew();
          DeviceRSSISamples.AddRange(rssiSamples);
          BackgroundNoiseSamples.AddRange(backgroundNoiseSamples);
          stopWatch.Stop();
        });

        // LastTimestamp only moves when entries were read, so the next refresh reads on from the
        // newest entry loaded.
        LastTimestamp = entries.Max(e => e.Timestamp);
      }
    }

    /// <summary>
    /// Refreshes the data of this instance.
    /// </summary>
    protected override void RefreshData()
    {
      byte expanderNumber = Device.ExpanderNumber.Value;
      byte deviceNumber = Device.DeviceNumber.Value;

      // Read all available log entries of the selected device from the log file into a list.
      var entries = LogFileReader.ReadLastChildDeviceLinkQualityEntries(expanderNumber, deviceNumber, LastTimestamp);
      if (entries.Count() > 0)
      {
        PlatformServices.Dispatcher.InvokeOnUI(() =>
        {
          Stopwatch stopWatch = Stopwatch.StartNew();
          foreach (var entry in entries)
          {
            var rssiSample = LogEntryHelper.ToRSSISample(entry);
            DeviceRSSISamples.Add(rssiSample);

            var backgroundNoiseSample = LogEntryHelper.ToBackgroundNoiseSample(entry);
            BackgroundNoiseSamples.Add(backgroundNoiseSample);
          }
          stopWatch.Stop();
        });

        // Updated outside the UI call, so the next refresh starts after the newest entry of this
        // batch.
        LastTimestamp = entries.Max(e => e.Timestamp);
      }
    }
  }
}
