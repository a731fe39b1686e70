namespace GalraDor.TaurusConfigurator.Services.Communication.Adapters
{
    using System;
    using System.Diagnostics;

    /// <summary>
    /// Holds the results from a channel discovery service.
    /// </summary>
    public class AdaptersResultEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AdaptersResultEventArgs"/> class.
        /// </summary>
        /// <param name="availableAdapters">The available adapters.</param>
        public AdaptersResultEventArgs(AdapterInfo[] availableAdapters)
        {
            // A null array is only caught in debug builds; release builds store it as given.
            Debug.Assert(availableAdapters != null);

            AvailableAdapters = availableAdapters;
        }

        /// <summary>
        /// Gets the available adapters.
        /// </summary>
        public AdapterInfo[] AvailableAdapters { get; private set; }
    }
}
