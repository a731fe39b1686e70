using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
namespace GalraDor.TaurusConfigurator.Data.Algorithms
{
    /// <summary>
    /// Routing path (list of path nodes) to a network device
    /// </summary>
    public class NetworkDevicePathsData
    {
        #region Public methods

        /// <summary>Primary route to the Network device</summary>
        public byte[] Primary { get; internal set; }

        /// <summary>Secondary route to the Network device</summary>
        public byte[] Secondary { get; internal set; }

        /// <summary>
        /// Instructs to make secondary path (redundancy disabled)
        /// This method facilitates the Maker's actions to set a device out of redundancy routing
        /// </summary>
        public void SuppressSecondary()
        {
            // Replaces the secondary route with a single-element path holding its first address.
            // ComputeRoutingTables treats a path of length 1 as no route.
            if (Secondary != null)
            {
                byte coordinatorAddress = Secondary[0];

                // Secondary considered null
                Secondary = new byte[] { coordinatorAddress };
            }
        }

        /// <summary>
        /// Both sequences are copied into new arrays, so later changes to the sources do not affect
        /// this instance.
        /// </summary>
        public void SetPaths(IEnumerable<byte> primary, IEnumerable<byte> secondary)
        {
            Debug.Assert(primary != null);
            Debug.Assert(secondary != null);

            Primary = primary.ToArray();
            Secondary = secondary.ToArray();
        }

        #endregion
    }
}
