/*
 * Lets non-UI code hand callbacks to the user-interface thread.
 */
using System;

namespace GalraDor.TaurusConfigurator.Services
{
    public interface IDispatcherService
    {
        void InvokeOnUI(Action callback);
        void CheckBeginInvokeOnUI(Action callback);
    }
}
