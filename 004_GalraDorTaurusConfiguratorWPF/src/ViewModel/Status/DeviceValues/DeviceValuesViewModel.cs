/*
 * Keeps two time-stamped sample series for one device, a received-signal series and a
 * background-noise series, and fills them from link-quality log entries. The generic base creates
 * both collections, clears them and registers only the background-noise collection with the base
 * class. It also copies the view model's capacity onto both collections. The network-device
 * subclass has two loaders. ReloadData reads a window of entries ending at the last valid epoch,
 * and RefreshData reads the entries that follow LastTimestamp. Both convert entries to samples and
 * add them on the UI thread through the dispatcher, then move LastTimestamp to the newest entry's
 * timestamp.
 */
namespace GalraDor.TaurusConfigurator.WPF.ViewModel.Status.DeviceValues
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Linq;

    using GalraDor.TaurusConfigurator.Data.ViewModels;
    using GalraDor.TaurusConfigurator.Services;

    public abstract class Sample
    {
        public DateTime Timestamp { get; private set; }

        public Sample(DateTime timestamp)
        {
            this.Timestamp = timestamp;
        }
    }

    public class NetworkDeviceRSSISample : Sample
    {
        public double PrimaryValue { get; private set; }

        public double SecondaryValue { get; private set; }

        public NetworkDeviceRSSISample(DateTime timestamp, double primaryHop, double backupHop)
            : base(timestamp)
        {
            this.PrimaryValue = primaryHop;
            this.SecondaryValue = backupHop;
        }

        /// <summary>
        /// Leaves both hop values as NaN, so the sample carries only a timestamp and no reading.
        /// </summary>
        public NetworkDeviceRSSISample(DateTime timestamp)
            : base(timestamp)
        {
            this.PrimaryValue = double.NaN;
            this.SecondaryValue = double.NaN;
        }
    }

    public abstract class DeviceValuesViewModel<TDevice, TRSSISample, TBackgroundNoiseSample> : ValuesViewModel<TBackgroundNoiseSample>
        where TDevice : DeviceViewModel
        where TRSSISample : Sample
        where TBackgroundNoiseSample : Sample
    {
        public TDevice Device { get; private set; }

        public ValuesCollection<TRSSISample> DeviceRSSISamples { get; private set; }

        public ValuesCollection<TBackgroundNoiseSample> BackgroundNoiseSamples { get; private set; }

        public DeviceValuesViewModel(TDevice device)
        {
            Debug.Assert(device != null);

            this.Device = device;
            // Both collections start with a capacity argument of 0. AdjustCapacity is what copies
            // the view model's Capacity onto them.
            this.DeviceRSSISamples = new ValuesCollection<TRSSISample>(0);
            this.BackgroundNoiseSamples = new ValuesCollection<TBackgroundNoiseSample>(0);

            // Clear must run after both collections are assigned, because the override clears them
            // before calling the base.
            this.Clear();

            // Only the background-noise series is registered with the base; the RSSI series is
            // not.
            this.RegisterSamples(this.BackgroundNoiseSamples);
        }

        public override void Clear()
        {
            this.DeviceRSSISamples.Clear();
            this.BackgroundNoiseSamples.Clear();

            base.Clear();
        }

        protected override void AdjustCapacity()
        {
            this.DeviceRSSISamples.Capacity = this.Capacity;
            this.BackgroundNoiseSamples.Capacity = this.Capacity;
        }
    }

    public class NetworkDeviceValuesViewModel : DeviceValuesViewModel<NetworkDeviceViewModel, NetworkDeviceRSSISample, NetworkDeviceBackgroundNoiseSample>
    {
        public NetworkDeviceValuesViewModel(NetworkDeviceViewModel device)
            : base(device)
        {
        }

        protected override void ReloadData()
        {
            var expanderNumber = this.Device.ExpanderNumber.Value;
            var endEpoch = LogFileReader.ReadLastValidNetworkDeviceLinkQualityEpoch(expanderNumber);
            // The window covers at most Capacity epochs and is clamped at zero. For example,
            // endEpoch 500 with Capacity 200 gives startEpoch 300, while endEpoch 50 gives 0.
            var startEpoch = Math.Max(endEpoch - this.Capacity, 0);
            var entries = LogFileReader.ReadNetworkDeviceLinkQualityEntries(expanderNumber, startEpoch, endEpoch);
            if (entries.Count() > 0)
            {
                IEnumerable<NetworkDeviceRSSISample> rssiSamples = null;
                // RSSI samples are built only for expander numbers above 1. For 0 or 1,
                // DeviceRSSISamples gets nothing from this reload.
                if (expanderNumber > 1)
                {
                    // Select is lazy, so the conversion runs when AddRange enumerates it inside
                    // the UI-thread delegate.
                    rssiSamples = entries.Select(e => LogEntryHelper.ToRSSISample(e));
                }

                var backgroundNoiseSamples = entries.Select(e => LogEntryHelper.ToBackgroundNoiseSample(e));

                // Both collections are changed through the dispatcher on the UI thread, while the
                // log reading above runs on the calling thread.
                PlatformServices.Dispatcher.InvokeOnUI(() =>
                {
                    var stopWatch = Stopwatch.StartNew();

                    if (rssiSamples != null)
                    {
                        this.DeviceRSSISamples.AddRange(rssiSamples);
                    }

                    this.BackgroundNoiseSamples.AddRange(backgroundNoiseSamples);

                    stopWatch.Stop();
                });

                // RefreshData passes LastTimestamp to the log reader, so this value is where the
                // next refresh continues.
                this.LastTimestamp = entries.Max(e => e.Timestamp);
            }
        }

        protected override void RefreshData()
        {
            var expanderNumber = this.Device.ExpanderNumber.Value;
            // Reads the entries relative to the LastTimestamp left by the previous reload or
            // refresh.
            var entries = LogFileReader.ReadLastNetworkDeviceLinkQualityEntries(expanderNumber, this.LastTimestamp);
            if (entries.Count() > 0)
            {
                PlatformServices.Dispatcher.InvokeOnUI(() =>
                {
                    var stopWatch = Stopwatch.StartNew();

                    // Each entry yields one background-noise sample and, under the same expander
                    // rule as ReloadData, one RSSI sample. They are appended in the reader's
                    // order.
                    foreach (var entry in entries)
                    {
                        if (expanderNumber > 1)
                        {
                            var rssiSample = LogEntryHelper.ToRSSISample(entry);
                            this.DeviceRSSISamples.Add(rssiSample);
                        }

                        var backgroundNoiseSample = LogEntryHelper.ToBackgroundNoiseSample(entry);
                        this.BackgroundNoiseSamples.Add(backgroundNoiseSample);

                        stopWatch.Stop();
                    }
                });

                this.LastTimestamp = entries.Max(e => e.Timestamp);
            }
        }
    }
}
