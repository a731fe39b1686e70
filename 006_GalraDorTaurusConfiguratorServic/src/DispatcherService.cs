/*
 * Sends actions to the UI thread through MVVM Light's DispatcherHelper, which must be initialized
 * before either method is called.
 */
using System;
using GalaSoft.MvvmLight.Threading;

namespace GalraDor.TaurusConfigurator.Services
{
    public class DispatcherService : IDispatcherService
    {
        /// <summary>
        /// Blocks until the callback has finished on the UI thread.
        /// </summary>
        public void InvokeOnUI(Action callback) => DispatcherHelper.UIDispatcher.Invoke(callback);

        /// <summary>
        /// Runs the callback directly if already on the UI thread, otherwise queues it without
        /// waiting.
        /// </summary>
        public void CheckBeginInvokeOnUI(Action callback) => DispatcherHelper.CheckBeginInvokeOnUI(callback);
    }
}
