/*
 * Holds a primary and a secondary path as byte arrays, which SetPaths copies from the given
 * sequences.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace GalraDor.TaurusConfigurator.Data.Algorithms
{
    public class NetworkDevicePathsData
    {
        public byte[] Primary { get; internal set; }

        public byte[] Secondary { get; internal set; }

        public void SuppressSecondary()
        {
            if (Secondary != null)
            {
                // Keeps only the first byte of the secondary path; an empty secondary array would
                // throw here.
                var value = Secondary[0];
                Secondary = new byte[]
                {
                    value,

                };
            }
        }

        public void SetPaths(IEnumerable<byte> primary, IEnumerable<byte> secondary)
        {
            Debug.Assert(primary != null);
            Debug.Assert(secondary != null);

            Primary = primary.ToArray();
            Secondary = secondary.ToArray();
        }
    }
}
