/*
 * Carries the child devices to program and their parent network devices into a programming run, on
 * top of the coordinator and dispatcher handled by its base. It also counts how many expanders the
 * run involves and turns remote-operation command failures into formatted error messages.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Diagnostics;

using GalraDor.TaurusConfigurator.Data.ViewModels;
using GalraDor.TaurusConfigurator.Data.ViewModels.NetworkDevices;
using GalraDor.TaurusConfigurator.Services.Communication.PCInterface.Procedures.ChildDevices;
using GalraDor.TaurusConfigurator.Services.Communication.PCInterface.Procedures.RemoteOperation;
using GalraDor.TaurusConfigurator.Data.Models.Entities;
using GalraDor.TaurusConfigurator.Services.Communication.PCInterface;

namespace GalraDor.TaurusConfigurator.Services.Tasks.ChildDevices
{
    public class ChildDevicesProgrammingContext : ProgrammingContext
    {
        public IEnumerable<ChildDeviceViewModel> ChildDevices { get; private set; }
        public IEnumerable<NetworkDeviceViewModel> ParentNetworkDevices { get; private set; }

        // Expanders number is the number of distinct expander numbers (> 1) within child devices
        public override int GetExpandersCount()
        {
            int expandersCount = ChildDevices.Where(d => d.ExpanderNumber.HasValue && d.ExpanderNumber.Value > 1).Select(d => d.ExpanderNumber).Distinct().Count();
            return expandersCount;
        }

        //////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////
        //
        // PUBLIC METHODS
        //
        //////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////

        public void SetError(ProcedureException_RemoteOperation_Command ex)
        {
            Debug.Assert(ex != null);

            // Adds the "Error:" prefix here, so the base SetError gets the message already
            // formatted.
            SetError(GettextHelper.Catalog.GetString("Error: {0}", ex.Message));
        }

        public ChildDevicesProgrammingContext(CoordinatorViewModel coordinator, IEnumerable<ChildDeviceViewModel> childDevices, IEnumerable<NetworkDeviceViewModel> parentNetworkDevices, IDispatcherService dispatcher)
            : base(coordinator, dispatcher)
        {
            // Both collections are stored as given and enumerated later, so they must not be null.
            Debug.Assert(childDevices != null);
            Debug.Assert(parentNetworkDevices != null);

            ChildDevices = childDevices;
            ParentNetworkDevices = parentNetworkDevices;
        }
    }
}
