/*
 * NetworkDeviceLinkModel stores a link between two network devices within a system. The
 * constructor always puts the smaller ID in SourceNetworkDeviceID, so the same pair gives the same
 * model whichever way round it is passed.
 */
namespace GalraDor.TaurusConfigurator.Data.Models
{
    public class NetworkDeviceLinkModel
    {
        public int SystemID { get; private set; }

        public int SourceNetworkDeviceID { get; private set; }

        public int TargetNetworkDeviceID { get; private set; }

        public NetworkDeviceLinkModel(int systemID, int sourceID, int targetID)
        {
            // This check runs only in debug builds.
            System.Diagnostics.Debug.Assert(sourceID != targetID);

            this.SystemID = systemID;

            // Ordering the IDs makes the link direction-free: (7, 3) is stored as source 3 and
            // target 7, the same as (3, 7).
            if (sourceID < targetID)
            {
                this.SourceNetworkDeviceID = sourceID;
                this.TargetNetworkDeviceID = targetID;
            }
            else
            {
                this.SourceNetworkDeviceID = targetID;
                this.TargetNetworkDeviceID = sourceID;
            }
        }
    }
}
