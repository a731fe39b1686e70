/*
 * Builds a JSON export of one site and its selected systems, and writes it to disk only after the
 * whole document has been built in memory without an exception. Execute runs on a pool thread and
 * fetches all model data through the persistence service with synchronous UI-dispatcher calls. It
 * then decides for each system whether it is complete enough to export. While systems are written,
 * it collects the FCP numbers, loops and zone numbers that their devices use, and these
 * collections become the FireSystems section, so systems must be written first. The static _Write
 * helpers each emit one object's properties into the shared Utf8JsonWriter, mostly as strings
 * formatted by XmlConvert.
 */
using System;
using System.IO;
using System.Collections.Generic;
using GalraDor.TaurusConfigurator.Data.Models;
using GalraDor.TaurusConfigurator.Data.Models.NetworkDevices;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Text.Json;
using System.Text.Json.Serialization;
using GalaSoft.MvvmLight.Threading;
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Data.DataTypes;
using System.Xml;

namespace GalraDor.TaurusConfigurator.Data.ViewModels.ImportExport
{
    /// <summary>
    /// Exporter whose sections are linked by generated string ids built from the site GUID, such as
    /// "&lt;site&gt;_FCP_3_L_2" or "&lt;site&gt;_Zone_5". The suffix format used where an id is
    /// defined (FireSystems) must stay identical to the format used where it is referenced (systems
    /// and devices).
    /// </summary>
    public class DatabaseJSONExporter : DatabaseExporter
    {
        /// <summary>
        /// Written as "JSONVersion" with three components, so the default gives "0.1.0"; a Version
        /// with fewer than three components would make ToString(3) throw and abort the export.
        /// </summary>
        public Version JSONVersion = new Version(0, 1, 0);

        //==================================================

        public DatabaseJSONExporter(IModelPersistenceService modelPS)
          :base(modelPS)
        {
            // The extension has no leading dot; the filter follows the "description|pattern"
            // format used by file dialogs, and only the description text is localized.
            DefaultFileExtension = "json";
            FileFilter = GettextHelper.Catalog.GetString("Taurus JSON export files") + " (*.json)|*.json";
        }

        //==================================================

        public override async Task Execute(String filePath)
        {
            // Checked only in debug builds; in release a null path is not noticed until the
            // FileStream is created, after all JSON has been built.
            Debug.Assert(filePath != null);

            // Validation runs before the background task starts, so these exceptions come straight
            // out of the awaited call.
            if (Site == null)
                throw new InvalidOperationException(GettextHelper.Catalog.GetString("Invalid site"));
            // An empty Systems collection throws, but a set in which every system is later skipped
            // still produces a file with an empty Systems array.
            if ((Systems == null) || (Systems.Count() == 0))
                throw new InvalidOperationException(GettextHelper.Catalog.GetString("Invalid systems"));

            // All building happens on a pool thread; any exception inside, including one from a
            // dispatcher call, propagates through the await, and the file is then never created or
            // truncated.
            await Task.Run(() =>
            {
                int databaseVersion = 0;
                // Each persistence call goes through a synchronous Invoke on the UI dispatcher,
                // which blocks this pool thread until the call returns, so the captured local is
                // assigned before it is read.
                DispatcherHelper.UIDispatcher.Invoke(() =>
                {
                    databaseVersion = _modelPS.GetDatabaseVersion();
                });

                // output to memory first, because thrown exceptions have to be checked before writing the file
                // main JSON           
                using (MemoryStream stream = new MemoryStream())
                using (Utf8JsonWriter writer = new Utf8JsonWriter(stream))
                {
                    // general data
                    writer.WriteStartObject();
                    // Root properties come first; numeric values such as variant, database version
                    // and band are written as JSON strings, not numbers, using XmlConvert's
                    // culture-invariant formatting.
                    writer.WriteString("JSONVersion", JSONVersion.ToString(3));
                    // Placeholders keep SoftwareName and SoftwareVersion present when unset; a
                    // non-null version with fewer than three components makes ToString(3) throw.
                    String val = String.IsNullOrEmpty(SoftwareName) ? "<Software name>" : SoftwareName;
                    writer.WriteString("SoftwareName", val);
                    val = (SoftwareVersion == null) ? "0.0.0" : SoftwareVersion.ToString(3);
                    writer.WriteString("SoftwareVersion", val);
                    val = XmlConvert.ToString((UInt16)SoftwareVariant);
                    writer.WriteString("SoftwareVariant", val);
                    val = XmlConvert.ToString(databaseVersion);
                    writer.WriteString("DatabaseVersion", val);
                    val = XmlConvert.ToString((Byte)FrequencyBand);
                    writer.WriteString("FrequencyBand", val);
                    // Author and AdditionalNotes are optional and left out entirely when null or
                    // empty.
                    if (!String.IsNullOrEmpty(Author))
                        writer.WriteString("Author", Author);
                    if (!String.IsNullOrEmpty(AdditionalNotes))
                        writer.WriteString("AdditionalNotes", AdditionalNotes);

                    // site
                    writer.WriteStartArray("Site");
                    // Site is an array holding exactly one object, which stays open until near the
                    // end and also receives Systems, FireSystems and Buildings.
                    writer.WriteStartObject();
                    _WriteSiteDataToJSON(Site, writer);
                    // Prefix for every generated id below: loop GUIDs, zone GUIDs, the fire system
                    // GUID and ZoneNumber references.
                    String siteObjectGUID = Site.GUID.ToString();

                    // FCP and zone info
                    Dictionary<Int32, List<int>> fcpData = new Dictionary<int, List<int>>();   // each key value pair represent a FCP and list of loops
                    // fcpData maps each FCP number to its distinct loop numbers, and zoneData
                    // holds distinct zone numbers across all exported systems; both are filled
                    // only while systems are written and read afterwards for FireSystems.
                    List<int> zoneData = new List<int>();

                    // systems
                    writer.WriteStartArray("Systems");

                    // Floors are fetched once and serve two purposes: resolving device FloorIDs to
                    // GUIDs here, and grouping floors under buildings at the end.
                    IEnumerable<FloorModel> floors = null;
                    DispatcherHelper.UIDispatcher.Invoke(() =>
                    {
                        floors = _modelPS.GetFloors(Site);
                    });
                    Dictionary<Int32, String> floorIDToGUID = new Dictionary<int, string>();
                    // Dictionary.Add throws on a duplicate FloorID, which aborts the export before
                    // the file is touched.
                    foreach (FloorModel floor in floors)
                    {
                        floorIDToGUID.Add(floor.FloorID, floor.GUID.ToString());
                    }

                    // Systems that fail the completeness checks are skipped silently, with no
                    // exception and no entry in Systems.
                    foreach (SystemModel system in Systems)
                    {
                        // try to write system data into memory; if something was wrong, exception will be thrown
                        // here, but the real file won't be affected

                        DiscoveryDataModel discoveryData = null;
                        // Four separate dispatcher round trips per system fetch everything the
                        // checks and the writers below need.
                        DispatcherHelper.UIDispatcher.Invoke(() =>
                        {
                            discoveryData = _modelPS.GetDiscoveryData(system);
                        });
                        IEnumerable<NetworkDeviceLinkModel> deniedLinks = null;
                        DispatcherHelper.UIDispatcher.Invoke(() =>
                        {
                            deniedLinks = _modelPS.GetNetworkDeviceDeniedLinks(system);
                        });
                        IEnumerable<NetworkDeviceModel> networkDevices = null;
                        DispatcherHelper.UIDispatcher.Invoke(() =>
                        {
                            networkDevices = _modelPS.GetNetworkDevices(system);
                        });
                        IEnumerable<ChildDeviceModel> childDevices = null;
                        DispatcherHelper.UIDispatcher.Invoke(() =>
                        {
                            childDevices = _modelPS.GetChildDevices(system);
                        });

                        // export only discovered systems
                        bool export = system.NeedDiscovery == false;

                        // check if system is still being programmed
                        if (export)
                        {
                            // export starts true only when the system needs no discovery; a single
                            // network device that still needs programming then excludes the whole
                            // system.
                            foreach (NetworkDeviceModel networkDevice in networkDevices)
                            {
                                if (networkDevice.NeedProgramming)
                                {
                                    export = false;
                                    break;
                                }
                            }
                        }

                        // check if system is still being discovered
                        if (export)
                        {
                            // The condition equals NeedLink || NeedUpdate || ExpanderNumber ==
                            // null, so any child that is unlinked, pending update or without an
                            // expander excludes the whole system.
                            foreach (ChildDeviceModel childDevice in childDevices)
                            {
                                if (!(!childDevice.NeedLink && !childDevice.NeedUpdate) || (childDevice.ExpanderNumber == null))
                                {
                                    export = false;
                                    break;
                                }
                            }
                        }

                        // if no inconsistency has been found, export the system
                        if (export)
                        {
                            // Each exported system becomes one object in Systems, holding the
                            // system properties followed by its NetworkDevices array.
                            writer.WriteStartObject();

                            // The first network device identified as a coordinator, or null if
                            // none; it drives the loop link, the FCP collection and every device's
                            // HubGUID.
                            NetworkDeviceModel coordinator = (from c in networkDevices where DeviceIdentifierHelper.IsCoordinator(c.Identifier) select c).FirstOrDefault();
                            if (coordinator != null && coordinator.FCPNumber != null && coordinator.FCPLoopNumber != null)
                            {
                                List<int> temp;
                                // Example: coordinators on FCP 3 loop 2 and FCP 3 loop 4 give
                                // fcpData {3: [2, 4]}; a third system on FCP 3 loop 2 adds
                                // nothing. A coordinator missing either number adds nothing.
                                if (fcpData.TryGetValue(coordinator.FCPNumber.Value, out temp) == false)
                                {
                                    temp = new List<int>();
                                    fcpData.Add(coordinator.FCPNumber.Value, temp);
                                }
                                if (temp.Contains(coordinator.FCPLoopNumber.Value) == false)
                                {
                                    temp.Add(coordinator.FCPLoopNumber.Value);
                                }
                            }

                            // Uses the same coordinator condition as above, so any LoopNumberGUID
                            // it writes names a loop that FireSystems will define.
                            _WriteSystemDataToJSON(system, discoveryData, deniedLinks, coordinator, siteObjectGUID, writer);

                            // network devices
                            writer.WriteStartArray("NetworkDevices");
                            foreach (NetworkDeviceModel networkDevice in networkDevices)
                            {
                                String floorGUID = "";
                                if (networkDevice.FloorID != null)
                                {
                                    // The indexer throws KeyNotFoundException if the FloorID is
                                    // not among the site's floors, which aborts the whole export.
                                    floorGUID = floorIDToGUID[networkDevice.FloorID.Value];
                                }
                                String primaryHop = "", secondaryHop = "";
                                // Coordinators get no hops; for other devices the first
                                // routing-table entry is read, so RoutingTable must hold at least
                                // one entry or the indexer throws.
                                if (DeviceIdentifierHelper.IsCoordinator(networkDevice.Identifier) == false)
                                {
                                    if (networkDevice.RoutingTable[0].HopA != null)
                                    {
                                        int hopAddress = networkDevice.RoutingTable[0].HopA.Value;
                                        // Hops in the routing table are expander numbers. They are
                                        // resolved to the device that has the same ExpanderNumber
                                        // in this system, and that device's UniqueID is exported. A hop
                                        // to a device no longer in the system stays empty.
                                        NetworkDeviceModel networkDeviceHop = (from d in networkDevices where d.ExpanderNumber == hopAddress select d).FirstOrDefault();
                                        if (networkDeviceHop != null)
                                            primaryHop = UniqueIDHelper.ToString(networkDeviceHop.UniqueID);
                                    }
                                    // HopB is resolved the same way as HopA and becomes the
                                    // secondary hop.
                                    if (networkDevice.RoutingTable[0].HopB != null)
                                    {
                                        int hopAddress = networkDevice.RoutingTable[0].HopB.Value;
                                        NetworkDeviceModel networkDeviceHop = (from d in networkDevices where d.ExpanderNumber == hopAddress select d).FirstOrDefault();
                                        if (networkDeviceHop != null)
                                            secondaryHop = UniqueIDHelper.ToString(networkDeviceHop.UniqueID);
                                    }
                                }

                                // The device object is opened here rather than in the helper so
                                // that ChildDevices can be appended before it closes; if the
                                // helper returns early, the object holds only ChildDevices.
                                writer.WriteStartObject();
                                // With no coordinator in the system, non-coordinator devices get
                                // an empty HubGUID string.
                                _WriteNetworkDeviceDataToJSON(networkDevice, floorGUID,
                                    siteObjectGUID, (coordinator == null) ? "" : coordinator.GUID.ToString(), primaryHop, secondaryHop, writer);
                                // Zone numbers from network devices and child devices are kept
                                // once each, in first-seen order.
                                if (networkDevice.FCPZoneNumber != null)
                                {
                                    if (zoneData.Contains(networkDevice.FCPZoneNumber.Value) == false)
                                    {
                                        zoneData.Add(networkDevice.FCPZoneNumber.Value);
                                    }
                                }

                                // child devices
                                writer.WriteStartArray("ChildDevices");
                                // Children belong to a network device when they share its
                                // ExpanderNumber; this deferred query runs over the full child
                                // list again for each device.
                                IEnumerable<ChildDeviceModel> filteredChildDevices = from c in childDevices where c.ExpanderNumber == networkDevice.ExpanderNumber select c;
                                foreach (ChildDeviceModel childDevice in filteredChildDevices)
                                {
                                    String floorGUID2 = "";
                                    if (childDevice.FloorID != null)
                                    {
                                        floorGUID2 = floorIDToGUID[childDevice.FloorID.Value];
                                    }
                                    // Unlike the network-device helper, this helper opens and
                                    // closes the child object itself.
                                    _WriteChildDeviceToJSON(childDevice, floorGUID2, siteObjectGUID, writer);
                                    if (childDevice.FCPZoneNumber != null)
                                    {
                                        if (zoneData.Contains(childDevice.FCPZoneNumber.Value) == false)
                                        {
                                            zoneData.Add(childDevice.FCPZoneNumber.Value);
                                        }
                                    }
                                }
                                writer.WriteEndArray();
                                writer.WriteEndObject();
                            }
                            // Closes NetworkDevices and then the system object.
                            writer.WriteEndArray();
                            writer.WriteEndObject();
                        }
                    }
                    // write the array into the file only if no exception has been thrown
                    writer.WriteEndArray();

                    // fire systems
                    writer.WriteStartArray("FireSystems");
                    // Exactly one fire system with fixed GUID and name holds every collected FCP.
                    writer.WriteStartObject();
                    writer.WriteString("GUID", siteObjectGUID + "_FS_1");
                    writer.WriteString("Name", "Fire system 1");
                    // FCPs
                    writer.WriteStartArray("FCPs");
                    // One FCP object per distinct FCP number; if no exported system had a
                    // coordinator with both FCP and loop numbers, FCPs is empty and no Loops or
                    // Zones are written at all.
                    foreach (var value in fcpData)
                    {
                        writer.WriteStartObject();
                        writer.WriteString("GUID", siteObjectGUID + "_FCP_" + value.Key.ToString());
                        writer.WriteString("Name", "Fire control panel " + value.Key.ToString());
                        // loops
                        writer.WriteStartArray("Loops");
                        foreach (int l in value.Value)
                        {
                            writer.WriteStartObject();
                            // Example: site GUID "S", FCP 3, loop 2 give "S_FCP_3_L_2", the same
                            // string _WriteSystemDataToJSON writes as LoopNumberGUID.
                            writer.WriteString("GUID", siteObjectGUID + "_FCP_" + value.Key.ToString() + "_L_" + l.ToString());
                            writer.WriteString("Name", "Fire control panel " + value.Key.ToString() + " loop " + l.ToString());
                            writer.WriteEndObject();
                        }
                        writer.WriteEndArray(); // Loops
                        // Zones
                        writer.WriteStartArray("Zones");
                        // zoneData is not grouped per FCP, so every FCP object repeats the same
                        // full zone list; "S_Zone_5" matches the ZoneNumber references written for
                        // devices.
                        foreach (var v in zoneData)
                        {
                            writer.WriteStartObject();
                            writer.WriteString("GUID", siteObjectGUID + "_Zone_" + v.ToString());
                            writer.WriteString("Name", "Zone " + v.ToString());
                            writer.WriteEndObject();
                        }
                        writer.WriteEndArray(); // Zones
                        writer.WriteEndObject();
                    }
                    writer.WriteEndArray(); // FCPs
                    writer.WriteEndObject();
                    writer.WriteEndArray(); // Fire systems

                    // buildings
                    writer.WriteStartArray("Buildings");
                    // Buildings are fetched only after systems; floors whose BuildingID matches
                    // none of them appear under no building.
                    IEnumerable<BuildingModel> buildings = null;
                    DispatcherHelper.UIDispatcher.Invoke(() =>
                    {
                        buildings = _modelPS.GetBuildings(Site);
                    });
                    foreach (BuildingModel building in buildings)
                    {
                        // Deferred filter over the floors fetched earlier, evaluated inside
                        // _WriteBuildingToJSON.
                        var buildingFloors = from f in floors where f.BuildingID == building.BuildingID select f;
                        _WriteBuildingToJSON(building, buildingFloors, writer);
                    }
                    writer.WriteEndArray();

                    // end of site
                    writer.WriteEndObject();
                    // Closes the single site object and the Site array.
                    writer.WriteEndArray();

                    // end of document
                    writer.WriteEndObject();
                    // Utf8JsonWriter buffers internally; without this Flush the MemoryStream could
                    // lack the end of the document.
                    writer.Flush();

                    // finally, save the file
                    using (FileStream fileStream = new FileStream(filePath, FileMode.Create, FileAccess.Write))
                    {
                        // WriteTo copies the whole buffer regardless of stream position;
                        // FileMode.Create truncates an existing file, and this point is reached
                        // only when everything above succeeded.
                        stream.WriteTo(fileStream);
                    }
                }
            });
        }

        //==================================================

        private static void _WriteSiteDataToJSON(SiteModel model, Utf8JsonWriter writer)
        {
            Debug.Assert(model != null);
            Debug.Assert(writer != null);

            // Writes site properties into an object the caller has already opened; Name and
            // Description are written unconditionally, while the creator and maintainer fields are
            // omitted when empty. Key strings are part of the output format and change it if
            // edited.
            String val = model.GUID.ToString();
            writer.WriteString("GUID", val);
            writer.WriteString("Name", model.Name);
            writer.WriteString("Description", model.Description);
            // Utc mode converts the timestamps to UTC and writes them in ISO 8601 form.
            val = XmlConvert.ToString(model.CreationDateTime, XmlDateTimeSerializationMode.Utc);
            writer.WriteString("CreationDateTime", val);
            val = XmlConvert.ToString(model.LastModificationDateTime, XmlDateTimeSerializationMode.Utc);
            writer.WriteString("LastModificationDateTime", val);
            if (!String.IsNullOrEmpty(model.CreatorName))
                writer.WriteString("CreatorName", model.CreatorName);
            if (!String.IsNullOrEmpty(model.CreatorContacts))
                writer.WriteString("CreatorContacts", model.CreatorContacts);
            if (!String.IsNullOrEmpty(model.MantainerName))
                writer.WriteString("MantainerName", model.MantainerName);
            if (!String.IsNullOrEmpty(model.MantainerContacts))
                writer.WriteString("MantainerContacts", model.MantainerContacts);
        }

        //==================================================

        private static void _WriteSystemDataToJSON(SystemModel model, DiscoveryDataModel discoveryData,
            IEnumerable<NetworkDeviceLinkModel> deniedLinks, NetworkDeviceModel coordinator, String siteGUID, Utf8JsonWriter writer)
        {
            Debug.Assert(model != null);
            Debug.Assert(writer != null);

            // Writes system properties into the object Execute opened; the coordinator is used
            // only to build the loop reference.
            String val = model.GUID.ToString();
            writer.WriteString("GUID", val);

            // Example: site "S" with a coordinator on FCP 3 loop 2 gives LoopNumberGUID
            // "S_FCP_3_L_2"; without both numbers the key is left out.
            if (coordinator != null && coordinator.FCPNumber != null && coordinator.FCPLoopNumber != null)
            {
                val = siteGUID + "_FCP_" + coordinator.FCPNumber.ToString() + "_L_" + coordinator.FCPLoopNumber.ToString();
                writer.WriteString("LoopNumberGUID", val);
            }

            writer.WriteString("Color", model.Color);
            writer.WriteString("Description", model.Description);
            val = XmlConvert.ToString(model.SystemCode);
            writer.WriteString("SystemCode", val);
            // Channel values are cast to Byte and written as their numeric value in string form.
            val = XmlConvert.ToString((Byte)model.NetworkChannelA);
            writer.WriteString("NetworkChannelA", val);
            val = XmlConvert.ToString((Byte)model.NetworkChannelB);
            writer.WriteString("NetworkChannelB", val);
            val = XmlConvert.ToString(model.ExternalJammingLevel);
            writer.WriteString("ExternalJammingLevel", val);
            val = XmlConvert.ToString(model.ExternalJammingDuration);
            writer.WriteString("ExternalJammingDuration", val);
            val = XmlConvert.ToString((UInt16)model.ExternalJammingAction);
            writer.WriteString("ExternalJammingAction", val);
            // Each backup network or field channel is written only when set, so readers must treat
            // these keys as optional.
            if (model.BackupNetworkChannelC != null)
            {
                val = XmlConvert.ToString((Byte)model.BackupNetworkChannelC);
                writer.WriteString("BackupNetworkChannelC", val);
            }
            if (model.BackupNetworkChannelD != null)
            {
                val = XmlConvert.ToString((Byte)model.BackupNetworkChannelD);
                writer.WriteString("BackupNetworkChannelD", val);
            }
            if (model.BackupNetworkChannelE != null)
            {
                val = XmlConvert.ToString((Byte)model.BackupNetworkChannelE);
                writer.WriteString("BackupNetworkChannelE", val);
            }
            if (model.BackupFieldsChannelC != null)
            {
                val = XmlConvert.ToString((Byte)model.BackupFieldsChannelC);
                writer.WriteString("BackupFieldsChannelC", val);
            }
            if (model.BackupFieldsChannelD != null)
            {
                val = XmlConvert.ToString((Byte)model.BackupFieldsChannelD);
                writer.WriteString("BackupFieldsChannelD", val);
            }
            if (model.BackupFieldsChannelE != null)
            {
                val = XmlConvert.ToString((Byte)model.BackupFieldsChannelE);
                writer.WriteString("BackupFieldsChannelE", val);
            }
        }

        //==================================================

        private static void _WriteNetworkDeviceDataToJSON(NetworkDeviceModel model,
            String floorGUUID, String siteGUID, String hubGUID, String primaryHop, String secondaryHop, Utf8JsonWriter writer)
        {
            Debug.Assert(model != null);
            Debug.Assert(writer != null);

            // Returns before writing anything, leaving the caller's object with only ChildDevices;
            // within Execute, NeedProgramming already excludes the system, so only a missing
            // ExpanderNumber reaches this.
            if (model.NeedProgramming || (model.ExpanderNumber == null))
                return;

            String val = model.GUID.ToString();
            writer.WriteString("GUID", val);

            // An empty string from Execute means the device has no floor, and FloorGUID is then
            // left out.
            if (floorGUUID != "")
                writer.WriteString("FloorGUID", floorGUUID);
            // Coordinators get no HubGUID or hop keys; the hops are UniqueID strings, or left out
            // when unresolved.
            if (DeviceIdentifierHelper.IsCoordinator(model.Identifier) == false)
            {
                writer.WriteString("HubGUID", hubGUID);
                if (primaryHop != "")
                    writer.WriteString("PrimaryHop", primaryHop);
                if (secondaryHop != "")
                    writer.WriteString("SecondaryHop", secondaryHop);
            }
            // DevType is device type times 10 plus operational subtype; for example type 4 with
            // subtype 7 gives "47".
            val = XmlConvert.ToString((Byte)DeviceIdentifierHelper.GetDeviceType(model.Identifier) * 10 + DeviceIdentifierHelper.GetDeviceSubtype_Operational(model.Identifier));
            writer.WriteString("DevType", val);
            val = model.AppMCUFirmwareVersion.ToString(3);
            writer.WriteString("AppMCUFirmwareVersion", val);
            val = model.DevFirmwareVersion.ToString(3);
            writer.WriteString("DevFirmwareVersion", val);
            val = model.ProductionLot.ToString();
            writer.WriteString("ProductionLot", val);
            val = UniqueIDHelper.ToString(model.UniqueID);
            writer.WriteString("UniqueID", val);
            // Always true here, since a null ExpanderNumber returned early above.
            if (model.ExpanderNumber != null)
            {
                val = XmlConvert.ToString(model.ExpanderNumber.Value);
                writer.WriteString("ExpanderNumber", val);
            }
            // VirtualAddress is included only when the model reports it valid.
            if (model.HasValidVirtualAddressValue)
            {
                val = XmlConvert.ToString(model.VirtualAddress);
                writer.WriteString("VirtualAddress", val);
            }
            val = XmlConvert.ToString((Byte)model.CurrentNetworkChannelA);
            writer.WriteString("CurrentNetworkChannelA", val);
            val = XmlConvert.ToString((Byte)model.CurrentNetworkChannelB);
            writer.WriteString("CurrentNetworkChannelB", val);
            val = XmlConvert.ToString((Byte)model.FieldChannelA);
            writer.WriteString("FieldChannelA", val);
            val = XmlConvert.ToString((Byte)model.FieldChannelB);
            writer.WriteString("FieldChannelB", val);
            val = XmlConvert.ToString((Byte)model.CurrentFieldChannelA);
            writer.WriteString("CurrentFieldChannelA", val);
            val = XmlConvert.ToString((Byte)model.CurrentFieldChannelB);
            writer.WriteString("CurrentFieldChannelB", val);

            // Raw tamper and PSU configuration values are written unchanged, not decoded into
            // fields.
            val = XmlConvert.ToString(model.RawTamperConfiguration);
            writer.WriteString("TamperConfiguration", val);
            val = XmlConvert.ToString(model.RawPSUConfiguration);
            writer.WriteString("PSUConfiguration", val);
            val = XmlConvert.ToString(model.OffsetX);
            writer.WriteString("OffsetX", val);
            val = XmlConvert.ToString(model.OffsetY);
            writer.WriteString("OffsetY", val);
            // Comment is written only when non-empty; the fallback to String.Empty does not change
            // that.
            String comment = (model.Comment == null) ? String.Empty : model.Comment;
            if (!String.IsNullOrEmpty(model.Comment))
                writer.WriteString("Comment", comment);
            // ZoneNumber holds the generated zone GUID reference, for example "S_Zone_5", not the
            // bare number.
            if (model.FCPZoneNumber != null)
            {
                val = XmlConvert.ToString(model.FCPZoneNumber.Value);
                writer.WriteString("ZoneNumber", siteGUID + "_Zone_" + val);
            }

            // Only for this coordinator model: LegacyMode is XmlConvert's "true" or "false".
            VegaCoordinatorModel c = model as VegaCoordinatorModel;
            if (c != null)
            {
                val = XmlConvert.ToString(c.UseLegacyBehavior);
                writer.WriteString("LegacyMode", val);
            }

            // Evacuation hubs always get these two fixed schedule values.
            if (model is VegaEvacuationHubModel)
            {
                val = "0";
                writer.WriteString("FunctionScheduleWeeks", val);
                val = "1";
                writer.WriteString("DurationScheduleWeeks", val);
            }
        }

        //==================================================

        private static String _GetSmartEvacuationLightCloudDeviceType(Byte subtype)
        {
            // Maps an operational subtype to a five-digit device type string used as DevType; for
            // example 21 gives "12001" and 5 gives "14101", while any subtype not listed gives
            // "??", which is exported as is.
            switch (subtype)
            {
                // 12xxx
                case 21: return "12001";
                case 22: return "12002";
                case 23: return "12003";
                case 29: return "12004";
                case 30: return "12005";
                case 31: return "12006";

                case 6: return "12101";
                case 7: return "12102";
                case 8: return "12103";
                case 9: return "12104";
                case 10: return "12105";
                case 11: return "12106";
                case 12: return "12107";
                case 24: return "12108";
                case 25: return "12109";
                case 26: return "12110";
                case 27: return "12111";
                case 28: return "12112";
                case 32: return "12113";

                // 13xxx
                case 15: return "13001";
                case 16: return "13002";
                case 19: return "13003";
                case 20: return "13004";

                case 13: return "13101";
                case 14: return "13102";
                case 17: return "13103";
                case 18: return "13104";
                case 33: return "13105";

                // 14xxx
                case 5: return "14101";

                default: return "??";
            }
        }

        //==================================================

        private static void _WriteChildDeviceToJSON(ChildDeviceModel model, String floorGUUID, String siteGUID, Utf8JsonWriter writer)
        {
            // Asserts apply only in debug builds; the writer must already be inside an array, here
            // ChildDevices.
            Debug.Assert(model != null);
            Debug.Assert(writer != null);

            // The child is skipped entirely, writing no object; within Execute such children
            // already exclude their system, so this check does not trigger there.
            if ((model.ExpanderNumber == null) || (model.NeedLink == true))
                return;

            writer.WriteStartObject();

            String val = model.GUID.ToString();
            writer.WriteString("GUID", val);

            if (floorGUUID != "")
                writer.WriteString("FloorGUID", floorGUUID);

            // DevType for children is device type times 100 plus operational subtype; for example
            // type 4 with subtype 7 gives "407".
            val = XmlConvert.ToString((Byte)DeviceIdentifierHelper.GetDeviceType(model.Identifier) * 100 + DeviceIdentifierHelper.GetDeviceSubtype_Operational(model.Identifier));

            // need to replace device type with final values for smart evacuation lights
            if (DeviceIdentifierHelper.GetDeviceType(model.Identifier) == DeviceType.SmartEvacuationLight_Synchronized)
            {
                // For synchronized smart evacuation lights the computed value is replaced by the
                // table lookup, and four fixed schedule fields are added before DevType.
                val = _GetSmartEvacuationLightCloudDeviceType(DeviceIdentifierHelper.GetDeviceSubtype_Operational(model.Identifier));
                writer.WriteString("ScheduledFunctionTestTS", "0");
                writer.WriteString("ScheduledFunctionTestSpan", "1");
                writer.WriteString("ScheduledDurationTestTS", "0");
                writer.WriteString("ScheduledDurationTestSpan", "1");
            }

            writer.WriteString("DevType", val);
            // Uses the full ToString() of the firmware version, not the three-component form used
            // for network devices.
            val = model.FirmwareVersion.ToString();
            writer.WriteString("FirmwareVersion", val);
            val = model.ProductionLot.ToString();
            writer.WriteString("ProductionLot", val);
            val = UniqueIDHelper.ToString(model.UniqueID);
            writer.WriteString("UniqueID", val);
            // DeviceNumber is optional, while VirtualAddress is always written for children,
            // unlike network devices.
            if (model.DeviceNumber != null)
            {
                val = XmlConvert.ToString(model.DeviceNumber.Value);
                writer.WriteString("DeviceNumber", val);
            }
            val = XmlConvert.ToString(model.VirtualAddress);
            writer.WriteString("VirtualAddress", val);
            val = XmlConvert.ToString(model.SupervisionPeriod);
            writer.WriteString("SupervisionPeriod", val);
            val = XmlConvert.ToString(model.LinkFaultTimeout);
            writer.WriteString("LinkFaultTimeout", val);

            // Raw LED, tamper, alarm and parameter values are written unchanged as numeric
            // strings.
            val = XmlConvert.ToString(model.RawLedConfiguration);
            writer.WriteString("LedConfiguration", val);
            val = XmlConvert.ToString(model.RawTamperConfiguration);
            writer.WriteString("TamperConfiguration", val);
            val = XmlConvert.ToString(model.RawAlarmConfiguration);
            writer.WriteString("AlarmConfiguration", val);
            val = XmlConvert.ToString(model.AutoShutdownPeriod);
            writer.WriteString("AutoShutdownPeriod", val);
            val = XmlConvert.ToString(model.RawParameter01);
            writer.WriteString("Parameter01", val);
            val = XmlConvert.ToString(model.RawParameter02);
            writer.WriteString("Parameter02", val);
            val = XmlConvert.ToString(model.OffsetX);
            writer.WriteString("OffsetX", val);
            val = XmlConvert.ToString(model.OffsetY);
            writer.WriteString("OffsetY", val);
            String comment = (model.Comment == null) ? String.Empty : model.Comment;
            if (!String.IsNullOrEmpty(model.Comment))
                writer.WriteString("Comment", comment);
            // Same zone reference format as for network devices, so it matches the GUIDs in
            // FireSystems.
            if (model.FCPZoneNumber != null)
            {
                val = XmlConvert.ToString(model.FCPZoneNumber.Value);
                writer.WriteString("ZoneNumber", siteGUID + "_Zone_" + val);
            }
            writer.WriteEndObject();
        }

        //==================================================

        private static void _WriteBuildingToJSON(BuildingModel model, IEnumerable<FloorModel> floors, Utf8JsonWriter writer)
        {
            Debug.Assert(model != null);
            Debug.Assert(writer != null);

            writer.WriteStartObject();
            // The building's Description is exported under the Name key; no separate name is
            // written.
            writer.WriteString("Name", model.Description);
            String val = model.GUID.ToString();
            writer.WriteString("GUID", val);

            writer.WriteStartArray("Floors");
            // Enumerating here runs the deferred floor filter built in Execute; an empty result
            // gives an empty Floors array.
            foreach (FloorModel floor in floors)
            {
                _WriteFloorToJSON(floor, writer);
            }
            writer.WriteEndArray();

            writer.WriteEndObject();

        }

        //==================================================

        private static void _WriteFloorToJSON(FloorModel model, Utf8JsonWriter writer)
        {
            Debug.Assert(model != null);
            Debug.Assert(writer != null);

            writer.WriteStartObject();
            String val = model.GUID.ToString();
            writer.WriteString("GUID", val);
            writer.WriteString("Description", model.Description);
            // XmlConvert formats the scale factor culture-invariantly, so a decimal point is used
            // whatever the UI culture.
            val = XmlConvert.ToString(model.BackgroundImageScaleFactor);
            writer.WriteString("BackgroundImageScaleFactor", val);
            if (model.BackgroundImage != null)
            {
                // The image bytes are embedded as a data URI always labelled PNG; base64 grows the
                // size by about a third, so a 3 MB image becomes roughly 4 MB of text.
                val = "data:image/png;base64," + Convert.ToBase64String(model.BackgroundImage);
                writer.WriteString("BackgroundImage", val);
            }
            writer.WriteEndObject();
        }
    }
}
