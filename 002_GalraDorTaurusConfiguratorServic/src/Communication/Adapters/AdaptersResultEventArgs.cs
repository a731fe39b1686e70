/*
 * Event data carrying the adapters found by a scan; the array is asserted non-null in debug builds
 * and can be set only by this constructor.
 */
using System;
using System.Diagnostics;

namespace GalraDor.TaurusConfigurator.Services.Communication.Adapters
{
    public class AdaptersResultEventArgs : EventArgs
    {
        #region Properties

        public AdapterInfo[] AvailableAdapters { get; private set; }

        #endregion

        #region Constructor

        public AdaptersResultEventArgs(AdapterInfo[] availableAdapters)
        {
            Debug.Assert(availableAdapters != null);

            AvailableAdapters = availableAdapters;
        }


        #endregion
    }

}
