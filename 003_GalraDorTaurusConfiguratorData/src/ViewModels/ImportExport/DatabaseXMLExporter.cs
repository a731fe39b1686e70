/*
 * Exports one site and its systems into a compressed XML file. Execute first checks that a site
 * and at least one system are set, then builds an XmlDocument on a worker thread and fetches every
 * model collection through _modelPS on the UI dispatcher. Each private serializer appends one
 * element to the parent it is given and writes the model's properties as attributes. The site and
 * system serializers also hand back empty container elements through out parameters, and later
 * steps fill those containers. The finished document passes through a GZipStream into the
 * CryptoStream from _CreateOutputStream and then into the target file.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using System.Xml;
using System.IO.Compression;
using GalaSoft.MvvmLight.Threading;
using GalraDor.TaurusConfigurator.Localization;
using GalraDor.TaurusConfigurator.Data.Models;

namespace GalraDor.TaurusConfigurator.Data.ViewModels.ImportExport
{
    /// <summary>
    /// Exporter that writes the site selected in the base class, plus the systems listed in
    /// Systems, as one compressed XML document. All the XML building is done by static helpers, so
    /// the only state shared between steps is the XmlDocument and the container elements passed
    /// between them.
    /// </summary>
    public class DatabaseXMLExporter : DatabaseExporter
    {
        #region Construction and destruction

        /// <summary>
        /// Only sets the file dialog metadata. The persistence service passed in is kept by the
        /// base class and reached here through _modelPS.
        /// </summary>
        public DatabaseXMLExporter(IModelPersistenceService modelPS)
            : base(modelPS)
        {
            // The default extension is given without a leading dot.
            DefaultFileExtension = "tsf";
            // The filter uses the pipe-separated "label|pattern" format that file dialogs expect.
            // Only the label is localized, and the "*.tsf" pattern stays fixed.
            FileFilter = GettextHelper.Catalog.GetString("Taurus site files") + " (*.tsf)|*.tsf";
        }

        #endregion


        #region DatabaseExporter overrrides

        /// <summary>
        /// Validation runs before Task.Run, so a missing site or an empty system list makes the
        /// returned task fail at once and no file is created. After that, all building and writing
        /// happens on a thread-pool thread. Each model query is marshalled back to the UI thread
        /// one call at a time.
        /// </summary>
        public override async Task Execute(string filePath)
        {
            // The assertion only fires in debug builds. In release builds a null path reaches
            // File.Open inside the task.
            Debug.Assert(filePath != null);

            // Check whether any data are available for export
            if (Site == null) throw new InvalidOperationException(GettextHelper.Catalog.GetString("Invalid site"));
            // Count() enumerates the whole sequence just to test for emptiness. Both a null and an
            // empty Systems make the export fail with the localized "Invalid systems" message.
            if (Systems == null || Systems.Count() == 0) throw new InvalidOperationException(GettextHelper.Catalog.GetString("Invalid systems"));

            // Run the export asynchronously
            await Task.Run(() =>
            {
                // Retrieve the database version
                int databaseVersion = 0;
                // Invoke blocks the worker until the delegate has run on the UI thread. The
                // captured local is therefore assigned before it is written into the root element.
                DispatcherHelper.UIDispatcher.Invoke(() =>
                {
                    databaseVersion = _modelPS.GetDatabaseVersion();
                    // A stored database version of 7 is written to the file as 6. Every other
                    // value is written unchanged, so 5 stays 5 and 8 stays 8.
                    if (databaseVersion == 7)
                    {
                        databaseVersion = 6;
                    }
                });

                // OEM Variant
                var oemVariant = OEMVariant;
                // Six specific OEM variants are collapsed into one base variant in the exported
                // file. Any other variant is written as it is, because oemVariant starts as a copy
                // of OEMVariant.
                if (OEMVariant == Data.DataTypes.OEMVariant.TauREX_Torlanex ||
                    OEMVariant == Data.DataTypes.OEMVariant.TauREX_Obvitia ||
                    OEMVariant == Data.DataTypes.OEMVariant.TauREX_EldaTix ||
                    OEMVariant == Data.DataTypes.OEMVariant.TauREX_Fusion ||
                    OEMVariant == Data.DataTypes.OEMVariant.TauREX_PriroDor ||
                    OEMVariant == Data.DataTypes.OEMVariant.TauREX_Lites)
                {
                    // Only the exported value changes here. The OEMVariant property itself is left
                    // untouched.
                    oemVariant = Data.DataTypes.OEMVariant.TauREX;
                }

                // Generate the root element
                var document = new XmlDocument();
                // The document has a single root element. Every other element created later hangs
                // below it through the Site element.
                var rootElement = document.CreateElement("TaurusSite");
                document.AppendChild(rootElement);
                // An empty or null SoftwareName is replaced by a visible placeholder text, so the
                // attribute is never blank.
                var str = !string.IsNullOrEmpty(SoftwareName) ? SoftwareName : "<Software name>";
                rootElement.SetAttribute("SoftwareName", str);
                // The version is written with three components. A missing version falls back to
                // "0.0.0", which has the same three-part shape.
                str = SoftwareVersion != null ? SoftwareVersion.ToString(3) : "0.0.0";
                rootElement.SetAttribute("SoftwareVersion", str);
                // The enum is cast to UInt16 before conversion, so the file holds the numeric
                // value and not the enum member's name. Renaming an enum member does not change
                // the file, but renumbering one does.
                str = XmlConvert.ToString((UInt16)oemVariant);
                rootElement.SetAttribute("OEMVariant", str);
                // The software variant is written as a numeric value in the same way as the OEM
                // variant.
                str = XmlConvert.ToString((UInt16)SoftwareVariant);
                rootElement.SetAttribute("SoftwareVariant", str);
                str = XmlConvert.ToString(databaseVersion);
                rootElement.SetAttribute("DatabaseVersion", str);
                // The frequency band is cast to a byte, so its numeric value must fit in 0 to 255.
                str = XmlConvert.ToString((Byte)FrequencyBand);
                rootElement.SetAttribute("FrequencyBand", str);
                // Optional attributes are left out when null or empty. A reader must treat a
                // missing Author or AdditionalNotes as empty.
                if (!string.IsNullOrEmpty(Author)) rootElement.SetAttribute("Author", Author);
                if (!string.IsNullOrEmpty(AdditionalNotes)) rootElement.SetAttribute("AdditionalNotes", AdditionalNotes);

                // Serialize the site
                _SerializeSiteToXML(Site, document, rootElement, out XmlElement systemsElement, out XmlElement floorsElement, out XmlElement buildingsElement);

                // Serialize the systems
                foreach (var system in Systems)
                {
                    // Serialize system and obtain the parent of the network devices
                    DiscoveryDataModel discoveryData = null;
                    // Each query is a separate Invoke. The worker waits for every one of them, so
                    // discoveryData, deniedLinks and linkIndexTable are all set before the system
                    // serializer reads them.
                    DispatcherHelper.UIDispatcher.Invoke(() => discoveryData = _modelPS.GetDiscoveryData(system));
                    IEnumerable<NetworkDeviceLinkModel> deniedLinks = null;
                    DispatcherHelper.UIDispatcher.Invoke(() => deniedLinks = _modelPS.GetNetworkDeviceDeniedLinks(system));
                    byte[,] linkIndexTable = null;
                    DispatcherHelper.UIDispatcher.Invoke(() => linkIndexTable = _modelPS.GetNetworkDeviceLinkIndexTable(system));
                    // The system serializer returns, through its out parameters, the
                    // NetworkDevices and ChildDevices containers. Those containers are already
                    // attached to this System element.
                    _SerializeSystemToXML(system, discoveryData, deniedLinks, linkIndexTable, document, systemsElement, out XmlElement networkDevicesElement, out XmlElement childDevicesElement);

                    // Serialize network devices
                    IEnumerable<NetworkDeviceModel> networkDevices = null;
                    // The device list for this system is fetched on the UI thread. The foreach
                    // below then walks it on the worker thread.
                    DispatcherHelper.UIDispatcher.Invoke(() => networkDevices = _modelPS.GetNetworkDevices(system));
                    foreach (var networkDevice in networkDevices)
                    {
                        // Every network device is appended to the container of the current system,
                        // so devices stay grouped under their own System element.
                        _SerializeNetworkDeviceToXML(networkDevice, document, networkDevicesElement);
                    }

                    // Serialize child devices
                    IEnumerable<ChildDeviceModel> childDevices = null;
                    // Child devices are fetched in the same way as network devices, one Invoke per
                    // system.
                    DispatcherHelper.UIDispatcher.Invoke(() => childDevices = _modelPS.GetChildDevices(system));
                    foreach (var childDevice in childDevices)
                    {
                        // Child devices go into their own container, which sits next to
                        // NetworkDevices inside the same System element.
                        _SerializeChildDeviceToXML(childDevice, document, childDevicesElement);
                    }
                }

                // Serialize buildings
                IEnumerable<BuildingModel> buildings = null;
                // Buildings and floors belong to the site, not to a system, so they are written
                // once after the system loop. Their containers were created by the site
                // serializer.
                DispatcherHelper.UIDispatcher.Invoke(() => buildings = _modelPS.GetBuildings(Site));
                foreach (var building in buildings)
                {
                    // Each building is appended to the site-level Buildings container.
                    _SerializeBuildingToXML(building, document, buildingsElement);
                }

                // Serialize floors
                IEnumerable<FloorModel> floors = null;
                // Floors are fetched for the site as a whole, not for each system.
                DispatcherHelper.UIDispatcher.Invoke(() => floors = _modelPS.GetFloors(Site));
                foreach(var floor in floors)
                {
                    // Even though floors are filled after systems, the Floors element still
                    // appears before Buildings. Its position was fixed when the site serializer
                    // created the containers.
                    _SerializeFloorToXML(floor, document, floorsElement);
                }

                // Save to file
                using (FileStream outputFileStream = File.Open(filePath, FileMode.Create))
                using (CryptoStream cryptoStream = _CreateOutputStream(outputFileStream))
                using (GZipStream zipStream = new GZipStream(cryptoStream, CompressionMode.Compress))       
                {
                    // The streams nest as XML, then GZip, then the crypto stream, then the file,
                    // so the data is compressed before it reaches the crypto stream. Disposal runs
                    // from the innermost stream outwards: GZip writes its trailer first, then the
                    // crypto stream finishes its last block, then the file closes. FileMode.Create
                    // replaces any existing file with that path.
                    document.Save(zipStream);
                }
            });
        }

        #endregion


        #region Privates: XML serialization, site and systems

        /// <summary>
        /// Creates the Site element and its three empty containers, then writes the site's
        /// attributes. Execute uses only the out parameters and ignores the returned element.
        /// </summary>
        private static XmlElement _SerializeSiteToXML(SiteModel model, XmlDocument document, XmlElement parentElement, out XmlElement systemsElement, out XmlElement floorsElement, out XmlElement buildingsElement)
        {
            // These checks exist only in debug builds. In release builds a null argument fails at
            // its first use.
            Debug.Assert(model != null);
            Debug.Assert(document != null);
            Debug.Assert(parentElement != null);

            // Create and append the site element to the parent
            var siteElement = document.CreateElement("Site");
            // The Site element is attached before it is filled. Attribute and child order do not
            // depend on when it is appended.
            parentElement.AppendChild(siteElement);

            // Manage sub-elements
            systemsElement = document.CreateElement("Systems");
            // The containers are appended in the order Systems, Floors, Buildings. That order is
            // what appears in the file, whatever order the caller fills them in.
            siteElement.AppendChild(systemsElement);
            floorsElement = document.CreateElement("Floors");
            siteElement.AppendChild(floorsElement);
            buildingsElement = document.CreateElement("Buildings");
            siteElement.AppendChild(buildingsElement);

            // Serialize model
            string value = XmlConvert.ToString(model.SiteID);
            // XmlConvert formats numbers with invariant, XML-schema rules. The output therefore
            // does not depend on the machine's culture settings.
            siteElement.SetAttribute("SiteID", value);
            // Name and Description are always written. Unlike the creator and maintainer fields,
            // they are not filtered for empty values.
            siteElement.SetAttribute("Name", model.Name);
            siteElement.SetAttribute("Description", model.Description);
            // Times are written in UTC in XML-schema dateTime form. The same site exported from
            // machines in different time zones gives the same text.
            value = XmlConvert.ToString(model.CreationDateTime, XmlDateTimeSerializationMode.Utc);
            siteElement.SetAttribute("CreationDateTime", value);
            value = XmlConvert.ToString(model.LastModificationDateTime, XmlDateTimeSerializationMode.Utc);
            siteElement.SetAttribute("LastModificationDateTime", value);
            // The creator and maintainer fields are optional and are omitted when null or empty.
            // The attribute names are spelled exactly as the code writes them, and a reader must
            // match that spelling.
            if (!string.IsNullOrEmpty(model.CreatorName)) siteElement.SetAttribute("CreatorName", model.CreatorName);
            if (!string.IsNullOrEmpty(model.CreatorContacts)) siteElement.SetAttribute("CreatorContacts", model.CreatorContacts);
            if (!string.IsNullOrEmpty(model.MantainerName)) siteElement.SetAttribute("MantainerName", model.MantainerName);
            if (!string.IsNullOrEmpty(model.MantainerContacts)) siteElement.SetAttribute("MantainerContacts", model.MantainerContacts);
            // The GUID is optional. When present, it is written with Guid.ToString(), which gives
            // the 36-character hyphenated form.
            if (model.GUID != null)
            {
                value = model.GUID.Value.ToString();
                siteElement.SetAttribute("GUID", value);
            }

            // Returning the element keeps the signature in line with the other serializers, even
            // though Execute does not use it.
            return siteElement;
        }

        /// <summary>
        /// Writes one System element with its two device containers, its scalar attributes, and
        /// optional DiscoveryData, DeniedLinks and LinkIndexTable children. The containers are
        /// appended first, so the children end up ordered NetworkDevices, ChildDevices,
        /// DiscoveryData, DeniedLinks, LinkIndexTable, even though the caller fills the device
        /// containers afterwards.
        /// </summary>
        private static XmlElement _SerializeSystemToXML(SystemModel model, DiscoveryDataModel discoveryData, IEnumerable<NetworkDeviceLinkModel> deniedLinks, byte[,] linkIndexTable, XmlDocument document, XmlElement parentElement, out XmlElement networkDevicesElement, out XmlElement childDevicesElement)
        {
            Debug.Assert(model != null);
            Debug.Assert(document != null);
            Debug.Assert(parentElement != null);

            //  Create and append the system element to the parent
            var systemElement = document.CreateElement("System");
            parentElement.AppendChild(systemElement);

            // Create and append sub-level elements to the system element
            networkDevicesElement = document.CreateElement("NetworkDevices");
            // This container is handed back through an out parameter, and Execute fills it with
            // NetworkDevice elements.
            systemElement.AppendChild(networkDevicesElement);
            childDevicesElement = document.CreateElement("ChildDevices");
            systemElement.AppendChild(childDevicesElement);

            // Serialize model
            string value = XmlConvert.ToString(model.SiteID);
            // Each system repeats its SiteID, so a reader can check that it belongs to the
            // enclosing site.
            systemElement.SetAttribute("SiteID", value);
            value = XmlConvert.ToString(model.SystemID);
            systemElement.SetAttribute("SystemID", value);
            systemElement.SetAttribute("Color", model.Color);
            systemElement.SetAttribute("Description", model.Description);
            value = XmlConvert.ToString(model.SystemCode);
            systemElement.SetAttribute("SystemCode", value);
            // Channel and action enums are written as their byte values, not their names.
            value = XmlConvert.ToString((byte)model.NetworkChannelA);
            systemElement.SetAttribute("NetworkChannelA", value);
            value = XmlConvert.ToString((byte)model.NetworkChannelB);
            systemElement.SetAttribute("NetworkChannelB", value);
            value = XmlConvert.ToString(model.ExternalJammingLevel);
            systemElement.SetAttribute("ExternalJammingLevel", value);
            value = XmlConvert.ToString(model.ExternalJammingDuration);
            systemElement.SetAttribute("ExternalJammingDuration", value);
            value = XmlConvert.ToString((byte)model.ExternalJammingAction);
            systemElement.SetAttribute("ExternalJammingAction", value);
            // The six backup channels are optional, and each one is written only when it has a
            // value. The explicit byte cast unwraps the nullable value, so the null check must
            // come before it.
            if (model.BackupNetworkChannelC != null)
            {
                value = XmlConvert.ToString((byte)model.BackupNetworkChannelC);
                systemElement.SetAttribute("BackupNetworkChannelC", value);
            }
            if (model.BackupNetworkChannelD != null)
            {
                value = XmlConvert.ToString((byte)model.BackupNetworkChannelD);
                systemElement.SetAttribute("BackupNetworkChannelD", value);
            }
            if (model.BackupNetworkChannelE != null)
            {
                value = XmlConvert.ToString((byte)model.BackupNetworkChannelE);
                systemElement.SetAttribute("BackupNetworkChannelE", value);
            }
            if (model.BackupFieldsChannelC != null)
            {
                value = XmlConvert.ToString((byte)model.BackupFieldsChannelC);
                systemElement.SetAttribute("BackupFieldsChannelC", value);
            }
            if (model.BackupFieldsChannelD != null)
            {
                value = XmlConvert.ToString((byte)model.BackupFieldsChannelD);
                systemElement.SetAttribute("BackupFieldsChannelD", value);
            }
            if (model.BackupFieldsChannelE != null)
            {
                value = XmlConvert.ToString((byte)model.BackupFieldsChannelE);
                systemElement.SetAttribute("BackupFieldsChannelE", value);
            }
            // The last edit source is written as a byte value, in the same way as the channel
            // enums.
            value = XmlConvert.ToString((byte)model.LastEditSource);
            systemElement.SetAttribute("LastEditSource", value);
            // Booleans come out as "true" or "false".
            value = XmlConvert.ToString(model.NeedDiscovery);
            systemElement.SetAttribute("NeedDiscovery", value);
            // The view and edit passwords are written as they are held in the model, with no
            // transformation applied here.
            value = XmlConvert.ToString(model.PasswordView);
            systemElement.SetAttribute("PasswordView", value);
            value = XmlConvert.ToString(model.PasswordEdit);
            systemElement.SetAttribute("PasswordEdit", value);
            if (model.GUID != null)
            {
                value = model.GUID.Value.ToString();
                systemElement.SetAttribute("GUID", value);
            }
            // The checksum attribute appears only when the model has one. Readers must treat its
            // absence as "no checksum".
            if (model.LastChecksum != null)
            {
                value = XmlConvert.ToString(model.LastChecksum.Value);
                systemElement.SetAttribute("LastChecksum", value);

            }

            // Save discovery data if any exist
            if (discoveryData != null)
            {
                // Create and append the discovery data element
                var discoveryDataElement = document.CreateElement("DiscoveryData");
                // The DiscoveryData element exists only when discovery data was returned for the
                // system.
                systemElement.AppendChild(discoveryDataElement);

                // Serialize discovery data model
                value = XmlConvert.ToString(discoveryData.System.SystemID);
                // This SystemID is read from the discovery data's own System reference, not from
                // the system model that was passed in.
                discoveryDataElement.SetAttribute("SystemID", value);
                value = XmlConvert.ToString(discoveryData.DateTime, XmlDateTimeSerializationMode.Utc);
                discoveryDataElement.SetAttribute("DateTime", value);
                value = XmlConvert.ToString(discoveryData.IsMark2Included);
                discoveryDataElement.SetAttribute("IsMark2Included", value);

                // Save encoded matrices
                var linkQualityMatrixElement = document.CreateElement("LinkQualityMatrix");
                // Each matrix is stored as element text, in the form its model's encode method
                // produces. XmlDocument escapes any markup characters on save.
                linkQualityMatrixElement.InnerText = discoveryData.GetEncodedLinkQualityMatrix();
                discoveryDataElement.AppendChild(linkQualityMatrixElement);
                var packetReceivedRatioMatrixElement = document.CreateElement("PacketReceivedRatioMatrix");
                packetReceivedRatioMatrixElement.InnerText = discoveryData.GetEncodedPacketReceivedRatioMatrix();
                discoveryDataElement.AppendChild(packetReceivedRatioMatrixElement);
                var distanceMatrixElement = document.CreateElement("DistanceMatrix");
                distanceMatrixElement.InnerText = discoveryData.GetEncodedDistanceMatrix();
                discoveryDataElement.AppendChild(distanceMatrixElement);
                var workingDistanceMatrixElement = document.CreateElement("WorkingDistanceMatrix");
                workingDistanceMatrixElement.InnerText = discoveryData.GetEncodedWorkingDistanceMatrix();
                discoveryDataElement.AppendChild(workingDistanceMatrixElement);
            }

            // Save list of the denied links (if any) for every network device in the system
            if(deniedLinks != null)
            {
                // Create and append the denied links element
                var deniedLinksElement = document.CreateElement("DeniedLinks");
                // A null list produces no DeniedLinks element. An empty list still produces an
                // empty one. A reader can therefore tell "not fetched" apart from "no denied
                // links".
                systemElement.AppendChild(deniedLinksElement);

                // Serialize all links
                foreach (var model_deniedLink in deniedLinks)
                {
                    // Create a denied link element
                    var deniedLinkElement = document.CreateElement("DeniedLink");
                    // Each denied link becomes its own element with three identifier attributes:
                    // the system, the source device and the target device.
                    deniedLinksElement.AppendChild(deniedLinkElement);

                    // Serialize model
                    value = XmlConvert.ToString(model_deniedLink.SystemID);
                    deniedLinkElement.SetAttribute("SystemID", value);
                    value = XmlConvert.ToString(model_deniedLink.SourceNetworkDeviceID);
                    deniedLinkElement.SetAttribute("SourceNetworkDeviceID", value);
                    value = XmlConvert.ToString(model_deniedLink.TargetNetworkDeviceID);
                    deniedLinkElement.SetAttribute("TargetNetworkDeviceID", value);
                }
            }

            // Save link index table (if any) for every expander associated to the system
            if (linkIndexTable != null)
            {
                // Create and append the link index table element
                var linkIndexTableElement = document.CreateElement("LinkIndexTable");
                // The table is written in full whenever it exists, with no check for empty cells.
                // That always gives 16 x 32 = 512 rows.
                systemElement.AppendChild(linkIndexTableElement);

                // Serialize the 32x16 = 512 rows
                for(int i = 0; i < 16; i++)
                {
                    // The array must be at least 16 by 32. A smaller array throws
                    // IndexOutOfRangeException, and cells beyond those bounds are never written.
                    // Rows run through all 32 device slots of one expander before moving to the
                    // next expander.
                    for (int j = 0; j < 32; j++)
                    {
                        // Create a link index table row
                        var linkIndexTableRowElement = document.CreateElement("LinkIndexTableRow");
                        linkIndexTableElement.AppendChild(linkIndexTableRowElement);

                        // Set attributes
                        value = XmlConvert.ToString(i + 1);
                        // Numbers are 1-based in the file and 0-based in the array. For example,
                        // linkIndexTable[2, 5] becomes ExpanderNumber 3, DeviceNumber 6.
                        linkIndexTableRowElement.SetAttribute("ExpanderNumber", value);
                        value = XmlConvert.ToString(j + 1);
                        linkIndexTableRowElement.SetAttribute("DeviceNumber", value);
                        // Each cell value is written as a byte in its LinkIndex attribute.
                        var linkIndex = linkIndexTable[i, j];
                        value = XmlConvert.ToString(linkIndex);
                        linkIndexTableRowElement.SetAttribute("LinkIndex", value);
                    }
                }
            }

            return systemElement;
        }

        /// <summary>
        /// Writes one NetworkDevice element with its configuration attributes and a RoutingTable
        /// child. The method is called once for each device, inside the NetworkDevices container of
        /// the device's system.
        /// </summary>
        private static XmlElement _SerializeNetworkDeviceToXML(NetworkDeviceModel model, XmlDocument document, XmlElement parentElement)
        {
            Debug.Assert(model != null);
            Debug.Assert(document != null);
            Debug.Assert(parentElement != null);

            // Create and append the element to the parent
            var networkDeviceElement = document.CreateElement("NetworkDevice");
            parentElement.AppendChild(networkDeviceElement);

            // Serialize model
            string value = XmlConvert.ToString(model.SystemID);
            // FloorID is optional. A device with no floor simply has no FloorID attribute.
            networkDeviceElement.SetAttribute("SystemID", value);
            if (model.FloorID != null)
            {
                value = XmlConvert.ToString(model.FloorID.Value);
                networkDeviceElement.SetAttribute("FloorID", value);
            }
            value = XmlConvert.ToString(model.NetworkDeviceID);
            networkDeviceElement.SetAttribute("NetworkDeviceID", value);
            // The identifier is cast to UInt32, so its numeric value is stored.
            value = XmlConvert.ToString((UInt32)model.Identifier);
            networkDeviceElement.SetAttribute("Identifier", value);
            // Both firmware versions are written with three components, as the root
            // SoftwareVersion is.
            value = model.AppMCUFirmwareVersion.ToString(3);
            networkDeviceElement.SetAttribute("AppMCUFirmwareVersion", value);
            value = model.DevFirmwareVersion.ToString(3);
            networkDeviceElement.SetAttribute("DevFirmwareVersion", value);
            // ProductionLot uses its own ToString, not XmlConvert.
            value = model.ProductionLot.ToString();
            networkDeviceElement.SetAttribute("ProductionLot", value);
            value = XmlConvert.ToString(model.UniqueID);
            networkDeviceElement.SetAttribute("UniqueID", value);
            if (model.ExpanderNumber != null)
            {
                value = XmlConvert.ToString(model.ExpanderNumber.Value);
                networkDeviceElement.SetAttribute("ExpanderNumber", value);
            }
            value = XmlConvert.ToString(model.VirtualAddress);
            networkDeviceElement.SetAttribute("VirtualAddress", value);
            value = XmlConvert.ToString((byte)model.CurrentNetworkChannelA);
            networkDeviceElement.SetAttribute("CurrentNetworkChannelA", value);
            value = XmlConvert.ToString((byte)model.CurrentNetworkChannelB);
            networkDeviceElement.SetAttribute("CurrentNetworkChannelB", value);
            value = XmlConvert.ToString((byte)model.FieldChannelA);
            networkDeviceElement.SetAttribute("FieldChannelA", value);
            value = XmlConvert.ToString((byte)model.FieldChannelB);
            networkDeviceElement.SetAttribute("FieldChannelB", value);
            value = XmlConvert.ToString((byte)model.CurrentFieldChannelA);
            networkDeviceElement.SetAttribute("CurrentFieldChannelA", value);
            value = XmlConvert.ToString((byte)model.CurrentFieldChannelB);
            networkDeviceElement.SetAttribute("CurrentFieldChannelB", value);
            // The model's Raw properties are written under names without the "Raw" prefix. For
            // example, RawTamperConfiguration becomes TamperConfiguration, and a reader must use
            // these shorter names.
            value = XmlConvert.ToString(model.RawTamperConfiguration);
            networkDeviceElement.SetAttribute("TamperConfiguration", value);
            value = XmlConvert.ToString(model.RawPSUConfiguration);
            networkDeviceElement.SetAttribute("PSUConfiguration", value);
            // Ten generic parameters are written here. The child device serializer writes fifteen.
            value = XmlConvert.ToString(model.RawParameter01);
            networkDeviceElement.SetAttribute("Parameter01", value);
            value = XmlConvert.ToString(model.RawParameter02);
            networkDeviceElement.SetAttribute("Parameter02", value);
            value = XmlConvert.ToString(model.RawParameter03);
            networkDeviceElement.SetAttribute("Parameter03", value);
            value = XmlConvert.ToString(model.RawParameter04);
            networkDeviceElement.SetAttribute("Parameter04", value);
            value = XmlConvert.ToString(model.RawParameter05);
            networkDeviceElement.SetAttribute("Parameter05", value);
            value = XmlConvert.ToString(model.RawParameter06);
            networkDeviceElement.SetAttribute("Parameter06", value);
            value = XmlConvert.ToString(model.RawParameter07);
            networkDeviceElement.SetAttribute("Parameter07", value);
            value = XmlConvert.ToString(model.RawParameter08);
            networkDeviceElement.SetAttribute("Parameter08", value);
            value = XmlConvert.ToString(model.RawParameter09);
            networkDeviceElement.SetAttribute("Parameter09", value);
            value = XmlConvert.ToString(model.RawParameter10);
            networkDeviceElement.SetAttribute("Parameter10", value);
            value = XmlConvert.ToString(model.OffsetX);
            networkDeviceElement.SetAttribute("OffsetX", value);
            value = XmlConvert.ToString(model.OffsetY);
            networkDeviceElement.SetAttribute("OffsetY", value);
            value = XmlConvert.ToString(model.NeedProgramming);
            networkDeviceElement.SetAttribute("NeedProgramming", value);
            // The comment is omitted when null or empty.
            if (!string.IsNullOrEmpty(model.Comment)) networkDeviceElement.SetAttribute("Comment", model.Comment);
            // The three FCP numbers are independent and optional. Any mix of them may appear.
            if (model.FCPNumber != null)
            {
                value = XmlConvert.ToString(model.FCPNumber.Value);
                networkDeviceElement.SetAttribute("FCPNumber", value);
            }
            if (model.FCPLoopNumber != null)
            {
                value = XmlConvert.ToString(model.FCPLoopNumber.Value);
                networkDeviceElement.SetAttribute("FCPLoopNumber", value);
            }
            if (model.FCPZoneNumber != null)
            {
                value = XmlConvert.ToString(model.FCPZoneNumber.Value);
                networkDeviceElement.SetAttribute("FCPZoneNumber", value);
            }
            if (model.GUID != null)
            {
                value = model.GUID.Value.ToString();
                networkDeviceElement.SetAttribute("GUID", value);
            }
            // This flag is always written, whatever the redundancy setting.
            value = XmlConvert.ToString(model.ConnectWithPasspartout);
            networkDeviceElement.SetAttribute("ConnectWithPasspartout", value);

            // Add extra attributes for redundancy system
            if (model.IsRedundancySupported)
            {
                // The partner unique ID and virtual address are written only for devices that
                // support redundancy.
                value = XmlConvert.ToString(model.OtherUniqueID);
                networkDeviceElement.SetAttribute("OtherUniqueID", value);
                value = XmlConvert.ToString(model.OtherVirtualAddress);
                networkDeviceElement.SetAttribute("OtherVirtualAddress", value);
            }
            // NeedRedundancyAlignment sits outside the redundancy check, so it is present on every
            // device.
            value = XmlConvert.ToString(model.NeedRedundancyAlignment);
            networkDeviceElement.SetAttribute("NeedRedundancyAlignment", value);

            // Create and append the routing table element to the model element
            var routingTableElement = document.CreateElement("RoutingTable");
            // RoutingTable is always created. A device with no rows still gets an empty
            // RoutingTable element.
            networkDeviceElement.AppendChild(routingTableElement);

            // Serialize child elements
            for (int i = 0; i < model.RoutingTable.Count(); i++)
            {
                // Rows are read by index, and Count() is evaluated again on each loop pass.
                var tableRow = model.RoutingTable[ i ];

                // Create a routing table row element
                var routingTableRowElement = document.CreateElement("RoutingTableRow");
                // One row element is written for each table entry, even when the row holds no
                // hops.
                routingTableElement.AppendChild(routingTableRowElement);

                // Serialize model
                value = XmlConvert.ToString(i);
                // TableRowID is the zero-based position in the model's table. For example, the
                // third row is written with TableRowID "2". Row identity therefore depends on list
                // order.
                routingTableRowElement.SetAttribute("TableRowID", value);
                // Each hop is optional. A row with both hops null keeps only its TableRowID, which
                // keeps the row count equal to the table length.
                if (tableRow.HopA != null)
                {
                    value = XmlConvert.ToString(tableRow.HopA.Value);
                    routingTableRowElement.SetAttribute("HopA", value);
                }
                if(tableRow.HopB != null)
                {
                    value = XmlConvert.ToString(tableRow.HopB.Value);
                    routingTableRowElement.SetAttribute("HopB", value);
                }
            }

            return networkDeviceElement; 
        }

        /// <summary>
        /// Writes one ChildDevice element inside the ChildDevices container of its system. Unlike
        /// network devices, it has no nested children.
        /// </summary>
        private static XmlElement _SerializeChildDeviceToXML(ChildDeviceModel model, XmlDocument document, XmlElement parentElement)
        {
            Debug.Assert(model != null);
            Debug.Assert(document != null);
            Debug.Assert(parentElement != null);

            // Create and append the element to the parent
            var childDeviceElement = document.CreateElement("ChildDevice");
            parentElement.AppendChild(childDeviceElement);

            // Serialize model
            string value = XmlConvert.ToString(model.SystemID);
            // Floor and parent network device are both optional references. Each is written only
            // when set.
            childDeviceElement.SetAttribute("SystemID", value);
            if (model.FloorID != null)
            {
                value = XmlConvert.ToString(model.FloorID.Value);
                childDeviceElement.SetAttribute("FloorID", value);
            }
            if (model.NetworkDeviceID != null)
            {
                value = XmlConvert.ToString(model.NetworkDeviceID.Value);
                childDeviceElement.SetAttribute("NetworkDeviceID", value);
            }
            value = XmlConvert.ToString(model.ChildDeviceID);
            childDeviceElement.SetAttribute("ChildDeviceID", value);
            value = XmlConvert.ToString((UInt32)model.Identifier);
            childDeviceElement.SetAttribute("Identifier", value);
            // The child firmware version uses the default ToString(), not the three-component form
            // used for network devices.
            value = model.FirmwareVersion.ToString();
            childDeviceElement.SetAttribute("FirmwareVersion", value);
            value = model.ProductionLot.ToString();
            childDeviceElement.SetAttribute("ProductionLot", value);
            value = XmlConvert.ToString(model.UniqueID);
            childDeviceElement.SetAttribute("UniqueID", value);
            if (model.ExpanderNumber != null)
            {
                value = XmlConvert.ToString(model.ExpanderNumber.Value);
                childDeviceElement.SetAttribute("ExpanderNumber", value);
            }
            // Expander and device numbers are optional here, even though the link index table
            // always covers all 16 x 32 positions.
            if (model.DeviceNumber != null)
            {
                value = XmlConvert.ToString(model.DeviceNumber.Value);
                childDeviceElement.SetAttribute("DeviceNumber", value);
            }
            value = XmlConvert.ToString(model.LinkIndex);
            childDeviceElement.SetAttribute("LinkIndex", value);
            value = XmlConvert.ToString(model.VirtualAddress);
            childDeviceElement.SetAttribute("VirtualAddress", value);
            value = XmlConvert.ToString(model.SupervisionPeriod);
            childDeviceElement.SetAttribute("SupervisionPeriod", value);
            value = XmlConvert.ToString(model.LinkFaultTimeout);
            childDeviceElement.SetAttribute("LinkFaultTimeout", value);
            // As with network devices, the "Raw" prefix is dropped from the LED, tamper and alarm
            // attribute names.
            value = XmlConvert.ToString(model.RawLedConfiguration);
            childDeviceElement.SetAttribute("LedConfiguration", value);
            value = XmlConvert.ToString(model.RawTamperConfiguration);
            childDeviceElement.SetAttribute("TamperConfiguration", value);
            value = XmlConvert.ToString(model.RawAlarmConfiguration);
            childDeviceElement.SetAttribute("AlarmConfiguration", value);
            value = XmlConvert.ToString(model.AutoShutdownPeriod);
            childDeviceElement.SetAttribute("AutoShutdownPeriod", value);
            value = XmlConvert.ToString(model.RawParameter01);
            childDeviceElement.SetAttribute("Parameter01", value);
            value = XmlConvert.ToString(model.RawParameter02);
            childDeviceElement.SetAttribute("Parameter02", value);
            value = XmlConvert.ToString(model.RawParameter03);
            childDeviceElement.SetAttribute("Parameter03", value);
            value = XmlConvert.ToString(model.RawParameter04);
            childDeviceElement.SetAttribute("Parameter04", value);
            value = XmlConvert.ToString(model.RawParameter05);
            childDeviceElement.SetAttribute("Parameter05", value);
            value = XmlConvert.ToString(model.RawParameter06);
            childDeviceElement.SetAttribute("Parameter06", value);
            value = XmlConvert.ToString(model.RawParameter07);
            childDeviceElement.SetAttribute("Parameter07", value);
            value = XmlConvert.ToString(model.RawParameter08);
            childDeviceElement.SetAttribute("Parameter08", value);
            value = XmlConvert.ToString(model.RawParameter09);
            childDeviceElement.SetAttribute("Parameter09", value);
            value = XmlConvert.ToString(model.RawParameter10);
            childDeviceElement.SetAttribute("Parameter10", value);
            // Child devices carry fifteen generic parameters, numbered 01 to 15.
            value = XmlConvert.ToString(model.RawParameter11);
            childDeviceElement.SetAttribute("Parameter11", value);
            value = XmlConvert.ToString(model.RawParameter12);
            childDeviceElement.SetAttribute("Parameter12", value);
            value = XmlConvert.ToString(model.RawParameter13);
            childDeviceElement.SetAttribute("Parameter13", value);
            value = XmlConvert.ToString(model.RawParameter14);
            childDeviceElement.SetAttribute("Parameter14", value);
            value = XmlConvert.ToString(model.RawParameter15);
            childDeviceElement.SetAttribute("Parameter15", value);
            value = XmlConvert.ToString(model.OffsetX);
            childDeviceElement.SetAttribute("OffsetX", value);
            value = XmlConvert.ToString(model.OffsetY);
            childDeviceElement.SetAttribute("OffsetY", value);
            value = XmlConvert.ToString(model.NeedLink);
            childDeviceElement.SetAttribute("NeedLink", value);
            value = XmlConvert.ToString(model.NeedUpdate);
            childDeviceElement.SetAttribute("NeedUpdate", value);
            // The comment is omitted when empty. Only the FCP zone number exists for child
            // devices, and the loop and panel numbers do not.
            if (!string.IsNullOrEmpty(model.Comment)) childDeviceElement.SetAttribute("Comment", model.Comment);
            if(model.FCPZoneNumber != null)
            {
                value = XmlConvert.ToString(model.FCPZoneNumber.Value);
                childDeviceElement.SetAttribute("FCPZoneNumber", value);
            }
            if (model.GUID != null)
            {
                value = model.GUID.Value.ToString();
                childDeviceElement.SetAttribute("GUID", value);
            }

            return childDeviceElement;
        }

        /// <summary>
        /// Writes one Building element inside the site-level Buildings container. It carries only
        /// identifiers, a description and an optional GUID.
        /// </summary>
        private static XmlElement _SerializeBuildingToXML(BuildingModel model, XmlDocument document, XmlElement parentElement)
        {
            Debug.Assert(model != null);
            Debug.Assert(document != null);
            Debug.Assert(parentElement != null);

            // Create and append the building element to the parent
            var buildingElement = document.CreateElement("Building");
            parentElement.AppendChild(buildingElement);

            // Serialize model
            string value = XmlConvert.ToString(model.SiteID);
            // SiteID is repeated on each building, as it is on systems and floors.
            buildingElement.SetAttribute("SiteID", value);
            value = XmlConvert.ToString(model.BuildingID);
            buildingElement.SetAttribute("BuildingID", value);
            buildingElement.SetAttribute("Description", model.Description);
            if (model.GUID != null)
            {
                value = model.GUID.Value.ToString();
                buildingElement.SetAttribute("GUID", value);
            }

            return buildingElement;
        }

        /// <summary>
        /// Writes one Floor element inside the site-level Floors container, including the optional
        /// background image.
        /// </summary>
        private static XmlElement _SerializeFloorToXML(FloorModel model, XmlDocument document, XmlElement parentElement)
        {
            Debug.Assert(model != null);
            Debug.Assert(document != null);
            Debug.Assert(parentElement != null);

            // Create and append the floor element to the parent
            var floorElement = document.CreateElement("Floor");
            parentElement.AppendChild(floorElement);

            // Serialize model
            string value = XmlConvert.ToString(model.SiteID);
            // FloorID here is the value that network and child devices refer to through their own
            // FloorID attributes.
            floorElement.SetAttribute("SiteID", value);
            value = XmlConvert.ToString(model.FloorID);
            floorElement.SetAttribute("FloorID", value);
            // A floor need not belong to a building, so BuildingID is written only when set.
            if (model.BuildingID != null)
            {
                value = XmlConvert.ToString(model.BuildingID.Value);
                floorElement.SetAttribute("BuildingID", value);
            }
            floorElement.SetAttribute("Description", model.Description);
            // The scale factor goes through XmlConvert, so the decimal separator is always a dot,
            // whatever the machine's culture.
            value = XmlConvert.ToString(model.BackgroundImageScaleFactor);
            floorElement.SetAttribute("BackgroundImageScaleFactor", value);
            if (model.GUID != null)
            {
                value = model.GUID.Value.ToString();
                floorElement.SetAttribute("GUID", value);
            }
            // A BackgroundImage child is created only when the floor has image bytes.
            if(model.BackgroundImage != null)
            {
                var backgroundImageElement = document.CreateElement("BackgroundImage");
                floorElement.AppendChild(backgroundImageElement);
                // Base64 turns every 3 bytes into 4 characters. For example, a 300,000-byte image
                // becomes 400,000 characters of element text before compression.
                backgroundImageElement.InnerText = Convert.ToBase64String(model.BackgroundImage);
            }

            return floorElement;
        }

        #endregion
    }
}
