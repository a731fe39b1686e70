/*
 * Holds the shared state for one network programming run: the coordinator, the full list of
 * network devices, and the error reporting inherited from ProgrammingContext.
 * NetworkDevicesProgrammingTask reads the device list from it. It writes progress, status flags
 * and errors back to it, so the UI can follow the run.
 */
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Data.ViewModels;
using GalraDor.TaurusConfigurator.Data.ViewModels.NetworkDevices;
using GalraDor.TaurusConfigurator.Services.Communication.PCInterface.Procedures.RemoteOperation;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace GalraDor.TaurusConfigurator.Services.Tasks.NetworkDevices
{
    /// <summary>
    /// This class represents the object used to programm a network system.
    /// </summary>
    public class NetworkDevicesProgrammingContext : ProgrammingContext
    {
        //=================================================================================================== PROPERTIES

        public IEnumerable<NetworkDeviceViewModel> NetworkDevices { get; private set; }


        //=========================================================================================== OVERRIDE METHODS

        /// <summary>
        /// This function retrieves the number of expanders in the system.
        /// </summary>
        /// <returns>The number of expanders.</returns>
        public override int GetExpandersCount()
        {
            // Counts every device whose identifier is not a coordinator's. For example, one
            // coordinator plus four expanders gives 4. The enumerable is stored as given, so the
            // count reflects its contents at the time of the call.
            int expandersCount = NetworkDevices
                .Where(d => !DeviceIdentifierHelper.IsCoordinator(d.Identifier))
                .Count();
            return expandersCount;
        }

        //========================================================================================== PUBLIC METHODS

        public void SetError(ProcedureException_RemoteOperation_Command ex)
        {
            Debug.Assert(ex != null);

            // Command failures from remote operations are reported through the string overload
            // with an "Error: " prefix added to the exception message.
            SetError(Localization._("Error: {0}", ex.Message));
        }


        //============================================================================================== CONSTRUCTOR

        public NetworkDevicesProgrammingContext(CoordinatorViewModel coordinator,
                                                IEnumerable<NetworkDeviceViewModel> networkDevices,
                                                IDispatcherService dispatcher) : base(coordinator, dispatcher)
        {
            Debug.Assert(networkDevices != null);

            NetworkDevices = networkDevices;
        }
    }
}
