using System.Diagnostics;

namespace GalraDor.TaurusConfigurator.Data.Models
{
    /// <summary>
    /// Model for network device links (i.e. expanders and processor gateways).
    /// Source/target network device IDs are defined by little/big-endianess,
    /// i.e. the lower ID value is always the source.
    /// </summary>
    public class NetworkDeviceLinkModel
    {
        /// <summary>
        /// System ID
        /// </summary>
        public int SystemID { get; private set; }

        /// <summary>
        /// Source network device ID
        /// </summary>
        public int SourceNetworkDeviceID { get; private set; }

        /// <summary>
        /// Target network device ID
        /// </summary>
        public int TargetNetworkDeviceID { get; private set; }


        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="systemID">System ID</param>
        /// <param name="sourceID">Source network device ID</param>
        /// <param name="targetID">Target network device ID</param>
        public NetworkDeviceLinkModel(int systemID, int sourceID, int targetID)
        {
            // Equal IDs pass in release builds and the else branch stores them unchanged, giving a
            // self-link.
            Debug.Assert(sourceID != targetID);

            SystemID = systemID;

            // The pair is normalised so that the lower ID is always the source. Links (3,7) and
            // (7,3) then store the same values.
            if (sourceID < targetID)
            {
                SourceNetworkDeviceID = sourceID;
                TargetNetworkDeviceID = targetID;
            }
            else
            {
                SourceNetworkDeviceID = targetID;
                TargetNetworkDeviceID = sourceID;
            }
        }
    }
}
