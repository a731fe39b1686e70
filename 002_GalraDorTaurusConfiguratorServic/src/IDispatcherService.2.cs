/*
 * Dispatcher abstraction; BluetoothLEDiscoveryService passes its radio state updates through
 * InvokeOnUI.
 */
using System;
using System.Threading;
using System.Windows.Threading;

namespace GalraDor.TaurusConfigurator.Services
{
    public interface IDispatcherService
    {
        Thread Thread { get; }
        void InvokeOnUI(Action callback);
        void CheckBeginInvokeOnUI(Action callback);
        void RunAsyncAndWait(Action callback);
    }
}
