/*
 * An indexable and enumerable set of RoutingTableRow entries, with a read-only test for a path to
 * the coordinator.
 */
using GalraDor.TaurusConfigurator.Data.Models.DataTypes;
using System.Collections.Generic;

namespace GalraDor.TaurusConfigurator.Data.Models
{
    public interface IRoutingTable : IEnumerable<RoutingTableRow>
    {
        RoutingTableRow this[int index] { get; set; }

        bool HasPathToCoordinator { get; }
    }
}
