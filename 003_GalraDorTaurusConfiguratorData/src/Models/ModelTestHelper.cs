using System;

using GalraDor.TaurusConfigurator.Data.DataTypes;

namespace GalraDor.TaurusConfigurator.Data.Models
{
    /// <summary>
    /// This class provides helper methods for creating dummy models of various types for testing purposes.
    /// </summary>
    public static class ModelTestHelper
    {
        /// <summary>
        /// One shared generator, so IDs from successive calls in the same run differ instead of
        /// repeating from identical time seeds.
        /// </summary>
        private static readonly Random _random = new();

        /// <summary>
        /// Creates a dummy SiteModel instance with randomly generated data.
        /// </summary>
        /// <returns>The created SiteModel instance.</returns>
        public static SiteModel CreateDummySite()
        {
            // Next() returns 0 to int.MaxValue - 1, so IDs are never negative, but two dummies can
            // still share an ID by chance.
            int siteID = _random.Next();
            var model = new SiteModel(siteID);
            return model;
        }

        /// <summary>
        /// Creates a dummy SystemModel instance with randomly generated data.
        /// </summary>
        /// <param name="siteID">The ID of the site to which the system belongs.</param>
        /// <param name="frequencyBand">The frequency band of the system.</param>
        /// <returns>The created SystemModel instance.</returns>
        public static SystemModel CreateDummySystem(int siteID, FrequencyBand frequencyBand = FrequencyBand.MHz868)
        {
            int systemID = _random.Next();
            var model = new SystemModel(siteID, systemID, frequencyBand);
            return model;
        }

        /// <summary>
        /// Creates a dummy BuildingModel instance with randomly generated data.
        /// </summary>
        /// <param name="siteID">The ID of the site to which the building belongs.</param>
        /// <returns>The created BuildingModel instance.</returns>
        public static BuildingModel CreateDummyBuilding(int siteID)
        {
            int buildingID = _random.Next();
            var model = new BuildingModel(siteID, buildingID);
            return model;
        }

        /// <summary>
        /// Creates a dummy FloorModel instance with randomly generated data.
        /// </summary>
        /// <param name="siteID">The ID of the site to which the floor belongs.</param>
        /// <param name="buildingID">The ID of the building to which the floor belongs.</param>
        /// <returns>The created FloorModel instance.</returns>
        public static FloorModel CreateDummyFloor(int siteID, int? buildingID = null)
        {
            int floorID = _random.Next();
            var model = new FloorModel(siteID, floorID, buildingID);
            return model;
        }

        /// <summary>
        /// Creates a dummy ChildDeviceModel instance with randomly generated data.
        /// </summary>
        /// <param name="expanderNumber">The expander number of the child device.</param>
        /// <returns>The created ChildDeviceModel instance.</returns>
        public static ChildDeviceModel CreateDummyChildDevice(byte expanderNumber)
        {
            // Upper bound is exclusive, so device numbers fall in 1..32, the range the child
            // device constructor asserts.
            byte deviceNumber = (byte)_random.Next(1, 33);
            // The child constructor asserts the expander number is 1..16; callers must pass a
            // value in that range.
            var model = new ChildDevices.FireDetectors.MultiCriteriaDetectorModel(expanderNumber, deviceNumber);
            return model;
        }

        /// <summary>
        /// Creates a dummy NetworkDeviceModel instance with randomly generated data.
        /// </summary>
        /// <returns>The created NetworkDeviceModel instance.</returns>
        public static NetworkDeviceModel CreateDummyNetworkDevice()
        {
            // Upper bound is exclusive, giving expander IDs 1..16, matching the expander range
            // child devices accept.
            byte expanderID = (byte)_random.Next(1, 17);
            var model = new NetworkDevices.ExpanderModel(expanderID);
            return model;
        }
    }
}
