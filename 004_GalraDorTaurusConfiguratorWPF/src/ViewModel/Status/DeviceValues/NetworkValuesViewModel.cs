/*
 * Builds chart data for network link signal strength and per-device background noise from the
 * application's log file, on top of the time-window base class. ReloadData creates a link
 * processor and a device processor over an epoch range that ends at the newest valid epoch in the
 * log. It feeds each processor the entries for the selected devices and hands the results to
 * AddSamples, which appends them to two capacity-bounded collections on the UI thread. RefreshData
 * reuses the same processors and moves each range forward from its previous end, so ReloadData
 * must have run first. Only the background noise collection is registered with the base class, so
 * the shown time window follows the noise samples.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using GalraDor.TaurusConfigurator.Data.ViewModels;
using GalraDor.TaurusConfigurator.Data.ViewModels.DataTypes;
using GalraDor.TaurusConfigurator.Services;
using GalraDor.TaurusConfigurator.Services.Logging;
using GalraDor.TaurusConfigurator.WPF.View.Controls.LogicalDiagram;

namespace GalraDor.TaurusConfigurator.WPF.ViewModel.Status.DeviceValues
{
    public class NetworkValuesViewModel : ValuesViewModel<NetworkValuesSample>
    {
        /// <summary>
        /// Passed to every link processor that CreateLinkProcessor builds, and edited by
        /// TryAddLinkRSSISerie, TryRemoveLinkRSSISerie and ClearLinkRSSISeries, so series changes
        /// and the processors share this one instance.
        /// </summary>
        private readonly NetworkLinkSampleMap _linkSampleMap;
        /// <summary>
        /// Passed to every device processor that CreateDeviceProcessor builds, and edited by the
        /// background noise TryAdd and TryRemove methods, so both sides share this one instance.
        /// </summary>
        private readonly NetworkDeviceSampleMap _deviceSampleMap;
        private readonly DebugUtilities _dbgUtils;

        /// <summary>
        /// Null until the first ReloadData; RefreshData and UpdateLinkProcessor expect a processor
        /// built there, and the same goes for the device processor below.
        /// </summary>
        private NetworkLinkLogEntryProcessor _linkProcessor;
        private NetworkDeviceLogEntryProcessor _deviceProcessor;

        /// <summary>
        /// A deferred Select over the context's devices: each enumeration, including every
        /// NetworkDevices.Count() call below, runs the projection again and creates new
        /// SelectableNetworkDevice objects.
        /// </summary>
        public IEnumerable<SelectableNetworkDevice> NetworkDevices
        {
            get;
            private set;
        }

        public NotifiableCollection<SelectableNetworkDevice> SelectedDevices
        {
            get;
            private set;
        }

        public NotifiableCollection<SelectableNetworkLink> SelectedLinks
        {
            get;
            private set;
        }

        /// <summary>
        /// Kept at the base class Capacity through AdjustCapacity, so the oldest samples drop out
        /// once the time window is full.
        /// </summary>
        public ValuesCollection<NetworkValuesSample> LinkRSSISamples
        {
            get;
            private set;
        }

        public ValuesCollection<NetworkValuesSample> BackgroundNoiseSamples
        {
            get;
            private set;
        }

        public NetworkValuesViewModel(IBaseContextViewModel context)
        {
            _linkSampleMap = new NetworkLinkSampleMap();
            _deviceSampleMap = new NetworkDeviceSampleMap();
            _dbgUtils = new DebugUtilities(nameof(NetworkValuesViewModel));
            _linkProcessor = null;
            _deviceProcessor = null;

            NetworkDevices = context.GetNetworkDevices().Select(d => new SelectableNetworkDevice(d));
            SelectedDevices = new NotifiableCollection<SelectableNetworkDevice>();
            SelectedLinks = new NotifiableCollection<SelectableNetworkLink>();
            LinkRSSISamples = new ValuesCollection<NetworkValuesSample>(0);
            BackgroundNoiseSamples = new ValuesCollection<NetworkValuesSample>(0);

            // Must come after both collections exist: base.Clear runs AdjustInterval, whose
            // Capacity change calls AdjustCapacity on them and resizes them from 0 to 361 for the
            // default one-hour interval. Samples is still unregistered here, so the window is
            // anchored at StartTimestamp.
            Clear();

            // register the collection of background noise samples to listen for changes
            RegisterSamples(BackgroundNoiseSamples);
        }

        /// <summary>
        /// Empties both collections before base.Clear, so when AdjustInterval checks Count it sees
        /// zero and anchors the window at the new StartTimestamp rather than at old samples.
        /// </summary>
        public override void Clear()
        {
            LinkRSSISamples.Clear();
            BackgroundNoiseSamples.Clear();

            base.Clear();
        }

        /// <summary>
        /// Called by the base Capacity setter on every window size change; shrinking a collection
        /// removes its oldest samples.
        /// </summary>
        protected override void AdjustCapacity()
        {
            LinkRSSISamples.Capacity = Capacity;
            BackgroundNoiseSamples.Capacity = Capacity;
        }

        /// <summary>
        /// Covers the last Capacity epochs ending at the newest valid link-quality epoch, with the
        /// start clamped to 1. Example: a last epoch of 1000 and Capacity 361 give 639..1000, while
        /// a last epoch of 200 gives 1..200.
        /// </summary>
        private NetworkLinkLogEntryProcessor CreateLinkProcessor(IEnumerable<SelectableNetworkLink> links)
        {
            Debug.Assert(links != null);

            var deviceCount = NetworkDevices.Count();
            var endEpoch = LogFileReader.ReadLastValidNetworkLinkQualityEpoch(deviceCount);
            var startEpoch = Math.Max(endEpoch - Capacity, 1);
            NetworkLinkLogEntryProcessor processor = new NetworkLinkLogEntryProcessor(_linkSampleMap, 
                                                                                      startEpoch,
                                                                                      endEpoch);
            return processor;
        }

        /// <summary>
        /// Starts the new range where the previous one ended and ends it at the log's current last
        /// valid epoch. Example: a previous range of 639..1000 and a new last epoch of 1003 give
        /// 1000..1003.
        /// </summary>
        private void UpdateLinkProcessor(NetworkLinkLogEntryProcessor processor)
        {
            Debug.Assert(processor != null);

            var deviceCount = NetworkDevices.Count();
            var endEpoch = LogFileReader.ReadLastValidNetworkLinkQualityEpoch(deviceCount);
            var startEpoch = processor.EndEpoch;
            processor.SetInterval(startEpoch, endEpoch);
        }

        /// <summary>
        /// Uses the same windowing as CreateLinkProcessor but with the last common device epoch,
        /// and clamps the start to 0 instead of 1. Example: a last epoch of 100 with Capacity 361
        /// gives 0..100.
        /// </summary>
        private NetworkDeviceLogEntryProcessor CreateDeviceProcessor(IEnumerable<SelectableNetworkDevice> devices)
        {
            Debug.Assert(devices != null);

            var deviceCount = NetworkDevices.Count();
            var endEpoch = LogFileReader.ReadLastValidNetworkDeviceLinkQualityCommonEpoch(deviceCount);
            var startEpoch = Math.Max(endEpoch - Capacity, 0);
            NetworkDeviceLogEntryProcessor processor = new NetworkDeviceLogEntryProcessor(_deviceSampleMap, 
                                                                                          startEpoch, 
                                                                                          endEpoch);
            return processor;
        }

        /// <summary>
        /// Advances the device range in the same way as UpdateLinkProcessor: from the previous end
        /// to the current last common device epoch.
        /// </summary>
        private void UpdateDeviceProcessor(NetworkDeviceLogEntryProcessor processor)
        {
            Debug.Assert(processor != null);

            var deviceCount = NetworkDevices.Count();
            var endEpoch = LogFileReader.ReadLastValidNetworkDeviceLinkQualityCommonEpoch(deviceCount);
            var startEpoch = processor.EndEpoch;
            processor.SetInterval(startEpoch, endEpoch);
        }

        /// <summary>
        /// Adds each result set as one batch, so each collection raises a single Reset
        /// notification; the noise collection's Reset then moves the base window to its newest
        /// sample.
        /// </summary>
        private void AddSamples(IEnumerable<NetworkValuesSample> rssiSamples,
                                IEnumerable<NetworkValuesSample> backgroundNoiseSamples,
                                DateTime lastTimestamp)
        {
            // invoke the collection update(s) on UI thread to 
            // correctly establish binding with the corresponding chart series
            PlatformServices.Dispatcher.InvokeOnUI(() =>
            {
                var sw = Stopwatch.StartNew();
                {
                    LinkRSSISamples.AddRange(rssiSamples);
                    BackgroundNoiseSamples.AddRange(backgroundNoiseSamples);
                }
                sw.Stop();
            });

            // MinValue means neither result set held a sample, so the previous LastTimestamp is
            // kept.
            if (lastTimestamp != DateTime.MinValue)
            {
                LastTimestamp = lastTimestamp;
            }
        }

        /// <summary>
        /// Rebuilds both processors and reads the whole window; the base class calls it after Clear
        /// when refresh starts or restarts. The selections are copied to lists so both reads below
        /// use one snapshot of them.
        /// </summary>
        protected override void ReloadData()
        {
            _dbgUtils.PrintInfo("ReloadData");
            List<SelectableNetworkLink> selectedLinks = SelectedLinks.ToList();
            List<SelectableNetworkDevice> selectedDevices = SelectedDevices.ToList();
            DateTime lastTimestamp = DateTime.MinValue;

            _linkProcessor = CreateLinkProcessor(selectedLinks);
            {
                // Each selected link contributes both of its end devices, and Union keeps each
                // number once. Example: links 1-2 and 2-3 give devices 1, 2 and 3.
                IEnumerable<byte> upSourceDevices = selectedLinks.Select(l => l.SourceDeviceNumber);
                IEnumerable<byte> upTargetDevices = selectedLinks.Select(l => l.TargetDeviceNumber);
                List<byte> upDevices = upSourceDevices.Union(upTargetDevices)
                                                      .Distinct()
                                                      .ToList();
                LogFileReader.ProcessNetworkLinkQualityEntries(upDevices, _linkProcessor);
            }

            IEnumerable<NetworkValuesSample> rssiSamples = _linkProcessor.GetResults();
            // An empty link result yields MinValue, as the noise result below does.
            DateTime lastLinkTimestamp = rssiSamples.Select(s => s.Timestamp)
                                                    .DefaultIfEmpty(DateTime.MinValue)
                                                    .Max();
                        
            lastTimestamp = lastLinkTimestamp;

            _deviceProcessor = CreateDeviceProcessor(selectedDevices);
            {
                List<byte> upDevices = selectedDevices.Select(d => d.Number)
                                                      .Distinct()
                                                      .ToList();
                LogFileReader.ProcessNetworkDeviceLinkQualityEntries(upDevices, _deviceProcessor);
            }

            IEnumerable<NetworkValuesSample> backgroundNoiseSamples = _deviceProcessor.GetResults();
            // As with the link results, an empty noise result yields MinValue, which never wins the
            // comparison below.
            DateTime lastDeviceTimestamp = backgroundNoiseSamples.Select(s => s.Timestamp)
                                                                 .DefaultIfEmpty(DateTime.MinValue)
                                                                 .Max();

            // The reported timestamp is the later of the newest link sample and the newest noise
            // sample.
            if (lastDeviceTimestamp > lastTimestamp)
            {
                lastTimestamp = lastDeviceTimestamp;
            }

            AddSamples(rssiSamples, backgroundNoiseSamples, lastTimestamp);
        }

        /// <summary>
        /// Runs on each timer tick, which System.Timers.Timer raises on a thread-pool thread.
        /// Unlike ReloadData it keeps both processors and only advances their epoch ranges, so it
        /// depends on ReloadData having created them.
        /// </summary>
        protected override void RefreshData()
        {
            _dbgUtils.PrintInfo("RefreshData");
            List<SelectableNetworkLink> selectedLinks = SelectedLinks.ToList();
            List<SelectableNetworkDevice> selectedDevices = SelectedDevices.ToList();
            DateTime lastTimestamp = DateTime.MinValue;

            UpdateLinkProcessor(_linkProcessor);
            {
                IEnumerable<byte> upSourceDevices = selectedLinks.Select(l => l.SourceDeviceNumber);
                IEnumerable<byte> upTargetDevices = selectedLinks.Select(l => l.TargetDeviceNumber);
                List<byte> upDevices = upSourceDevices.Union(upTargetDevices)
                                                      .Distinct()
                                                      .ToList();
                LogFileReader.ProcessNetworkLinkQualityEntries(upDevices, _linkProcessor);
            }

            IEnumerable<NetworkValuesSample> rssiSamples = _linkProcessor.GetResults();
            DateTime lastLinkTimestamp = rssiSamples.Select(s => s.Timestamp)
                                                    .DefaultIfEmpty(DateTime.MinValue)
                                                    .Max();

            lastTimestamp = lastLinkTimestamp;

            UpdateDeviceProcessor(_deviceProcessor);
            {
                List<byte> upDevices = selectedDevices.Select(d => d.Number)
                                                      .Distinct()
                                                      .ToList();
                LogFileReader.ProcessNetworkDeviceLinkQualityEntries(upDevices, _deviceProcessor);
            }

            IEnumerable<NetworkValuesSample> backgroundNoiseSamples = _deviceProcessor.GetResults();
            DateTime lastDeviceTimestamp = backgroundNoiseSamples.Select(s => s.Timestamp)
                                                                 .DefaultIfEmpty(DateTime.MinValue)
                                                                 .Max();

            if (lastDeviceTimestamp > lastTimestamp)
            {
                lastTimestamp = lastDeviceTimestamp;
            }

            AddSamples(rssiSamples, backgroundNoiseSamples, lastTimestamp);
        }

        /// <summary>
        /// Adds the source-target pair to the link map that the link processors hold and returns
        /// the property name the map reports for that pair.
        /// </summary>
        public string TryAddLinkRSSISerie(byte sourceNumber, byte targetNumber)
        {
            var property = _linkSampleMap.TryAdd(sourceNumber, targetNumber);
            _dbgUtils.PrintInfo($"TryAddLinkRSSISerie: {sourceNumber}-{targetNumber} > {property.PropertyName}");
            _dbgUtils.PrintInfo(_linkSampleMap.ToString());
            return property.PropertyName;
        }

        public bool TryRemoveLinkRSSISerie(byte sourceNumber, byte targetNumber)
        {
            bool result = _linkSampleMap.TryRemove(sourceNumber, targetNumber);
            _dbgUtils.PrintInfo($"TryRemoveLinkRSSISerie: {sourceNumber}-{targetNumber} > {result}");
            _dbgUtils.PrintInfo(_linkSampleMap.ToString());
            return result;
        }

        /// <summary>
        /// Empties the shared link map only; samples already in LinkRSSISamples stay in place.
        /// </summary>
        public void ClearLinkRSSISeries()
        {
            _linkSampleMap.Clear();
            _dbgUtils.PrintInfo("ClearLinkRSSISeries");
            _dbgUtils.PrintInfo(_linkSampleMap.ToString());
        }

        /// <summary>
        /// Returns null when the map's TryAdd gives null; otherwise returns the map's two property
        /// names for that device, wrapped as A and B.
        /// </summary>
        public PropertyNames TryAddBackgroundNoiseSerie(byte number)
        {
            PropertyNames propertyNames = null;
            var properties = _deviceSampleMap.TryAdd(number);

            if (properties != null)
            {
                _dbgUtils.PrintInfo($"TryAddBackgroundNoiseSerie: {number} > {properties.PropertyNameA}/{properties.PropertyNameB}");
                _dbgUtils.PrintInfo(_deviceSampleMap.ToString());
                propertyNames = new PropertyNames(properties.PropertyNameA, properties.PropertyNameB);
            }

            return propertyNames;
        }

        public bool TryRemoveBackgroundNoiseSerie(byte number)
        {
            bool result = _deviceSampleMap.TryRemove(number);
            _dbgUtils.PrintInfo($"TryRemoveBackgroundNoiseSerie: {number} > {result}");
            _dbgUtils.PrintInfo(_deviceSampleMap.ToString());
            return result;
        }

        /// <summary>
        /// Immutable pair returned by TryAddBackgroundNoiseSerie; A holds the map's PropertyNameA
        /// and B holds PropertyNameB.
        /// </summary>
        public class PropertyNames
        {
            public string A
            {
                get;
                private set;
            }
            public string B
            {
                get;
                private set;
            }

            public PropertyNames(string a, string b)
            {
                A = a;
                B = b;
            }
        }
    }
}
