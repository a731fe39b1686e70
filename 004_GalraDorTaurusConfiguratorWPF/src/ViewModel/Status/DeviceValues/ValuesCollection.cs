/*
 * Provides an observable list with an upper size limit that drops its oldest items, at index 0, to
 * make room for new ones. The range methods turn off the per-item change events while they work
 * and then raise one Reset event, so a bound view redraws once per batch rather than once per
 * item. Lowering Capacity trims the oldest items at once, while raising it removes nothing.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;

namespace GalraDor.TaurusConfigurator.WPF.ViewModel.Status.DeviceValues
{
    public class ValuesCollection<T> : ObservableCollection<T>
    {
        private int _capacity;

        public int Capacity
        {
            get
            {
                return _capacity;
            }
            set
            {
                if (_capacity != value)
                {
                    var oldCapacity = _capacity;
                    var newCapacity = value;
                    _capacity = value;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(Capacity)));
                    if (newCapacity < oldCapacity)
                    {
                        // Example: 361 items and a capacity lowered to 181 remove the 180 oldest.
                        // If Count is already at or below the new capacity, removeCount is zero or
                        // negative, nothing is removed, and RemoveRange still raises a Reset.
                        int removeCount = Count - newCapacity;
                        RemoveRange(0, removeCount);
                    }
                }
            }
        }

        /// <summary>
        /// While this is true, OnCollectionChanged drops every event; the range methods set it
        /// around their loops and raise one Reset afterwards.
        /// </summary>
        private bool suppressNotifications = false;

        public ValuesCollection(int capacity)
        {
            _capacity = capacity;
        }

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            if (!suppressNotifications)
            {
                base.OnCollectionChanged(e);
            }
        }

        /// <summary>
        /// Hides the base Add, so it applies only when called through a ValuesCollection reference;
        /// when the collection is full it removes the oldest item first.
        /// </summary>
        public new void Add(T item)
        {
            if (Capacity <= Count)
            {
                RemoveAt(0);
            }

            base.Add(item);
        }

        public void AddRange(IEnumerable<T> items)
        {
            if (items == null)
            {
                throw new ArgumentNullException(nameof(items));
            }

            // items is enumerated here, again after Skip, and again by the loop, so a lazy source
            // is evaluated several times.
            var count = items.Count();

            if (count > 0)
            {
                // Only the newest Capacity items are kept. Example: 500 items with capacity 361
                // skip the first 139.
                if (count > Capacity)
                {
                    var toSkip = count - Capacity;
                    items = items.Skip(toSkip);
                    count = items.Count();
                }

                // Example: capacity 361, 300 items held and 100 new ones leave 61 free slots, so
                // the 39 oldest are removed before adding; a negative result removes nothing.
                var availableSpace = Capacity - this.Count;
                var toBeRemoved = count - availableSpace;

                suppressNotifications = true;

                for (int i = 0; i < toBeRemoved; ++i)
                {
                    RemoveAt(0);
                }

                foreach (T item in items)
                {
                    Add(item);
                }

                suppressNotifications = false;

                var e = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset);
                OnCollectionChanged(e);
            }
        }

        public void InsertRange(int index, IEnumerable<T> items)
        {
            if (items == null)
            {
                throw new ArgumentNullException(nameof(items));
            }

            var count = items.Count();

            if (count > 0)
            {
                if (count > Capacity)
                {
                    var toSkip = count - Capacity;
                    items = items.Skip(toSkip);
                    count = items.Count();
                }

                var availableSpace = Capacity - this.Count;
                var toBeRemoved = count - availableSpace;

                suppressNotifications = true;

                for (int i = 0; i < toBeRemoved; ++i)
                {
                    RemoveAt(0);
                }

                // Removing from the front shifts the remaining positions left, so the target index
                // moves back by the same amount, but not below 0. Example: index 10 after removing
                // 4 becomes 6.
                if (toBeRemoved > 0)
                {
                    index = Math.Max(0, index - toBeRemoved);
                }

                foreach (T item in items)
                {
                    // Each item goes just after the previous one, so the inserted range keeps its
                    // order.
                    Insert(index++, item);
                }

                suppressNotifications = false;

                var e = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset);
                OnCollectionChanged(e);
            }
        }

        public void ReplaceRange(IEnumerable<T> items)
        {
            if (items == null)
            {
                throw new ArgumentNullException(nameof(items));
            }

            var count = items.Count();

            // An empty input leaves the current items in place instead of clearing them, as in
            // AddRange and InsertRange.
            if (count > 0)
            {
                if (count > Capacity)
                {
                    var toSkip = count - Capacity;
                    items = items.Skip(toSkip);
                    count = items.Count();
                }

                suppressNotifications = true;

                Clear();

                foreach (T item in items)
                {
                    Add(item);
                }

                suppressNotifications = false;

                var e = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset);
                OnCollectionChanged(e);
            }
        }

        /// <summary>
        /// Throws when the range runs past the end; otherwise it removes count items one at a time
        /// at startIndex, since each removal shifts the rest down. A Reset is raised even when
        /// count is zero.
        /// </summary>
        public void RemoveRange(int startIndex, int count)
        {
            if (startIndex + count > Count)
            {
                throw new ArgumentOutOfRangeException();
            }

            suppressNotifications = true;

            for (int i = 0; i < count; ++i)
            {
                RemoveAt(startIndex);
            }

            suppressNotifications = false;

            var e = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset);
            OnCollectionChanged(e);
        }
    }
}
