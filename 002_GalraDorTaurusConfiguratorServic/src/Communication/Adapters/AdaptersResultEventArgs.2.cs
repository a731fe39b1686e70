/*
 * Result of an asynchronous adapter enumeration: the adapter type searched and the adapters found,
 * plus the standard error, cancellation and user state, which by default describe a successful,
 * uncancelled result.
 */
using System;
using System.ComponentModel;

namespace GalraDor.TaurusConfigurator.Services.Communication.Adapters
{
    public class AdaptersResultEventArgs : AsyncCompletedEventArgs
    {
        public AdaptersResultEventArgs(AdapterType adapterType, AdapterInfo[] adapters, Exception error = null, bool cancelled = false, object userState = null) : base(error, cancelled, userState)
        {
            AdapterType = adapterType;
            Adapters = adapters;
        }

        public AdapterType AdapterType { get; }
        public AdapterInfo[] Adapters { get; }
    }
}
