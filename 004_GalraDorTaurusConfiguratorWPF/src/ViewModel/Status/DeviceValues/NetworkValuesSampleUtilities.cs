/*
 * Maps (source, target) number pairs onto the value slots of NetworkValuesSample and fills those
 * slots from link-quality log entries. NetworkLinkSampleMap stores each pair under a string key.
 * It takes slot indices from the base class's allocator and gives them back on removal or Clear.
 * NetworkLinkLogEntryProcessor finds the sample for each entry's epoch, creating it when missing.
 * For each of the 16 readings in the entry, it looks up the pair in both directions between that
 * source and the entry's expander. Every mapped slot then keeps the lowest non-NaN reading it has
 * seen.
 */
namespace GalraDor.TaurusConfigurator.WPF.ViewModel.Status.DeviceValues
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;

    using GalraDor.TaurusConfigurator.Services;
    using GalraDor.TaurusConfigurator.Services.Logging;

    internal class NetworkLinkLogEntryProcessor : LogEntryProcessor<NetworkLinkQualityLogEntry, NetworkValuesSample>
    {
        /// <summary>
        /// Readings entry[0] to entry[15] correspond to source numbers 1 to 16.
        /// </summary>
        private const int MAX_SOURCES = 16;

        private readonly NetworkLinkSampleMap _map;

        private readonly DebugUtilities _dbgUtils;

        public NetworkLinkLogEntryProcessor(NetworkLinkSampleMap map, int startEpoch, int endEpoch)
            : base(startEpoch, endEpoch)
        {
            if (map == null)
            {
                throw new ArgumentNullException(nameof(map));
            }

            this._map = map;
            this._dbgUtils = new DebugUtilities(nameof(NetworkLinkLogEntryProcessor), null);
        }

        public override void ProcessEntry(NetworkLinkQualityLogEntry entry)
        {
            // The slot is the epoch's offset from StartEpoch. For example, StartEpoch 300 and
            // epoch 305 give slot 5.
            var index = entry.Epoch - this.StartEpoch;
            var sample = this._samples[index];
            // Entries with the same epoch share one sample, which keeps the timestamp of the first
            // of those entries.
            if (sample == null)
            {
                sample = new NetworkValuesSample(entry.Timestamp);
                this._samples[index] = sample;
            }

            for (var i = 0; i < MAX_SOURCES; i++)
            {
                // calculate source-to-target
                var sourceNumber = (byte)(i + 1);
                // The first lookup treats the entry's expander as the target of the link.
                var sampleMapItem = this._map.TryGet(sourceNumber, entry.ExpanderNumber);
                if (sampleMapItem != null)
                {
                    var value = double.NaN;
                    // A missing reading, or a reading equal to -128, counts as NaN.
                    if (entry[i].HasValue && entry[i].Value != -128)
                    {
                        value = entry[i].Value;
                    }

                    // The first value goes in as it is, even NaN. After that the slot keeps the
                    // minimum, and NaN never overwrites a number. For example, -70 followed by -85
                    // gives -85, and -70 followed by NaN stays -70.
                    if (double.IsNaN(sample[sampleMapItem.Index]))
                    {
                        sample[sampleMapItem.Index] = value;
                    }
                    else if (!double.IsNaN(value))
                    {
                        sample[sampleMapItem.Index] = Math.Min(sample[sampleMapItem.Index], value);
                    }
                }

                // calculate target-to-source
                sampleMapItem = this._map.TryGet(entry.ExpanderNumber, sourceNumber);
                if (sampleMapItem != null)
                {
                    var value = double.NaN;
                    if (entry[i].HasValue && entry[i].Value != -128)
                    {
                        value = entry[i].Value;
                    }

                    if (double.IsNaN(sample[sampleMapItem.Index]))
                    {
                        sample[sampleMapItem.Index] = value;
                    }
                    else if (!double.IsNaN(value))
                    {
                        sample[sampleMapItem.Index] = Math.Min(sample[sampleMapItem.Index], value);
                    }
                }
            }
        }
    }

    internal class NetworkLinkSampleMap : NetworkValuesSampleMap
    {
        /// <summary>
        /// Keys are built by GetKey, and each item holds the slot index and property name given to
        /// that pair.
        /// </summary>
        private readonly Dictionary<string, Item> _dictionary;

        public NetworkLinkSampleMap()
        {
            this._dictionary = new Dictionary<string, Item>();
        }

        /// <summary>
        /// Source 3 and target 7 give "3-7". Direction matters, so "7-3" is a separate entry.
        /// </summary>
        private string GetKey(byte sourceNumber, byte targetNumber) => $"{sourceNumber}-{targetNumber}";

        public Item TryAdd(byte sourceNumber, byte targetNumber)
        {
            Item item = null;

            // When the base allocator has no free index, nothing is added and null is returned.
            var index = this.TryAllocateIndex();
            if (index.HasValue)
            {
                var propertyName = NetworkValuesSample.GetPropertyName(index.Value);
                item = new Item(propertyName, index.Value);

                var key = this.GetKey(sourceNumber, targetNumber);
                // Dictionary.Add throws ArgumentException if the same pair is added twice.
                this._dictionary.Add(key, item);
            }

            return item;
        }

        public bool TryRemove(byte sourceNumber, byte targetNumber)
        {
            var result = false;

            var key = this.GetKey(sourceNumber, targetNumber);
            if (this._dictionary.ContainsKey(key))
            {
                var item = this._dictionary[key];
                this._dictionary.Remove(key);
                // Releasing the index lets a later TryAdd reuse that slot.
                this.ReleaseIndex(item.Index);
                result = true;
            }

            return result;
        }

        /// <summary>
        /// A null result tells NetworkLinkLogEntryProcessor that the pair is not mapped, so it
        /// skips that pair.
        /// </summary>
        public Item TryGet(byte sourceNumber, byte targetNumber)
        {
            Item result = null;

            var key = this.GetKey(sourceNumber, targetNumber);
            if (this._dictionary.ContainsKey(key))
            {
                result = this._dictionary[key];
            }

            return result;
        }

        /// <summary>
        /// Empties the dictionary and releases every index it held, so later TryAdd calls can reuse
        /// them.
        /// </summary>
        public void Clear()
        {
            // The indices are released while the items can still be reached through the
            // dictionary, before it is emptied.
            foreach (var item in this._dictionary.Values)
            {
                this.ReleaseIndex(item.Index);
            }
            this._dictionary.Clear();
        }

        public override string ToString()
        {
            var builder = new StringBuilder();

            builder.Append("NetworkLinkSampleMap: { ");
            foreach (var key in this._dictionary.Keys)
            {
                builder.Append($"{key}={this._dictionary[key]} ");
            }

            builder.Append("}");

            return builder.ToString();
        }

        /// <summary>
        /// Pairs a slot index with its property name, so the same slot can be read through the
        /// indexer or by name.
        /// </summary>
        public class Item
        {
            public string PropertyName { get; private set; }

            public int Index { get; private set; }

            public Item(string propertyName, int index)
            {
                this.PropertyName = propertyName;
                this.Index = index;
            }

            public override string ToString() => $"{this.PropertyName} @{this.Index}";
        }
    }
}
