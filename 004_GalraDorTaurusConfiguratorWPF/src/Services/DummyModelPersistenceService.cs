/*
 * Implements IModelPersistenceService without any storage behind it. GetDatabaseVersion returns 0
 * without reading anything, and every other member throws NotImplementedException as soon as it is
 * called, so no site, system, building, floor, device, link or discovery data can be read or
 * written through this class. Code that gets this implementation can therefore ask only for the
 * database version; any other persistence call ends in an exception.
 */
using System;
using System.Collections.Generic;
using GalraDor.TaurusConfigurator.Data.DataTypes;
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Data.Models;

namespace GalraDor.TaurusConfigurator.WPF.Services
{
  public class DummyModelPersistenceService : IModelPersistenceService
  {
    /// <summary>
    /// Returns the constant 0 on every call.
    /// </summary>
    public int GetDatabaseVersion()
    {
      return 0;
    }

        /// <summary>
        /// The channel-occurrence queries for network and field channel A both throw, whatever site
        /// ID is passed.
        /// </summary>
        public IList<RadioChannelOccurrencies> GetNetworkChannelAOccurrencies(int siteID)
        {
            throw new NotImplementedException();
        }

    public IList<RadioChannelOccurrencies> GetFieldChannelAOccurrencies(int siteID)
    {
      throw new NotImplementedException();
    }

        /// <summary>
        /// Creating, reading, updating and deleting sites and systems all throw; nothing is stored,
        /// so a later GetSites call cannot return a site created here.
        /// </summary>
        public SiteModel CreateSite()
    {
      throw new NotImplementedException();
    }

    public void DeleteSite(SiteModel site)
    {
      throw new NotImplementedException();
    }

    public IEnumerable<SiteModel> GetSites()
    {
      throw new NotImplementedException();
    }

    public void UpdateSite(SiteModel site)
    {
      throw new NotImplementedException();
    }

    public SystemModel CreateSystem(SiteModel site)
    {
      throw new NotImplementedException();
    }

    public void DeleteSystem(SystemModel system)
    {
      throw new NotImplementedException();
    }

    public IEnumerable<SystemModel> GetSystems(SiteModel site)
    {
      throw new NotImplementedException();
    }

    public void UpdateSystem(SystemModel system)
    {
      throw new NotImplementedException();
    }

    /// <summary>
    /// Building and floor operations throw in the same way, including the per-site queries
    /// GetFloors and GetBuildings.
    /// </summary>
    public FloorModel CreateFloor(SiteModel site, BuildingModel building)
    {
      throw new NotImplementedException();
    }

    public void DeleteFloor(FloorModel floor)
    {
      throw new NotImplementedException();
    }

    public IEnumerable<FloorModel> GetFloors(SiteModel site)
    {
      throw new NotImplementedException();
    }
    public IEnumerable<BuildingModel> GetBuildings(SiteModel site)
    {
      throw new NotImplementedException();
    }

    public BuildingModel CreateBuilding(SiteModel site)
    {
      throw new NotImplementedException();
    }

    public void UpdateBuilding(BuildingModel building)
    {
      throw new NotImplementedException();
    }

    public void DeleteBuilding(BuildingModel building)
    {
      throw new NotImplementedException();
    }

    public void UpdateFloor(FloorModel floor)
    {
      throw new NotImplementedException();
    }

    /// <summary>
    /// The device counts throw rather than return 0, so callers cannot read an empty system from
    /// them.
    /// </summary>
    public int GetDevicesCount(SystemModel system)
    {
      throw new NotImplementedException();
    }

    public int GetNetworkDevicesCount(SystemModel system)
    {
      throw new NotImplementedException();
    }

    /// <summary>
    /// Network device creation throws, including when autoAssignNumber is false, so no device
    /// number is ever assigned here.
    /// </summary>
    public NetworkDeviceModel CreateNetworkDevice(SystemModel system, DeviceIdentifier identifier, bool autoAssignNumber)
    {
      throw new NotImplementedException();
    }

    public void DeleteNetworkDevice(NetworkDeviceModel device)
    {
      throw new NotImplementedException();
    }

    public IEnumerable<NetworkDeviceModel> GetNetworkDevices(SystemModel system)
    {
      throw new NotImplementedException();
    }

    public void UpdateNetworkDevice(NetworkDeviceModel device)
    {
      throw new NotImplementedException();
    }

    public int GetChildDevicesCount(SystemModel system)
    {
      throw new NotImplementedException();
    }

    /// <summary>
    /// Both GetChildDevicesCount overloads, the one for a system and the one for a network device,
    /// throw.
    /// </summary>
    public int GetChildDevicesCount(NetworkDeviceModel networkDevice)
    {
      throw new NotImplementedException();
    }

        public ChildDeviceModel CreateChildDevice(SystemModel system, DeviceIdentifier identifier)
    {
      throw new NotImplementedException();
    }

    public void DeleteChildDevice(ChildDeviceModel device)
    {
      throw new NotImplementedException();
    }

    public IEnumerable<ChildDeviceModel> GetChildDevices(SystemModel system)
    {
      throw new NotImplementedException();
    }

    /// <summary>
    /// Throws, so it never hands out a free child device number.
    /// </summary>
    public byte GetFirstAvailableChildDeviceNumber(NetworkDeviceModel networkDevice)
    {
      throw new NotImplementedException();
    }

        public void UpdateChildDevice(ChildDeviceModel device)
    {
      throw new NotImplementedException();
    }

    /// <summary>
    /// The denied-link and link-index members throw whether the arrays passed in are null or
    /// filled.
    /// </summary>
    public IEnumerable<NetworkDeviceLinkModel> GetNetworkDeviceDeniedLinks(SystemModel system)
    {
      throw new NotImplementedException();
    }

    public void AddNetworkDeviceDeniedLink(SystemModel system, NetworkDeviceLinkModel deniedLink)
    {
      throw new NotImplementedException();
    }

    public void ReplaceNetworkDeviceDeniedLinks(SystemModel system, IEnumerable<NetworkDeviceLinkModel> deniedLinks)
    {
      throw new NotImplementedException();
    }

    public byte[,]? GetNetworkDeviceLinkIndexTable(SystemModel system)
    {
      throw new NotImplementedException();
    }

    public byte[]? GetNetworkDeviceLinkIndexes(NetworkDeviceModel device)
    {
      throw new NotImplementedException();
    }

    public byte GetLastChildDeviceLinkIndex(ChildDeviceModel device)
    {
      throw new NotImplementedException();
    }

    public void ReplaceNetworkDeviceLinkIndexTable(SystemModel system, byte[,]? linkIndexTable)
    {
      throw new NotImplementedException();
    }

    public void ReplaceNetworkDeviceLinkIndexes(NetworkDeviceModel device, byte[]? linkIndexes)
    {
      throw new NotImplementedException();
    }

    /// <summary>
    /// The discovery-data members throw, so HasDiscoveryData does not answer false; it raises
    /// NotImplementedException.
    /// </summary>
    public bool HasDiscoveryData(SystemModel system)
    {
      throw new NotImplementedException();
    }

    public DiscoveryDataModel? GetDiscoveryData(SystemModel system)
    {
      throw new NotImplementedException();
    }

    public void SetDiscoveryData(DiscoveryDataModel discoveryData)
    {
      throw new NotImplementedException();
    }
  }
}
