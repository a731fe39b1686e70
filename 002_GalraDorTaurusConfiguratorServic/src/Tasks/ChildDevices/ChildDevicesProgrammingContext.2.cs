/*
 * Holds the child devices and parent network devices for one programming run, and gives the
 * procedure an expander count and a localized error text. Both sequences are stored as given and
 * enumerated again on each count.
 */
using GalraDor.TaurusConfigurator.Data.ViewModels;
using GalraDor.TaurusConfigurator.Data.ViewModels.ChildDevices;
using GalraDor.TaurusConfigurator.Data.ViewModels.NetworkDevices;
using System.Collections.Generic;
using System.Linq;
using GalraDor.TaurusConfigurator.Services.Communication.PCInterface.Procedures.RemoteOperation;
using System.Diagnostics;
using GetText;

namespace GalraDor.TaurusConfigurator.Services.Tasks.ChildDevices
{
    public class ChildDevicesProgrammingContext : ProgrammingContext
    {
        public IEnumerable<ChildDeviceViewModel> ChildDevices { get; private set; }

        public IEnumerable<NetworkDeviceViewModel> ParentNetworkDevices { get; private set; }

        #region Procedure

        public override int GetExpandersCount()
        {
            // Counts distinct expander numbers greater than 1. Devices with no expander number, or
            // with number 1, are ignored. For example, numbers null, 1, 2, 2, 3 give a count of 2.
            var expandersCount = ChildDevices
                .Where(d => d.ExpanderNumber is not null && d.ExpanderNumber.Value > 1)
                .Select(d => d.ExpanderNumber)
                .Distinct()
                .Count();

            return expandersCount;
        }

        #endregion

        #region Context
        public void SetError(ProcedureException_RemoteOperation_Command ex)
        {
            Debug.Assert(ex != null);

            // Wraps the remote operation message in a localized format before handing it to the
            // base SetError.
            var errorMessage = "Error: {0}".GetCatalogStringEx(ex.Message);
            base.SetError(errorMessage);
        }
        #endregion

        public ChildDevicesProgrammingContext(CoordinatorViewModel coordinator, IEnumerable<ChildDeviceViewModel> childDevices, IEnumerable<NetworkDeviceViewModel> parentNetworkDevices, IDispatcherService dispatcher)
            : base(coordinator, dispatcher)
        {
            Debug.Assert(childDevices != null);
            Debug.Assert(parentNetworkDevices != null);

            // The sequences are kept by reference and not copied into lists, so later changes to
            // the source collections show up in GetExpandersCount.
            ChildDevices = childDevices;
            ParentNetworkDevices = parentNetworkDevices;
        }
    }
}
