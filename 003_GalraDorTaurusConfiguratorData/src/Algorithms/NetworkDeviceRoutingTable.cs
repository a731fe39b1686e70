/*
 * Holds 16 routing rows, one per device slot, and creates every row empty in the constructor so
 * that indexing never yields null. The coordinator check reads only row 0 and requires both hops
 * to be set.
 */
using System.Diagnostics;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes;
namespace GalraDor.TaurusConfigurator.Data.Algorithms
{
    public class NetworkDeviceRoutingTable : RoutingTableBase
    {
        public override RoutingTableRow this[int index]
        {
            get
            {
                // Only the upper bound is asserted, in debug builds; any out-of-range index throws
                // from the array.
                Debug.Assert(index < 16);
                return _rows[index];
            }
            set
            {
                Debug.Assert(index < 16);
                Debug.Assert(value != null);
                _rows[index] = value;
            }
        }

        public NetworkDeviceRoutingTable()
        {
            _rows = new RoutingTableRow[16];
            for (var i = 0; i < _rows.Length; i++)
                _rows[i] = new RoutingTableRow();
        }

        public override bool HasPathToCoordinator => _rows[0].HopA != null && _rows[0].HopB != null;

        private readonly RoutingTableRow[] _rows;
    }
}
