using GalraDor.TaurusConfigurator.Data.DataTypes;
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using System.Collections;
using System.Collections.Generic;

namespace GalraDor.TaurusConfigurator.Data.Models
{
    /// <summary>
    /// Storage contract for the site model. A site holds buildings, floors and systems, and a
    /// system holds network devices, child devices, denied links, link-index tables and discovery
    /// data.
    /// </summary>
    public interface IModelPersistenceService
    {
        /// <summary>
        /// Gets the database version.
        /// </summary>
        /// <returns>The database version.</returns>
        int GetDatabaseVersion();

        /// <summary>
        /// Gets the occurrences of the network radio channels A in a site.
        /// </summary>
        /// <param name="siteID">The site identifier.</param>
        /// <returns>The channel occurrences.</returns>
        IList<RadioChannelOccurrencies> GetNetworkChannelAOccurrencies(int siteID);

        /// <summary>
        /// Gets the occurrences of the field radio channels A in a site.
        /// </summary>
        /// <param name="siteID">The site identifier.</param>
        /// <returns>The channel occurrences.</returns>
        IList<RadioChannelOccurrencies> GetFieldChannelAOccurrencies(int siteID);

        /// <summary>
        /// Gets all available sites.
        /// </summary>
        /// <returns>A collection of sites.</returns>
        IEnumerable<SiteModel> GetSites();

        /// <summary>
        /// Creates a new, empty site.
        /// </summary>
        /// <returns>An empty site.</returns>
        SiteModel CreateSite();

        /// <summary>
        /// Updates an existing site.
        /// </summary>
        /// <param name="site">The site to update.</param>
        void UpdateSite(SiteModel site);

        /// <summary>
        /// Deletes an existing site.
        /// </summary>
        /// <param name="site">The site to delete.</param>
        void DeleteSite(SiteModel site);

        /// <summary>
        /// Gets all systems of a site.
        /// </summary>
        /// <param name="site">The site.</param>
        /// <returns>A collection of systems.</returns>
        IEnumerable<SystemModel> GetSystems(SiteModel site);

        /// <summary>
        /// Creates a new, empty system for a site.
        /// </summary>
        /// <param name="site">The site.</param>
        /// <returns>An empty system.</returns>
        SystemModel CreateSystem(SiteModel site);

        /// <summary>
        /// Persists changed system values.
        /// </summary>
        /// <param name="system">The system.</param>
        void UpdateSystem(SystemModel system);
        
        /// <summary>
        /// Deletes an existing system.
        /// </summary>
        /// <param name="system">The system to delete.</param>
        void DeleteSystem(SystemModel system);

        /// <summary>
        /// Gets all floors of a site.
        /// </summary>
        /// <param name="site">The site.</param>
        /// <returns>A collection of floors.</returns>
        IEnumerable<FloorModel> GetFloors(SiteModel site);

        /// <summary>
        /// Creates a new, empty floor for a site.
        /// </summary>
        /// <param name="site">The site.</param>
        /// <param name="building">An optional building within the site which the floor has to be part of.</param>
        /// <returns>An empty floor.</returns>
        FloorModel CreateFloor(SiteModel site, BuildingModel building = null);

        /// <summary>
        /// Persists changed floor values.
        /// </summary>
        /// <param name="floor">The floor.</param>
        void UpdateFloor(FloorModel floor);

        /// <summary>
        /// Deletes an existing floor.
        /// </summary>
        /// <param name="floor">The floor to delete.</param>
        void DeleteFloor(FloorModel floor);

        /// <summary>
        /// Gets all buildings of a site.
        /// </summary>
        /// <param name="site">The site.</param>
        /// <returns>A collection of buildings.</returns>
        IEnumerable<BuildingModel> GetBuildings(SiteModel site);

        /// <summary>
        /// Creates a new, empty building for a site.
        /// </summary>
        /// <param name="site">The site.</param>
        /// <returns>An empty building.</returns>
        BuildingModel CreateBuilding(SiteModel site);

        /// <summary>
        /// Persists changed building values.
        /// </summary>
        /// <param name="building">The building.</param>
        void UpdateBuilding(BuildingModel building);

        /// <summary>
        /// Deletes an existing building.
        /// </summary>
        /// <param name="building">The building to delete.</param>
        void DeleteBuilding(BuildingModel building);

        /// <summary>
        /// Gets the devices count of all types.
        /// </summary>
        /// <param name="system">The system.</param>
        /// <returns>The count.</returns>
        int GetDevicesCount(SystemModel system);

        /// <summary>
        /// Gets the networkdevices count.
        /// </summary>
        /// <param name="system">The system.</param>
        /// <returns>The count.</returns>
        int GetNetworkDevicesCount(SystemModel system);

        /// <summary>
        /// Gets all networkdevices of a system.
        /// </summary>
        /// <param name="system">The system.</param>
        /// <returns>A collection of networkdevices.</returns>
        IEnumerable<NetworkDeviceModel> GetNetworkDevices(SystemModel system);

        /// <summary>
        /// Creates a new, empty networkdevice for a system.
        /// </summary>
        /// <param name="system">The system.</param>
        /// <param name="identifier">The networkdevice identifier.</param>
        /// <param name="autoAssignNumber">A value indicating whether to automatically assign the next free networkdevice number. If false, the networkdevice number will not be set.</param>
        /// <returns>An empty networkdevice.</returns>
        NetworkDeviceModel CreateNetworkDevice(SystemModel system, DeviceIdentifier identifier, bool autoAssignNumber);

        /// <summary>
        /// Persists changed networkdevice values.
        /// </summary>
        /// <param name="device">The networkdevice.</param>
        void UpdateNetworkDevice(NetworkDeviceModel device);

        /// <summary>
        /// Deletes an existing networkdevice.
        /// </summary>
        /// <param name="device">The networkdevice to delete.</param>
        void DeleteNetworkDevice(NetworkDeviceModel device);

        /// <summary>
        /// Gets the childdevices count of a system.
        /// </summary>
        /// <param name="system">The system.</param>
        /// <returns>The count.</returns>
        int GetChildDevicesCount(SystemModel system);

        /// <summary>
        /// Gets the childdevices count of a device.
        /// </summary>
        /// <param name="networkDevice">The networkdevice.</param>
        /// <returns>The count.</returns>
        int GetChildDevicesCount(NetworkDeviceModel networkDevice);

        /// <summary>
        /// Gets all childdevices of a system.
        /// </summary>
        /// <param name="system">The system.</param>
        /// <returns>A collection of childdevices.</returns>
        IEnumerable<ChildDeviceModel> GetChildDevices(SystemModel system);

        /// <summary>
        /// Gets the first available networkdevice number for childdevices.
        /// </summary>
        /// <param name="networkDevice">The networkdevice.</param>
        /// <returns>The number.</returns>
        byte GetFirstAvailableChildDeviceNumber(NetworkDeviceModel networkDevice);

        /// <summary>
        /// Creates a new, empty childdevice for a system.
        /// </summary>
        /// <param name="system">The system.</param>
        /// <param name="identifier">The childdevice identifier.</param>
        /// <returns>An empty childdevice.</returns>
        ChildDeviceModel CreateChildDevice(SystemModel system, DeviceIdentifier identifier);

        /// <summary>
        /// Persists changed childdevice values.
        /// </summary>
        /// <param name="device">The childdevice.</param>
        void UpdateChildDevice(ChildDeviceModel device);

        /// <summary>
        /// Deletes an existing childdevice.
        /// </summary>
        /// <param name="device">The childdevice to delete.</param>
        void DeleteChildDevice(ChildDeviceModel device);

        /// <summary>
        /// Gets all denied links between networkdevices of a system.
        /// </summary>
        /// <param name="system">The system.</param>
        /// <returns>A collection of denied links.</returns>
        IEnumerable<NetworkDeviceLinkModel> GetNetworkDeviceDeniedLinks(SystemModel system);

        /// <summary>
        /// Adds a denied link between two networkdevices of a system.
        /// If the link already exists, no action is performed.
        /// </summary>
        /// <param name="system">The system.</param>
        /// <param name="deniedLink">The denied link.</param>
        void AddNetworkDeviceDeniedLink(SystemModel system, NetworkDeviceLinkModel deniedLink);

        /// <summary>
        /// Replaces all existings denied link between networkdevices of a system with a collection of new links.
        /// </summary>
        /// <param name="system">The system.</param>
        /// <param name="deniedLinks">The collection of new denied links.</param>
        void ReplaceNetworkDeviceDeniedLinks(SystemModel system, IEnumerable<NetworkDeviceLinkModel> deniedLinks);

        /// <summary>
        /// Gets the linkindex table of all devices of a system.
        /// </summary>
        /// <param name="system">The system.</param>
        /// <returns>The linkindex table.</returns>
        byte[,] GetNetworkDeviceLinkIndexTable(SystemModel system);

        /// <summary>
        /// Gets the linkindices of a networkdevice.
        /// </summary>
        /// <param name="device">The networkdevice.</param>
        /// <returns>The linkindices.</returns>
        byte[] GetNetworkDeviceLinkIndexes(NetworkDeviceModel device);

        /// <summary>
        /// Gets the last linkindex of a childdevice.
        /// </summary>
        /// <param name="device">The childdevice.</param>
        /// <returns>The linkindex.</returns>
        byte GetLastChildDeviceLinkIndex(ChildDeviceModel device);

        /// <summary>
        /// Replaces the whole link-index table of a system with the given two-dimensional table,
        /// the counterpart of GetNetworkDeviceLinkIndexTable.
        /// </summary>
        void ReplaceNetworkDeviceLinkIndexTable(SystemModel system, byte[,] linkIndexTable);

        /// <summary>
        /// Replaces a networkdevice's linkindices.
        /// </summary>
        /// <param name="device">The device.</param>
        /// <param name="linkIndexes">The linkindices.</param>
        void ReplaceNetworkDeviceLinkIndexes(NetworkDeviceModel device, byte[] linkIndexes);

        /// <summary>
        /// Gets whether a system has any discovery data.
        /// </summary>
        /// <param name="system">The system.</param>
        /// <returns>True if discovery data exists.</returns>
        bool HasDiscoveryData(SystemModel system);

        /// <summary>
        /// Gets the discovery data of a system.
        /// </summary>
        /// <param name="system">The system.</param>
        /// <returns>The discovery data.</returns>
        DiscoveryDataModel GetDiscoveryData(SystemModel system);

        /// <summary>
        /// Sets the discovery data of a system.
        /// </summary>
        /// <param name="discoveryData">The discovery data.</param>
        void SetDiscoveryData(DiscoveryDataModel discoveryData);
    }
}
