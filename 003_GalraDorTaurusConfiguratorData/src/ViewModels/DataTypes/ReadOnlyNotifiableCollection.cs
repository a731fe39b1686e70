/*
 * Wraps a NotifiableCollection in a read-only view whose change notifications can be switched off.
 * Changes from the inner collection reach subscribers only through OnCollectionChanged, which
 * stays silent while disabled and refreshes ICollectionView subscribers instead of passing them
 * the event. Setting NotificationsEnabled sends a Reset so views resync after a muted period. The
 * DEBUG define keeps Debug.Assert active in this file in every build.
 */
#define DEBUG

using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;

namespace GalraDor.TaurusConfigurator.Data.ViewModels.DataTypes
{
    public class ReadOnlyNotifiableCollection<T> : ReadOnlyObservableCollection<T>
    {
        private readonly NotifiableCollection<T> _wrappedCollection;
        private bool _notificationsEnabled;
        /// <summary>
        /// Enables/disables CollectionChange notification for this view of inner collection.
        /// </summary>
        public bool NotificationsEnabled
        {
            get => _notificationsEnabled;

            set
            {
                // The flag is stored before the Reset is raised, so the Reset is delivered when
                // enabling and swallowed when disabling.
                _notificationsEnabled = value;
                // refresh (sync) views
                var rsetEvArg = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset);
                OnCollectionChanged(rsetEvArg);
            }
        }

        protected override event NotifyCollectionChangedEventHandler CollectionChanged;

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            if (!_notificationsEnabled)
                return;
            var handlers = CollectionChanged;
            if (handlers is not null)
            {
                // Subscribers are handled one by one because collection views are refreshed
                // directly rather than being handed the event arguments.
                foreach (NotifyCollectionChangedEventHandler? handler in handlers.GetInvocationList())
                {
                    // In a unit test environment with no UI thread, it can't sync it's sources, by default...
                    if (handler.Target is ICollectionView collectionView)
                    {
                        collectionView.Refresh();
                    }
                    else
                    {
                        handler(this, e); // Fire the event normally.
                    }
                }
            }
        }

        public ReadOnlyNotifiableCollection(NotifiableCollection<T> collection, bool notificationsEnabled = false)
                : base(collection)
        {
            Debug.Assert(collection != null);
            // This runs the setter, so a Reset is attempted here; a new instance has no
            // subscribers yet, so it has no visible effect.
            NotificationsEnabled = notificationsEnabled;
            _wrappedCollection = collection;
        }

        /// <summary>
        /// Both copy constructors wrap the source's inner collection itself, not a copy, so the new
        /// view and the source show the same items.
        /// </summary>
        public ReadOnlyNotifiableCollection(ReadOnlyNotifiableCollection<T> source, bool notificationsEnabled)
                : this(source._wrappedCollection, notificationsEnabled)
        { }

        public ReadOnlyNotifiableCollection(ReadOnlyNotifiableCollection<T> source) :
                this(source._wrappedCollection, source.NotificationsEnabled)
        { }

    }
}
