/*
 * Defines the storage contract for configuration data. Sites own systems, floors and buildings;
 * systems own network devices, child devices, denied links, link index tables and discovery data.
 * Each entity follows a Get, Create, Update and Delete pattern: Create returns the new model and
 * Update and Delete take one. Counts and the first free child device number are read directly,
 * without loading lists.
 */
using GalraDor.TaurusConfigurator.Data.DataTypes;
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes;
using System.Collections.Generic;

namespace GalraDor.TaurusConfigurator.Data.Models
{
    public interface IModelPersistenceService
    {
        int GetDatabaseVersion();

        /// <summary>
        /// Channel occurrence lists are fetched by an integer site ID, not by SiteModel as the
        /// other site-scoped calls are.
        /// </summary>
        IList<RadioChannelOccurrencies> GetNetworkChannelAOccurrencies(int siteID);
        IList<RadioChannelOccurrencies> GetFieldChannelAOccurrencies(int siteID);

        /* Site methods */
        IEnumerable<SiteModel> GetSites();
        SiteModel CreateSite();
        void UpdateSite(SiteModel site);
        void DeleteSite(SiteModel site);

        /* System methods */
        IEnumerable<SystemModel> GetSystems(SiteModel site);
        SystemModel CreateSystem(SiteModel site);
        void UpdateSystem(SystemModel system);
        void DeleteSystem(SystemModel system);

        /* Floor methods */
        IEnumerable<FloorModel> GetFloors(SiteModel site);
        /// <summary>
        /// The building argument defaults to null, so callers may leave it out.
        /// </summary>
        FloorModel CreateFloor(SiteModel site, BuildingModel building = null);
        void UpdateFloor(FloorModel floor);
        void DeleteFloor(FloorModel floor);

        /* Building methods */
        IEnumerable<BuildingModel> GetBuildings(SiteModel site);
        BuildingModel CreateBuilding(SiteModel site);
        void UpdateBuilding(BuildingModel building);
        void DeleteBuilding(BuildingModel building);

        int GetDevicesCount(SystemModel system);

        int GetNetworkDevicesCount(SystemModel system);
        IEnumerable<NetworkDeviceModel> GetNetworkDevices(SystemModel system);
        
        /// <summary>
        /// Only network devices take an autoAssignNumber switch. CreateChildDevice has none, and
        /// GetFirstAvailableChildDeviceNumber returns a byte-sized number per network device.
        /// </summary>
        NetworkDeviceModel CreateNetworkDevice(SystemModel system, DeviceIdentifier identifier, bool autoAssignNumber);
        void UpdateNetworkDevice(NetworkDeviceModel device);
        void DeleteNetworkDevice(NetworkDeviceModel device);

        int GetChildDevicesCount(SystemModel system);
        int GetChildDevicesCount(NetworkDeviceModel networkDevice);
        IEnumerable<ChildDeviceModel> GetChildDevices(SystemModel system);

        byte GetFirstAvailableChildDeviceNumber(NetworkDeviceModel networkDevice);
        ChildDeviceModel CreateChildDevice(SystemModel system, DeviceIdentifier identifier);
        void UpdateChildDevice(ChildDeviceModel device);
        void DeleteChildDevice(ChildDeviceModel device);

        /* NetworkDevice link methods */
        IEnumerable<NetworkDeviceLinkModel> GetNetworkDeviceDeniedLinks(SystemModel system);
        void AddNetworkDeviceDeniedLink(SystemModel system, NetworkDeviceLinkModel deniedLink);
        void ReplaceNetworkDeviceDeniedLinks(SystemModel system, IEnumerable<NetworkDeviceLinkModel> deniedLinks);
        /// <summary>
        /// Link indexes come at two levels: a two-dimensional byte table for a whole system and a
        /// one-dimensional array per device, each with its own Replace method.
        /// </summary>
        byte[,] GetNetworkDeviceLinkIndexTable(SystemModel system);
        byte[] GetNetworkDeviceLinkIndexes(NetworkDeviceModel device);
        byte GetLastChildDeviceLinkIndex(ChildDeviceModel device);
        void ReplaceNetworkDeviceLinkIndexTable(SystemModel system, byte[,] linkIndexTable);
        void ReplaceNetworkDeviceLinkIndexes(NetworkDeviceModel device, byte[] linkIndexes);

        /* DiscoveryData methods */
        bool HasDiscoveryData(SystemModel system);
        DiscoveryDataModel GetDiscoveryData(SystemModel system);
        void SetDiscoveryData(DiscoveryDataModel discoveryData);
    }
}
