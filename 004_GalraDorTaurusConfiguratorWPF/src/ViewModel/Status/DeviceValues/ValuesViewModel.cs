/*
 * Forms the shared base for views that chart log samples over a sliding time window measured in
 * hours. CurrentInterval sets the window length and, through AdjustInterval, the Capacity of
 * sample slots, which derived classes apply to their collections in AdjustCapacity. StartRefresh
 * opens the log file, clears, runs ReloadData for the whole window, and then starts a five-second
 * timer whose ticks call RefreshData. The collection given to RegisterSamples drives MinTimestamp
 * and MaxTimestamp, so the visible window ends at its newest sample.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Timers;
using System.Windows;
using GalraDor.TaurusConfigurator.Services;
using GalraDor.TaurusConfigurator.Services.Logging;
using CommunityToolkit.Mvvm.ComponentModel;
using GetText;

namespace GalraDor.TaurusConfigurator.WPF.ViewModel.Status.DeviceValues
{
    public abstract class ValuesViewModel<TSample> : ObservableObject, IAutoRefreshViewModel
        where TSample : Sample
    {
        private readonly IApplicationParameters _applicationParams;
        protected readonly ILogFileReader LogFileReader;
        /// <summary>
        /// Reset to MinValue when refresh starts or restarts; derived classes set it from the
        /// newest sample they add.
        /// </summary>
        protected DateTime LastTimestamp;
        /// <summary>
        /// With AutoReset set, the timer fires every five seconds until stopped, and Elapsed is
        /// raised on a thread-pool thread, not the UI thread.
        /// </summary>
        private readonly Timer _timer;
        private int _currentInterval;
        private int _capacity;
        private DateTime _startTimestamp;
        private DateTime _minTimestamp;
        private DateTime _maxTimestamp;

        public string UnitMeasure
        {
            get
            {
                return GettextHelper.Catalog.GetString("hours");
            }
        }

        public IEnumerable<int> Intervals
        {
            get;
            private set;
        }

        public int CurrentInterval
        {
            get
            {
                return _currentInterval;
            }
            set
            {
                if (_currentInterval != value)
                {
                    _currentInterval = value;
                    OnPropertyChanged(nameof(CurrentInterval));
                    AdjustInterval();
                }
            }
        }

        protected ValuesCollection<TSample> Samples
        {
            get;
            private set;
        }


        /// <summary>
        /// Set only by AdjustInterval; each change calls AdjustCapacity, so derived collections are
        /// resized in the same step.
        /// </summary>
        public int Capacity
        {
            get
            {
                return _capacity;
            }
            private set
            {
                if (_capacity != value)
                {
                    _capacity = value;
                    OnPropertyChanged(nameof(Capacity));
                    AdjustCapacity();
                }
            }
        }

        public virtual int Count
        {
            get
            {
                return Samples != null ? Samples.Count : 0;
            }
        }

        public DateTime StartTimestamp
        {
            get => _startTimestamp;
            private set => SetProperty(ref _startTimestamp, value);
        }

        public DateTime MinTimestamp
        {
            get => _minTimestamp;
            private set => SetProperty(ref _minTimestamp, value);
        }

        public DateTime MaxTimestamp
        {
            get => _maxTimestamp;
            private set => SetProperty(ref _maxTimestamp, value);
        }

        public bool IsMonitoringActive
        {
            get => !string.IsNullOrEmpty(_applicationParams.LogFilePath);
        }

        public bool IsRefreshActive
        {
            get => _timer.Enabled;
        }

        public ValuesViewModel()
        {
            _applicationParams = Application.Current as IApplicationParameters;
            LogFileReader = LogFileHelper.CreateReader();
            LastTimestamp = DateTime.MinValue;
            _timer = new Timer(5.0 * 1000.0)
            {
                AutoReset = true
            };
            _timer.Elapsed += Timer_Elapsed;

            // Setting the field directly skips the property setter, so this constructor runs no
            // AdjustInterval; the first sizing happens when Clear is called.
            Intervals = new int[] { 1, 2, 3, 4, 5, 6 };
            _currentInterval = 1;
        }

        /// <summary>
        /// ValuesCollection range methods raise only Reset, which rescans the whole collection; an
        /// Add event uses just the added items, and the last of them becomes the window end.
        /// </summary>
        private void Samples_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    {
                        var addedSamples = e.NewItems.OfType<TSample>();
                        AdjustTimestamps(addedSamples);
                    }
                    break;

                case NotifyCollectionChangedAction.Remove:
                case NotifyCollectionChangedAction.Reset:
                    AdjustTimestamps(Samples);
                    break;
            }
        }

        private void Timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            RefreshData();
        }

        protected void RegisterSamples(ValuesCollection<TSample> newSamples)
        {
            Debug.Assert(newSamples != null);

            // unregister the old collection from corresponding collection-changed eventhandler
            if (Samples != null)
            {
                Samples.CollectionChanged -= Samples_CollectionChanged;
            }

            // register the new collection in corresponding collection-changed eventhandler
            Samples = newSamples;
            Samples.CollectionChanged += Samples_CollectionChanged;
        }

        protected void UnregisterSamples()
        {
            if (Samples != null)
            {
                Samples.CollectionChanged -= Samples_CollectionChanged;
                Samples = null;
            }
        }

        /// <summary>
        /// Places the window end at maxTimestamp and its start CurrentInterval hours earlier.
        /// Example: 12:00 with a two-hour interval gives 10:00 to 12:00.
        /// </summary>
        private void AdjustTimestamps(DateTime maxTimestamp)
        {
            var minTimestamp = maxTimestamp.AddHours(-CurrentInterval);
            MaxTimestamp = maxTimestamp;
            MinTimestamp = minTimestamp;
        }

        /// <summary>
        /// Takes the last item as the newest, so samples must be kept in time order; an empty
        /// sequence leaves the window unchanged.
        /// </summary>
        private void AdjustTimestamps(IEnumerable<TSample> samples)
        {
            if (samples.Count() > 0)
            {
                var maxTimestamp = samples.Last().Timestamp;
                AdjustTimestamps(maxTimestamp);
            }
        }

        /// <summary>
        /// Sets StartTimestamp to the current time, which serves as the window end while there are
        /// no samples.
        /// </summary>
        public virtual void Clear()
        {
            StartTimestamp = DateTime.Now;
            AdjustInterval();
        }

        /// <summary>
        /// Capacity is one slot per ten seconds of the window, plus one. Example: 1 hour gives 3600
        /// / 10 + 1 = 361, and 6 hours gives 2161.
        /// </summary>
        protected virtual void AdjustInterval()
        {
            var oldCapacity = Capacity;
            var seconds = CurrentInterval * 3600;
            Capacity = (seconds / 10) + 1;

            if (Count == 0)
            {
                AdjustTimestamps(StartTimestamp);
            }
            else
            {
                AdjustTimestamps(Samples);

                // RestartRefresh calls Clear, which runs this method again; Capacity no longer
                // changes at that point, so the restart is not repeated.
                if (oldCapacity != Capacity)
                {
                    RestartRefresh();
                }
            }
        }

        /// <summary>
        /// Does nothing if refresh is already running or no log path is set. The reader is opened
        /// before ReloadData reads it, and Clear removes old samples before the whole window is
        /// loaded.
        /// </summary>
        public void StartRefresh()
        {
            if (!_timer.Enabled &&
                !string.IsNullOrEmpty(_applicationParams.LogFilePath))
            {
                LogFileReader.Open(_applicationParams.LogFilePath);
                LastTimestamp = DateTime.MinValue;
                Clear();
                ReloadData();
                _timer.Start();
                OnPropertyChanged(nameof(IsRefreshActive));
            }
        }

        /// <summary>
        /// The timer is stopped before the reader is closed, so no new tick starts reading from a
        /// closed file.
        /// </summary>
        public void StopRefresh()
        {
            if (_timer.Enabled)
            {
                _timer.Stop();
                OnPropertyChanged(nameof(IsRefreshActive));
                LogFileReader.Close();
            }
        }

        /// <summary>
        /// Stops the timer during the reload so no new tick starts RefreshData alongside
        /// ReloadData, and restarts it only if it was running before.
        /// </summary>
        protected void RestartRefresh()
        {
            var enabled = _timer.Enabled;

            if (enabled)
            {
                _timer.Stop();
            }

            LastTimestamp = DateTime.MinValue;
            Clear();
            ReloadData();

            if (enabled)
            {
                _timer.Start();
            }
        }

        protected abstract void AdjustCapacity();

        protected abstract void ReloadData();

        protected abstract void RefreshData();
    }
}
