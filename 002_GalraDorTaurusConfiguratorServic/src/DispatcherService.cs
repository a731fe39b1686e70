/*
 * Runs callbacks on the UI dispatcher thread. Each method runs the callback inline when already on
 * that thread and otherwise marshals it; they differ only in whether the caller waits.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Threading;

namespace GalraDor.TaurusConfigurator.Services
{
    public class DispatcherService: IDispatcherService
    {
        private readonly Dispatcher _dispatcher;
        
        public Thread Thread => _dispatcher.Thread;

        public DispatcherService()
        {
            // Without a WPF Application, the constructing thread's dispatcher is used, so the
            // instance must be created on the thread meant to run callbacks.
            if (Application.Current != null) {
                _dispatcher = Application.Current.Dispatcher;
            } else {
                _dispatcher = Dispatcher.CurrentDispatcher;
            }
        }

        /// <summary>
        /// This method should be called on client thread
        /// </summary>
        public void InvokeOnUI(Action callback)
        {
            if (_dispatcher.CheckAccess()) {
                callback();
            } else {
                // Invoke blocks until the callback has run on the dispatcher thread.
                _dispatcher.Invoke(callback);
            }
        }

        /// <summary>
        /// Action is performed synchronously on UI thread if it was called on UI thread
        /// </summary>
        public void CheckBeginInvokeOnUI(Action callback)
        {
            if (_dispatcher.CheckAccess()) {
                callback();
            } else {
                // The callback is queued and the caller continues before it runs.
                _dispatcher.BeginInvoke(callback);
            }
        }

        public void RunAsyncAndWait(Action callback)
        {
            if (_dispatcher.CheckAccess()) {
                callback();
            } else {
                var asyncOp = _dispatcher.BeginInvoke(callback);
                // Blocks the calling thread until the queued operation completes.
                asyncOp.Wait();
            }
        }
    }
}
