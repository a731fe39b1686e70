/*
 * Extends the shared programming context with the set of network devices taking part in one
 * programming run. NetworkDevicesProgrammingTask reads this set to find the coordinator and the
 * expanders that need programming. Every device that is not a coordinator counts as an expander.
 * Remote command failures are turned into a localized error text and passed on to the base
 * SetError.
 */
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Data.ViewModels;
using GalraDor.TaurusConfigurator.Data.ViewModels.NetworkDevices;
using GalraDor.TaurusConfigurator.Services.Communication.PCInterface.Procedures.RemoteOperation;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace GalraDor.TaurusConfigurator.Services.Tasks.NetworkDevices
{
    /// <summary>
    /// Class to hold the programming context, shared among multiple instances of messages
    /// </summary>
    public class NetworkDevicesProgrammingContext : ProgrammingContext
    {
        /// <summary>
        /// Holds the sequence passed to the constructor without copying it, so a lazy sequence is
        /// evaluated again on each enumeration.
        /// </summary>
        public IEnumerable<NetworkDeviceViewModel> NetworkDevices { get; private set; }

        // ---------------------------------------------------------------------
        // Public methods
        // ---------------------------------------------------------------------

        public override int GetExpandersCount()
        {
            // Example: a coordinator plus three expanders gives 3, and an empty sequence gives 0.
            int nOfExpanders = NetworkDevices.Where(d => !DeviceIdentifierHelper.IsCoordinator(d.Identifier)).Count();
            return nOfExpanders;
        }

        public void SetError(ProcedureException_RemoteOperation_Command ex)
        {
            Debug.Assert(ex != null);

            // Wraps the exception message in the localized "Error: {0}" text before passing it to
            // the string overload.
            SetError(GettextHelper.Catalog.GetString("Error: {0}", ex.Message));
        }

        // ---------------------------------------------------------------------
        // Constructors
        // ---------------------------------------------------------------------

        public NetworkDevicesProgrammingContext(CoordinatorViewModel coordinator,
                                                IEnumerable<NetworkDeviceViewModel> networkDevices,
                                                IDispatcherService dispatcher)
            : base(coordinator, dispatcher)
        {
            Debug.Assert(networkDevices != null);

            NetworkDevices = networkDevices;
        }
    }
}
