/*
 * An ObservableCollection that can add, remove or replace many items while raising one change
 * event per batch instead of one per item. Batch methods set _suppressNotification and let the
 * base class change items one at a time while the overridden OnCollectionChanged drops those
 * events. They then clear the flag and raise one combined event through
 * OnCollectionChangedMultiItems. The TryNotify methods raise Replace or Reset events for items
 * whose contents changed while the collection did not.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using CommunityToolkit.Mvvm.ComponentModel;

namespace GalraDor.TaurusConfigurator.Data.ViewModels.DataTypes
{
    // Notifiable Collection Helper ----------------------------
    public class NotifiableCollection<T> : ObservableCollection<T>
    {
        /// <summary>
        /// While true, OnCollectionChanged drops every event; the batch methods clear it before
        /// raising their combined event.
        /// </summary>
        private bool _suppressNotification = false;

        // IMPLEMENTATION

        public NotifiableCollection() : base() { }

        public NotifiableCollection(IEnumerable<T> items) : base(items) { }


        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            if (_suppressNotification) return;
            // Raises this class's overriding CollectionChanged event without calling the base
            // implementation.
            this.CollectionChanged?.Invoke(this, e);
        }

        protected virtual void OnCollectionChangedMultiItems(NotifyCollectionChangedEventArgs e)
        {
            NotifyCollectionChangedEventHandler eventHandler = CollectionChanged;
            if (eventHandler != null)
            {
                // Each subscriber is handled by the type of its target; if the check below throws
                // for a later one, earlier ones were already notified and the items already
                // changed.
                foreach (NotifyCollectionChangedEventHandler handler in eventHandler.GetInvocationList())
                {
                    if (handler.Target is ReadOnlyObservableCollection<T> && !(handler.Target is ReadOnlyNotifiableCollection<T>))
                    {
                        throw new NotSupportedException("ObservableRangeCollection is wrapped in ReadOnlyObservableCollection which might be bound to ItemsControl which is internally using ListCollectionView which does not support range actions.\n" +
                            "Instead of ReadOnlyObservableCollection, use ReadOnlyNotifiableCollection");
                    }

                    // A collection view gets Refresh instead of the range event and rebuilds from
                    // the current items.
                    if (handler.Target is ICollectionView)
                    {
                        (handler.Target as ICollectionView).Refresh();
                    }
                    else
                    {
                        handler.Invoke(this, e);
                    }
                }
            }
        }

        // CollectionChanged event (see: System.Collections.ObjectModel.ObservableCollection<T>)
        //
        // NOTE: Silverlight/WPF-specific hack!
        // Otherwise, we get the following exception:
        //    Type System.Collections.Specialized.NotifyCollectionChangedEventHandler is a reference type and only valid field type is System.MulticastDelegate.
        // This happens because the current C# compiler only allows overriding the event accessors e.g. add, remove.
        // NOTE: A simpler solution is to rename methods in this class e.g. OnCollectionChanged -> RaiseCollectionChanged, etc
        // Open bug #353499 in the VS Feedback Site regarding this issue.
        //
        public override event NotifyCollectionChangedEventHandler CollectionChanged;


        // Add Items Range
        //
        public void AddRange(IEnumerable<T> items)
        {
            Debug.Assert(items != null);

            if (items.Count() == 0) return;

            _suppressNotification = true;
            // Materialised once so the same items are added and reported; adding [a, b] to [x]
            // gives [x, a, b] and one Add event listing a and b.
            var itemsList = items.ToList();
            foreach (var item in itemsList)
            {
                base.Add(item);
            }
            _suppressNotification = false;

            if (itemsList.Any())
            {
                var e = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, itemsList);
                OnCollectionChangedMultiItems(e);
            }
        }

        // Replaces Item Range with new items
        //
        public void ReplaceRange(IEnumerable<T> items)
        {
            Debug.Assert(items != null);

            // Clearing the inner list bypasses ClearItems, so no per-item events occur, and the
            // explicit Reset below tells subscribers to reread everything; an empty items leaves
            // Reset as the only event.
            Items.Clear();

            var e = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset);
            OnCollectionChanged(e);

            AddRange(items);
        }

        // Removes Item Range
        //
        public void RemoveRange(IEnumerable<T> items)
        {
            Debug.Assert(items != null);

            if (items.Count() == 0) return;

            _suppressNotification = true;
            // Only items present are kept, each removed at its first occurrence, so the Remove
            // event lists just the ones found.
            var itemsList = items.Where(i => Items.Contains(i)).ToList();
            foreach (var item in itemsList)
            {
                base.Remove(item);
            }
            _suppressNotification = false;

            if (itemsList.Any())
            {
                var e = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, itemsList);
                OnCollectionChangedMultiItems(e);
            }
        }

        // Removes Index Range
        //
        public void RemoveRange(int startIndex, int count)
        {
            Debug.Assert(startIndex + count <= this.Count);

            _suppressNotification = true;
            // Items are captured before removal since indexes shift; removing at startIndex count
            // times takes consecutive items, so [a, b, c, d] with startIndex 1 and count 2 removes
            // b, then c, and reports [b, c].
            var itemsList = this.Skip(startIndex).Take(count).ToList();
            for(int i = 0; i < count; i++)
            {
                this.RemoveAt(startIndex);
            }
            _suppressNotification = false;

            if (itemsList.Any())
            {
                var e = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, itemsList);
                OnCollectionChangedMultiItems(e);
            }
        }

        // Try to notify update for an item
        //
        public virtual void TryNotifyItemUpdate(T item)
        {
            Debug.Assert(item != null);

            int index = this.IndexOf(item);
            // An item not in the collection raises nothing; otherwise the Replace event names the
            // item as both old and new value at its first index.
            if (index < 0) return;
            var e = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, item, item, index);
            OnCollectionChanged(e);
        }

        // Try to notify update for a list of items
        //
        public virtual void TryNotifyItemsUpdate(List<T> items)
        {
            Debug.Assert(items != null);

            // The first item's index is the event's start index; First throws on an empty list.
            T Item = items.First();
            int index = this.IndexOf(Item);
            var e = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, items, items, index);
            OnCollectionChangedMultiItems(e);
        }

        // Try to notify update for all items
        //
        public virtual void TryNotifyAllItemsUpdate()
        {
            var e = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset);
            OnCollectionChanged(e);
        }
    }
}
