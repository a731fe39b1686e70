/*
 * Imports a site configuration from a file that is read through GZip decompression as XML, and can
 * also produce a readable summary of such a file without importing it. Both public entry points
 * run on a thread-pool thread. Each reads the required database version from the context through
 * the UI dispatcher, loads the file while validating it against the schema for that version, and
 * checks the file's frequency band against the configured one. Execute then parses the XML into
 * plain models held in a DatabaseMap. Back on the UI thread, it creates view models for site,
 * buildings, floors, systems and devices in that order, and finally asks the map to remap the
 * cross-references between them.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using System.Windows.Media;
using System.Xml;
using System.Xml.Schema;
using GalraDor.TaurusConfigurator.Data.DataTypes;
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Data.Models;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes;
using GalraDor.TaurusConfigurator.Localization;
using GalaSoft.MvvmLight.Threading;

namespace GalraDor.TaurusConfigurator.Data.ViewModels.ImportExport
{
    public class DatabaseImporter : DatabaseIOBase
    {
        #region Constants

        /// <summary>
        /// Read through the gettext catalog on every access, so the text follows whichever catalog
        /// is current when the exception is thrown. Schema, XML and cryptographic failures while
        /// loading share this one message, as does an OEM variant mismatch in ReadSummary.
        /// </summary>
        private static string ERROR_MESSAGE
        {
            get { return GettextHelper.Catalog.GetString("Invalid file: it has been generated with an incompatible version of the software"); }
        }

        #endregion

        #region Properties

        /// <summary>
        /// OEM variant the caller expects. ReadSummary compares the file's variant with it, and a
        /// value of 0 accepts any file. Execute passes this property, not the variant stored in the
        /// file, when creating network and child device view models.
        /// </summary>
        public OEMVariant OEMVariant { get; set; }

        #endregion

        #region Fields

        /// <summary>
        /// Context that receives the imported entities. Its members are called only inside
        /// UIDispatcher.Invoke, because the import itself runs on a thread-pool thread.
        /// </summary>
        private readonly DataContextViewModel _context;
        /// <summary>
        /// Staging area for one import. Execute fills it with models parsed from the file, attaches
        /// the created view models to its records and then asks it to remap identifiers. It is
        /// reused across calls, which is why Execute starts by clearing it.
        /// </summary>
        private readonly DatabaseMap _map;

        #endregion

        #region Constructors

        public DatabaseImporter(DataContextViewModel context)
        {
            // Checked only in debug builds; in release a null context fails later, at the first
            // dispatcher call that uses it.
            Debug.Assert(context != null);

            _context = context;
            _map = new DatabaseMap();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Opens the file read-only while letting others keep it open for writing, passes it
        /// through _CreateInputStream and a GZip decompressor, and loads it into an XmlDocument
        /// using reader settings built from the schema for databaseVersion.
        /// XmlSchemaValidationException, XmlException and CryptographicException become
        /// InvalidOperationException with ERROR_MESSAGE. Other failures, such as a missing file or
        /// damaged GZip data, are not caught here and reach the caller unchanged.
        /// </summary>
        private XmlDocument _LoadAndValidateDocument(string filePath, int databaseVersion)
        {
            var document = new XmlDocument();

            using (var schemaStream = _GetXmlSchemaStream(databaseVersion))
            {
                // When there is no schema for the requested version, such a file cannot be
                // validated, so it is refused with the same incompatibility message.
                if (schemaStream is null)
                    throw new InvalidOperationException(ERROR_MESSAGE);

                using (var schemaReader = XmlReader.Create(schemaStream))
                {
                    // document.Load reads through a reader created with these settings, which is
                    // why XmlSchemaValidationException can arise inside the try below.
                    var readerSettings = _GetXmlReaderSettings(schemaReader);

                    try
                    {
                        // The using chain disposes in reverse order, so the XmlReader closes
                        // before the decompressor and the file stream. Validation happens during
                        // Load, so its errors surface within this try.
                        using (var sourceStream = File.Open(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                        using (var inputStream = _CreateInputStream(sourceStream))
                        using (var decompressionStream = new GZipStream(inputStream, CompressionMode.Decompress))
                        using (var fileReader = XmlReader.Create(decompressionStream, readerSettings))
                            document.Load(fileReader);
                    }
                    catch (CryptographicException exc)
                    {
                        throw new InvalidOperationException(ERROR_MESSAGE, exc);
                    }
                    catch (XmlSchemaValidationException exc)
                    {
                        throw new InvalidOperationException(ERROR_MESSAGE, exc);
                    }
                    catch (XmlException exc)
                    {
                        throw new InvalidOperationException(ERROR_MESSAGE, exc);
                    }
                }
            }
            return document;
        }

        /// <summary>
        /// Reads the OEM and software variants from the root TaurusSite attributes, using a layout
        /// that depends on SoftwareVersion. Below 0.8, the OEM variant is parsed from the
        /// SoftwareVariant attribute and the software variant is fixed to Customer. Example:
        /// "0.7.2" gives Major 0 and Minor 7, so the first branch runs, while "0.8" or "1.0" reads
        /// OEMVariant and SoftwareVariant separately.
        /// </summary>
        private static void _ReadVariants(XmlDocument document, out OEMVariant oemVariant, out SoftwareVariant softwareVariant)
        {
            // SelectSingleNode with a bare name looks only at the document's direct children, so
            // the root element must be TaurusSite. Otherwise taurusSite is null and GetAttribute
            // throws NullReferenceException.
            var taurusSite = document.SelectSingleNode("TaurusSite") as XmlElement;
            string softwareVersion = taurusSite.GetAttribute("SoftwareVersion");
            // System.Version throws on an empty or malformed string, so a missing SoftwareVersion
            // aborts with that exception rather than with ERROR_MESSAGE.
            var version = new Version(softwareVersion);
            if (version.Major == 0 && version.Minor < 8)
            {
                softwareVersion = taurusSite.GetAttribute("SoftwareVariant");
                oemVariant = (OEMVariant)XmlConvert.ToUInt16(softwareVersion);
                softwareVariant = SoftwareVariant.Customer;
            }
            else
            {
                softwareVersion = taurusSite.GetAttribute("OEMVariant");
                oemVariant = (OEMVariant)XmlConvert.ToUInt16(softwareVersion);
                softwareVersion = taurusSite.GetAttribute("SoftwareVariant");
                softwareVariant = (SoftwareVariant)XmlConvert.ToUInt16(softwareVersion);
            }
        }

        /// <summary>
        /// Builds a localized, tab-aligned text description of the file without changing the
        /// context. It covers software, author, site, creator and Mantainer blocks, plus per-system
        /// counts. It also applies the compatibility checks (OEM variant, database version,
        /// frequency band). A failed check throws InvalidOperationException, which propagates
        /// through the awaited task.
        /// </summary>
        public async Task<string> ReadSummary(string fileName)
        {
            Debug.Assert(fileName != null);

            // Assigned inside the worker lambda, and the await ensures it is set before being
            // returned unless the lambda throws.
            string summary = null!;

            // run asynchronously
            await Task.Run(() =>
            {
                // process file
                var stringBuilder = new StringBuilder();
                int requiredDatabaseVersion = 0;
                // GetDatabaseVersion runs synchronously on the UI thread, so the worker waits for
                // it before choosing the schema to validate against.
                DispatcherHelper.UIDispatcher.Invoke(() => requiredDatabaseVersion = _context.GetDatabaseVersion());
                var document = _LoadAndValidateDocument(fileName, requiredDatabaseVersion);

                // software data
                var taurusSite = document.SelectSingleNode("TaurusSite") as XmlElement;
                string softwareName = taurusSite.GetAttribute("SoftwareName");
                string softwareVersion = taurusSite.GetAttribute("SoftwareVersion");
                var version = new Version(softwareVersion);

                // OEM/software variant
                _ReadVariants(document, out OEMVariant oemVariant, out SoftwareVariant softwareVariant);

                // A file saved with the generic TauREX variant is treated as the configured TauREX
                // sub-variant when the importer is set to one of the six listed ones. Example: a
                // file with TauREX and OEMVariant TauREX_Fusion turns oemVariant into
                // TauREX_Fusion, which passes the equality test below. With any other configured
                // value it stays TauREX.
                if (oemVariant == OEMVariant.TauREX)
                {
                    if (OEMVariant == OEMVariant.TauREX_Torlanex)
                    {
                        oemVariant = OEMVariant.TauREX_Torlanex;
                    }
                    else if (OEMVariant == OEMVariant.TauREX_Obvitia)
                    {
                        oemVariant = OEMVariant.TauREX_Obvitia;
                    }
                    else if (OEMVariant == OEMVariant.TauREX_EldaTix)
                    {
                        oemVariant = OEMVariant.TauREX_EldaTix;
                    }
                    else if (OEMVariant == OEMVariant.TauREX_Fusion)
                    {
                        oemVariant = OEMVariant.TauREX_Fusion;
                    }
                    else if (OEMVariant == OEMVariant.TauREX_PriroDor)
                    {
                        oemVariant = OEMVariant.TauREX_PriroDor;
                    }
                    else if (OEMVariant == OEMVariant.TauREX_Lites)
                    {
                        oemVariant = OEMVariant.TauREX_Lites;
                    }
                }

                // Rejects the file only when all four conditions hold. The variants must differ, a
                // variant must be configured (0 accepts every file), the file variant must not be
                // generic TauREX, and the importer must not be TauREX_Manufacturing (which accepts
                // any variant). Example: a TauREX_Obvitia file imported with OEMVariant
                // TauREX_Lites throws, while the same file with OEMVariant 0 passes.
                if (oemVariant != OEMVariant 
                    && OEMVariant != 0 
                    && oemVariant != OEMVariant.TauREX 
                    && OEMVariant != OEMVariant.TauREX_Manufacturing)
                    throw new InvalidOperationException(ERROR_MESSAGE);


                // XmlConvert.ToInt32 throws FormatException on an empty or non-numeric attribute,
                // and that exception is not converted to ERROR_MESSAGE.
                string strData = taurusSite.GetAttribute("DatabaseVersion");
                int databaseVersion = XmlConvert.ToInt32(strData);

                // increase compatibility for database version #7
                if (databaseVersion == 7)
                {
                    // Version 7 is compared as 6. A required version of 6 therefore accepts a
                    // version 7 file, while a required version of 5 still refuses it because 6 >
                    // 5.
                    databaseVersion = 6;
                }

                // Files with older database versions are accepted; only a version above the
                // context's fails. The message shows the possibly lowered value, so a version 7
                // file is reported as 6.
                if (databaseVersion > requiredDatabaseVersion)
                {
                    string message = GettextHelper.Catalog.GetString("Invalid database version: required up to {0}, found {1}", requiredDatabaseVersion, databaseVersion);
                    throw new InvalidOperationException(message);
                }

                // frequency band check
                string frequencyBandData = taurusSite.GetAttribute("FrequencyBand");
                // There is no tolerance: any band other than the configured FrequencyBand is
                // refused with a localized message naming both bands.
                var frequencyBand = (FrequencyBand)XmlConvert.ToByte(frequencyBandData);
                if (frequencyBand != FrequencyBand)
                {
                    string message = GettextHelper.Catalog.GetString("Invalid frequency band: required {0}, found {1}", FrequencyBand.GetString(true), frequencyBand.GetString(true));
                    throw new InvalidOperationException(message);
                }

                // author and additional notes
                string author = taurusSite.GetAttribute("Author");
                string additionalNotes = taurusSite.GetAttribute("AdditionalNotes");

                // summary
                string s = GettextHelper.Catalog.GetString("Software:\t\t{0} - {1} - v{2}", softwareName, frequencyBand.GetString(true), version);
                stringBuilder.AppendLine(s);

                // Optional lines are emitted only for non-empty values; GetAttribute returns an
                // empty string for a missing attribute, so the line is omitted entirely.
                if (!string.IsNullOrEmpty(author))
                {
                    s = GettextHelper.Catalog.GetString("Author:\t\t\t{0}", author);
                    stringBuilder.AppendLine(s);
                }

                if (!string.IsNullOrEmpty(additionalNotes))
                {
                    s = GettextHelper.Catalog.GetString("Additional notes:\t{0}", additionalNotes);
                    stringBuilder.AppendLine(s);
                }

                stringBuilder.AppendLine();

                // site
                var site = _UnserializeSiteFromXML(taurusSite, out XmlElement systemsElement, out XmlElement floorsElement, out XmlElement buildingsElement);
                s = GettextHelper.Catalog.GetString("Site:");
                stringBuilder.AppendLine(s);

                s = GettextHelper.Catalog.GetString("- Name:\t\t\t{0}", site.Name);
                stringBuilder.AppendLine(s);

                s = GettextHelper.Catalog.GetString("- Description:\t\t{0}", site.Description);
                stringBuilder.AppendLine(s);

                // Dates are formatted with the CurrentUICulture of the thread running this lambda.
                System.Globalization.CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentUICulture;

                // _UnserializeSiteFromXML parses these in XmlDateTimeSerializationMode.Utc, so
                // Kind is Utc and the value is shown in local time. A value with any other Kind
                // would be printed as stored.
                var dateTime = site.CreationDateTime;
                if (dateTime.Kind == DateTimeKind.Utc) 
                    dateTime = dateTime.ToLocalTime();
                s = GettextHelper.Catalog.GetString("- Creation:\t\t{0}", dateTime.ToString(culture));
                stringBuilder.AppendLine(s);

                dateTime = site.LastModificationDateTime;
                if (dateTime.Kind == DateTimeKind.Utc) 
                    dateTime = dateTime.ToLocalTime();
                s = GettextHelper.Catalog.GetString("- Last modification:\t{0}", dateTime.ToString(culture));
                stringBuilder.AppendLine(s);

                stringBuilder.AppendLine();

                // The block appears when either name or contacts is set. Empty attributes were
                // already turned into null when the site was read, so missing and empty are
                // treated alike.
                if (!string.IsNullOrEmpty(site.CreatorName) || 
                    !string.IsNullOrEmpty(site.CreatorContacts))
                {
                    s = GettextHelper.Catalog.GetString("Creator:");
                    stringBuilder.AppendLine(s);

                    s = GettextHelper.Catalog.GetString("- Name:\t\t{0}", site.CreatorName);
                    stringBuilder.AppendLine(s);

                    s = GettextHelper.Catalog.GetString("- Contacts:\t\t{0}", site.CreatorContacts);
                    stringBuilder.AppendLine(s);

                    stringBuilder.AppendLine();
                }

                // Same rule as the creator block, applied to the Mantainer fields.
                if (!string.IsNullOrEmpty(site.MantainerName) || 
                    !string.IsNullOrEmpty(site.MantainerContacts))
                {
                    s = GettextHelper.Catalog.GetString("Mantainer:");
                    stringBuilder.AppendLine(s);

                    s = GettextHelper.Catalog.GetString("- Name:\t\t{0}", site.MantainerName);
                    stringBuilder.AppendLine(s);

                    s = GettextHelper.Catalog.GetString("- Contacts:\t\t{0}", site.MantainerContacts);
                    stringBuilder.AppendLine(s);

                    stringBuilder.AppendLine();
                }

                // systems info
                var systemsSummaries = _UnserializeSystemsSummariesFromXML(systemsElement);
                s = GettextHelper.Catalog.GetString("Systems summary:");
                stringBuilder.AppendLine(s);

                foreach (var systemSummary in systemsSummaries)
                {
                    s = GettextHelper.Catalog.GetString("- {0}:", systemSummary.Description);
                    stringBuilder.Append(s);
                    
                    // Singular and plural are chosen in code: exactly 1 gives " 1 expander", while
                    // 0 or 2 gives " {0} expanders". The child device line below follows the same
                    // rule.
                    if (systemSummary.ExpandersCount == 1)
                        s = GettextHelper.Catalog.GetString(" 1 expander");
                    else
                        s = GettextHelper.Catalog.GetString(" {0} expanders", systemSummary.ExpandersCount);
                    stringBuilder.Append(s);
                    
                    if (systemSummary.ChildDevicesCount == 1)
                        s = GettextHelper.Catalog.GetString(", 1 child device");
                    else
                        s = GettextHelper.Catalog.GetString(", {0} child devices", systemSummary.ChildDevicesCount);
                    stringBuilder.AppendLine(s);
                    
                    // Each system entry ends with a blank line.
                    stringBuilder.AppendLine();
                }

                // summary
                summary = stringBuilder.ToString();
            });
            return summary;
        }

        /// <summary>
        /// Loads the file's site, buildings, floors, systems and devices into the context in two
        /// phases. Parsing runs on a thread-pool thread into DatabaseMap records. A single
        /// UIDispatcher.Invoke then creates every view model through the context. If parsing
        /// throws, no context method other than GetDatabaseVersion has been called.
        /// </summary>
        public async Task Execute(string fileName)
        {
            Debug.Assert(fileName != null);

            // run asynchronously
            await Task.Run(() =>
            {
                // clear
                _map.Clear();

                // process file
                int requiredDatabaseVersion = 0;
                DispatcherHelper.UIDispatcher.Invoke(() => requiredDatabaseVersion = _context.GetDatabaseVersion());

                // Same schema validation as ReadSummary. Only the frequency band is checked on
                // this path; the OEM-variant and database-version comparisons are made in
                // ReadSummary.
                var document = _LoadAndValidateDocument(fileName, requiredDatabaseVersion);

                // software data
                var taurusSite = document.SelectSingleNode("TaurusSite") as XmlElement;

                // oem/software variant
                _ReadVariants(document, out OEMVariant oemVariant, out SoftwareVariant softwareVariant);

                // frequency band check
                string frequencyBandData = taurusSite.GetAttribute("FrequencyBand");
                var frequencyBand = (FrequencyBand)XmlConvert.ToByte(frequencyBandData);
                if (frequencyBand != FrequencyBand)
                {
                    string message = GettextHelper.Catalog.GetString("Invalid frequency band: required {0}, found {1}", FrequencyBand, frequencyBand);
                    throw new InvalidOperationException(message);
                }

                // site
                var siteModel = _UnserializeSiteFromXML(taurusSite, out XmlElement systemsElement, out XmlElement floorsElement, out XmlElement buildingsElement);
                _map.AddSiteModel(siteModel);

                // building
                if (buildingsElement is not null)
                {
                    var buildings = _UnserializeBuildingsFromXML(buildingsElement);
                    _map.AddBuildingModels(buildings);
                }

                // floors
                var floors = _UnserializeFloorsFromXML(floorsElement);
                _map.AddFloorModels(floors);

                // systems
                var systemsData = _UnserializeSystemsFromXML(systemsElement, frequencyBand);
                foreach (var systemData in systemsData)
                {
                    // Registers the system together with its discovery data, denied links and link
                    // index table, each of which is null when the file has none.
                    _map.AddSystemModel(systemData.System, systemData.DiscoveryData, systemData.DeniedLinks, systemData.LinkIndexTable);

                    // network devices
                    var networkDevices = _UnserializeNetworkDevicesFromXML(systemData.System, systemData.NetworkDevicesElement, frequencyBand, oemVariant);
                    _map.AddNetworkDeviceModels(networkDevices);

                    // child devices
                    var childDevices = _UnserializeChildDevicesFromXML(systemData.System, systemData.ChildDevicesElement, oemVariant);
                    _map.AddChildDeviceModels(childDevices);
                }

                // assign entities to context
                DispatcherHelper.UIDispatcher.Invoke(() =>
                {
                    // sites
                    var site = _context.CreateSite();
                    site.OverwriteModelProperties(siteModel);
                    _context.UpdateSite(site);
                    _map.SetSiteViewModel(site);

                    BuildingViewModel building;
                    IEnumerable<FloorViewModel>? floorsRebuilt;
                    IEnumerable<NetworkDeviceViewModel>? networkDevicesRebuilt;
                    IEnumerable<ChildDeviceViewModel>? childDevicesRebuilt;

                    // buildings
                    var defaultBuilding = _context.Buildings.FirstOrDefault();
                    // When the file has buildings, each becomes a new building under the new site.
                    // Afterwards only the first pre-existing building is deleted; any others are
                    // left in place.
                    if (_map.Buildings.Any())
                    {
                        foreach (var buildingRecord in _map.Buildings)
                        {
                            building = _context.CreateBuilding(site);
                            building.OverwriteModelProperties(buildingRecord.ImportedModel);
                            _context.UpdateBuilding(building);
                            _map.SetBuildingViewModel(building);
                        }

                        if (defaultBuilding is not null)
                            _context.DeleteBuilding(defaultBuilding);
                    }
                    else
                    {
                        // Without imported buildings, the existing first building is kept, or a
                        // new one is created when none exists. AddBuildingModel gives the map a
                        // record for that new building before SetBuildingViewModel.
                        if (defaultBuilding is null)
                        {
                            defaultBuilding = _context.CreateBuilding(site);
                            _context.UpdateBuilding(defaultBuilding);
                            _map.AddBuildingModel(defaultBuilding.Model);
                        }
                        _map.SetBuildingViewModel(defaultBuilding);
                    }

                    // floors
                    foreach (var floorRecord in _map.Floors)
                    {
                        var floor = _context.CreateFloor(site, null, false);
                        floor.OverwriteModelProperties(floorRecord.ImportedModel);
                        _context.UpdateFloor(floor, false);
                        _map.SetFloorViewModel(floor);
                    }

                    // systems, discovery data, network devices and child devices
                    foreach (var systemRecord in _map.Systems)
                    {
                        var system = _context.CreateSystem(site, false);
                        system.OverwriteModelProperties(systemRecord.ImportedSystemModel);
                        _context.UpdateSystem(system, false);
                        _map.SetSystemViewModel(system);

                        // discovery data
                        if (systemRecord.ImportedDiscoveryDataModel is not null)
                        {
                            // A new DiscoveryDataModel is built from the imported one, and
                            // OverwriteSystem is given the newly created system's model before the
                            // result is wrapped and stored in the context.
                            var discoveryDataModel = new DiscoveryDataModel(systemRecord.ImportedDiscoveryDataModel);
                            discoveryDataModel.OverwriteSystem(system.Model);
                            var discoveryData = new DiscoveryDataViewModel(system, discoveryDataModel);
                            _context.SetDiscoveryData(discoveryData);
                        }

                        // network devices
                        var networkDeviceRecords = _map.NetworkDevices.Where(r => r.ImportedSystemID == systemRecord.ImportedSystemID);
                        foreach (var networkDeviceRecord in networkDeviceRecords)
                        {
                            // Created from the identifier in the file and the importer's
                            // OEMVariant, then overwritten with all imported properties.
                            var networkDevice = _context.CreateNetworkDevice(system, networkDeviceRecord.ImportedModel.Identifier, OEMVariant, false, false);
                            networkDevice.OverwriteModelProperties(networkDeviceRecord.ImportedModel);
                            networkDevice.Properties.FloorID = null; // avoid problems, will be adjusted later
                            _context.UpdateNetworkDevice(networkDevice, false, false);
                            _map.SetNetworkDeviceViewModel(networkDevice);
                        }

                        // network devices links
                        var networkDeviceLinks = NetworkDeviceLinkViewModelHelper.GetNetworkLinksFromRoutingTables(_context.GetNetworkDevices(system));
                        _context.ReplaceNetworkDeviceLinks(system, networkDeviceLinks);

                        // child devices
                        var childDeviceRecords = _map.ChildDevices.Where(r => r.ImportedSystemID == systemRecord.ImportedSystemID);
                        foreach (var childDeviceRecord in childDeviceRecords)
                        {
                            var childDevice = _context.CreateChildDevice(system, childDeviceRecord.ImportedModel.Identifier, OEMVariant, false);
                            childDevice.OverwriteModelProperties(childDeviceRecord.ImportedModel);
                            childDevice.Properties.NetworkDeviceID = null; // avoid problems, will be adjusted later
                            childDevice.Properties.FloorID = null; // avoid problems, will be adjusted later
                            _context.UpdateChildDevice(childDevice, false, false);
                            _map.SetChildDeviceViewModel(childDevice);
                        }
                    }

                    // adjust identifiers
                    floorsRebuilt = _map.AdjustFloorIdentifiers();
                    if (floorsRebuilt is not null)
                        _context.UpdateFloors(floorsRebuilt, false, false);
                    networkDevicesRebuilt = _map.AdjustNetworkDeviceIdentifiers();
                    if (networkDevicesRebuilt is not null)
                        _context.UpdateNetworkDevices(networkDevicesRebuilt, false, false);
                    childDevicesRebuilt = _map.AdjustChildDeviceIdentifiers();
                    if (childDevicesRebuilt is not null)
                        _context.UpdateChildDevices(childDevicesRebuilt, false, false);

                    // adjust network device denied links
                    foreach (var systemRecord in _map.Systems)
                    {
                        var networkDeviceLinks = _map.AdjustNetworkDeviceDeniedLinks(systemRecord.AssignedViewModel);
                        _context.ReplaceNetworkDeviceDeniedLinks(systemRecord.AssignedViewModel, networkDeviceLinks, false);

                        // network links index table
                        if (systemRecord.ImportedLinkIndexTable is not null)
                            _context.ReplaceNetworkDeviceLinkIndexTable(systemRecord.AssignedViewModel, systemRecord.ImportedLinkIndexTable);
                    }

                    // notifications
                    _context.RaisePropertyChanged(nameof(_context.CurrentSite));
                });
            });
        }

        /// <summary>
        /// Returns null, with all three out elements null, when the root has no Site child.
        /// Otherwise it reads SiteID, Name, Description, the optional creator and Mantainer fields,
        /// an optional GUID and the two UTC timestamps. The Systems, Buildings and Floors children
        /// are handed back for the caller to parse.
        /// </summary>
        private static SiteModel? _UnserializeSiteFromXML(XmlElement parentElement, out XmlElement systemsElement, out XmlElement floorsElement, out XmlElement buildingsElement)
        {
            Debug.Assert(parentElement is not null);

            SiteModel? site = null;

            if (parentElement.SelectSingleNode("Site") is XmlElement siteElement)
            {
                string strData;

                strData = siteElement.GetAttribute("SiteID");
                int siteID = XmlConvert.ToInt32(strData);
                site = new SiteModel(siteID);

                site.Name = siteElement.GetAttribute("Name");
                site.Description = siteElement.GetAttribute("Description");

                // Empty optional attributes become null, so these four model properties never hold
                // an empty string after import.
                strData = siteElement.GetAttribute("CreatorName");
                site.CreatorName = string.IsNullOrEmpty(strData) ? null : strData;

                strData = siteElement.GetAttribute("CreatorContacts");
                site.CreatorContacts = string.IsNullOrEmpty(strData) ? null : strData;

                strData = siteElement.GetAttribute("MantainerName");
                site.MantainerName = string.IsNullOrEmpty(strData) ? null : strData;

                strData = siteElement.GetAttribute("MantainerContacts");
                site.MantainerContacts = string.IsNullOrEmpty(strData) ? null : strData;

                // GUID is set only when present. new Guid throws FormatException on malformed
                // text.
                strData = siteElement.GetAttribute("GUID");
                if (!string.IsNullOrEmpty(strData))
                {
                    site.GUID = new Guid(strData);
                }

                systemsElement = siteElement.SelectSingleNode("Systems") as XmlElement;
                buildingsElement = siteElement.SelectSingleNode("Buildings") as XmlElement;
                floorsElement = siteElement.SelectSingleNode("Floors") as XmlElement;

                // Utc mode returns the time as UTC with DateTimeKind.Utc, and ReadSummary relies
                // on that Kind to convert back to local time.
                strData = siteElement.GetAttribute("CreationDateTime");
                site.CreationDateTime = XmlConvert.ToDateTime(strData, XmlDateTimeSerializationMode.Utc);

                strData = siteElement.GetAttribute("LastModificationDateTime");
                site.LastModificationDateTime = XmlConvert.ToDateTime(strData, XmlDateTimeSerializationMode.Utc);
            }
            else
            {
                systemsElement = null;
                buildingsElement = null;
                floorsElement = null;
            }
            return site;
        }

        /// <summary>
        /// For each System element, records the Description, the number of non-coordinator network
        /// devices and the number of child nodes under ChildDevices.
        /// </summary>
        private static IEnumerable<SystemSummary> _UnserializeSystemsSummariesFromXML(XmlElement parentElement)
        {
            Debug.Assert(parentElement is not null);

            var systemSummaries = new List<SystemSummary>();
            var systemElements = parentElement.SelectNodes("System").Cast<XmlElement>();
            foreach (var systemElement in systemElements)
            {
                var summary = new SystemSummary
                {
                    Description = systemElement.GetAttribute("Description")
                };

                // network devices count
                var networkDevicesElement = systemElement.SelectSingleNode("NetworkDevices") as XmlElement;
                // Each Identifier is parsed as a DeviceIdentifier and coordinators are excluded.
                // Example: one coordinator plus three other network devices gives ExpandersCount
                // 3. A System without a NetworkDevices element makes this throw
                // NullReferenceException.
                summary.ExpandersCount = networkDevicesElement.SelectNodes("NetworkDevice").Cast<XmlElement>()
                    .Select(xe =>
                    {
                        string strData = xe.GetAttribute("Identifier");
                        return (DeviceIdentifier)XmlConvert.ToUInt32(strData);
                    })
                    .Where(di => !di.IsCoordinator()).Count();

                // child devices count
                var childDevicesElement = systemElement.SelectSingleNode("ChildDevices") as XmlElement;
                // ChildNodes counts every node under ChildDevices, not only ChildDevice elements.
                summary.ChildDevicesCount = childDevicesElement.ChildNodes.Count;

                // add
                systemSummaries.Add(summary);
            }
            return systemSummaries;
        }

        /// <summary>
        /// Parses each System element into a SystemData. That holds the SystemModel with its
        /// channel, jamming, password and bookkeeping settings, plus optional discovery data,
        /// denied links and link index table. The NetworkDevices and ChildDevices elements are left
        /// unparsed for the caller.
        /// </summary>
        private static IEnumerable<SystemData> _UnserializeSystemsFromXML(XmlElement parentElement, FrequencyBand frequencyBand)
        {
            Debug.Assert(parentElement is not null);

            var systemsData = new List<SystemData>();
            var systemElements = parentElement.SelectNodes("System").Cast<XmlElement>();
            foreach (var systemElement in systemElements)
            {
                var systemData = new SystemData();
                string strData;

                strData = systemElement.GetAttribute("SiteID");
                int siteID = XmlConvert.ToInt32(strData);

                strData = systemElement.GetAttribute("SystemID");
                int systemID = XmlConvert.ToInt32(strData);

                // The band comes from the argument, already checked against the configured one,
                // rather than from a per-system attribute.
                var system = new SystemModel(siteID, systemID, frequencyBand);

                system.Color = systemElement.GetAttribute("Color");
                system.Description = systemElement.GetAttribute("Description");

                strData = systemElement.GetAttribute("SystemCode");
                system.SystemCode = XmlConvert.ToByte(strData);

                strData = systemElement.GetAttribute("NetworkChannelA");
                system.NetworkChannelA = (RadioChannel)XmlConvert.ToByte(strData);

                strData = systemElement.GetAttribute("NetworkChannelB");
                system.NetworkChannelB = (RadioChannel)XmlConvert.ToByte(strData);

                strData = systemElement.GetAttribute("ExternalJammingLevel");
                system.ExternalJammingLevel = XmlConvert.ToSByte(strData); // load 'as-is', no transformation is allowed here!

                strData = systemElement.GetAttribute("ExternalJammingDuration");
                system.ExternalJammingDuration = XmlConvert.ToByte(strData);

                strData = systemElement.GetAttribute("ExternalJammingAction");
                system.ExternalJammingAction = (ExternalJammingAction)XmlConvert.ToByte(strData);

                // The six backup channel attributes are optional; when one is missing, that model
                // property is left unchanged.
                strData = systemElement.GetAttribute("BackupNetworkChannelC");
                if (!string.IsNullOrEmpty(strData))
                    system.BackupNetworkChannelC = (RadioChannel)XmlConvert.ToByte(strData);

                strData = systemElement.GetAttribute("BackupNetworkChannelD");
                if (!string.IsNullOrEmpty(strData))
                    system.BackupNetworkChannelD = (RadioChannel)XmlConvert.ToByte(strData);

                strData = systemElement.GetAttribute("BackupNetworkChannelE");
                if (!string.IsNullOrEmpty(strData))
                    system.BackupNetworkChannelE = (RadioChannel)XmlConvert.ToByte(strData);

                strData = systemElement.GetAttribute("BackupFieldsChannelC");
                if (!string.IsNullOrEmpty(strData))
                    system.BackupFieldsChannelC = (RadioChannel)XmlConvert.ToByte(strData);

                strData = systemElement.GetAttribute("BackupFieldsChannelD");
                if (!string.IsNullOrEmpty(strData))
                    system.BackupFieldsChannelD = (RadioChannel)XmlConvert.ToByte(strData);

                strData = systemElement.GetAttribute("BackupFieldsChannelE");
                if (!string.IsNullOrEmpty(strData))
                    system.BackupFieldsChannelE = (RadioChannel)XmlConvert.ToByte(strData);

                strData = systemElement.GetAttribute("LastEditSource");
                system.LastEditSource = (SystemEditSource)XmlConvert.ToByte(strData);

                strData = systemElement.GetAttribute("NeedDiscovery");
                system.NeedDiscovery = XmlConvert.ToBoolean(strData);

                strData = systemElement.GetAttribute("PasswordView");
                system.PasswordView = XmlConvert.ToUInt16(strData);

                strData = systemElement.GetAttribute("PasswordEdit");
                system.PasswordEdit = XmlConvert.ToUInt16(strData);

                strData = systemElement.GetAttribute("GUID");
                if (!string.IsNullOrEmpty(strData))
                    system.GUID = new Guid(strData);

                // LastChecksum is optional, and an empty attribute leaves the model value
                // unchanged.
                strData = systemElement.GetAttribute("LastChecksum");
                if (!string.IsNullOrEmpty(strData))
                    system.LastChecksum = XmlConvert.ToUInt32(strData);

                systemData.System = system;

                DiscoveryDataModel? discoveryData = null;
                // Discovery data is optional. When present, its timestamp is read as UTC, and
                // IsMark2Included defaults to false if the attribute is absent.
                if (systemElement.SelectSingleNode("DiscoveryData") is XmlElement discoveryDataElement)
                {
                    strData = discoveryDataElement.GetAttribute("DateTime");
                    var dateTime = XmlConvert.ToDateTime(strData, XmlDateTimeSerializationMode.Utc);

                    bool isMark2Included = false;
                    strData = discoveryDataElement.GetAttribute("IsMark2Included");
                    if (!string.IsNullOrEmpty(strData))
                        isMark2Included = XmlConvert.ToBoolean(strData);

                    discoveryData = new DiscoveryDataModel(system, dateTime, isMark2Included);

                    // link quality
                    if (discoveryDataElement.SelectSingleNode("LinkQualityMatrix") is XmlElement linkQualityElement)
                    {
                        // Each matrix is passed as the element's raw text to the model's setter. A
                        // missing matrix element simply skips that setter.
                        discoveryData.SetLinkQualityMatrix(linkQualityElement.InnerText);
                    }

                    // packet received ratio
                    if (discoveryDataElement.SelectSingleNode("PacketReceivedRatioMatrix") is XmlElement packetReceivedRatioElement)
                    {
                        discoveryData.SetPacketReceivedRatioMatrix(packetReceivedRatioElement.InnerText);
                    }

                    // distance matrix
                    if (discoveryDataElement.SelectSingleNode("DistanceMatrix") is XmlElement distanceMatrixElement)
                    {
                        discoveryData.SetDistanceMatrix(distanceMatrixElement.InnerText);
                    }

                    // working distance matrix
                    if (discoveryDataElement.SelectSingleNode("WorkingDistanceMatrix") is XmlElement workingDistanceMatrixElement)
                    {
                        discoveryData.SetWorkingDistanceMatrix(workingDistanceMatrixElement.InnerText);
                    }
                }
                systemData.DiscoveryData = discoveryData;

                // network device denied links
                List<NetworkDeviceLinkModel>? deniedLinks = null;
                if (systemElement.SelectSingleNode("DeniedLinks") is XmlElement deniedLinksElement)
                {
                    deniedLinks = new List<NetworkDeviceLinkModel>();
                    var deniedLinkElements = deniedLinksElement.SelectNodes("DeniedLink").Cast<XmlElement>();
                    foreach (var deniedLinkElement in deniedLinkElements)
                    {
                        // Each denied link carries its own SystemID attribute. The systemID local
                        // is reused for it, after the SystemModel has already been constructed.
                        strData = deniedLinkElement.GetAttribute("SystemID");
                        systemID = XmlConvert.ToInt32(strData);

                        strData = deniedLinkElement.GetAttribute("SourceNetworkDeviceID");
                        int sourceNetworkDeviceID = XmlConvert.ToInt32(strData);

                        strData = deniedLinkElement.GetAttribute("TargetNetworkDeviceID");
                        int targetNetworkDeviceID = XmlConvert.ToInt32(strData);

                        var deniedLink = new NetworkDeviceLinkModel(systemID, sourceNetworkDeviceID, targetNetworkDeviceID);

                        deniedLinks.Add(deniedLink);
                    }
                }
                systemData.DeniedLinks = deniedLinks;

                // network device links index table
                byte[,]? linkIndexTable = null;
                if (systemElement.SelectSingleNode("LinkIndexTable") is XmlElement linkIndexTableElement)
                {
                    linkIndexTable = new byte[16, 32];
                    var linkIndexTableRowElements = linkIndexTableElement.SelectNodes("LinkIndexTableRow").Cast<XmlElement>();
                    foreach (var linkIndexTableRowElement in linkIndexTableRowElements)
                    {
                        strData = linkIndexTableRowElement.GetAttribute("ExpanderNumber");
                        // Numbers in the file are 1-based and converted to 0-based indices.
                        // Example: ExpanderNumber 3 and DeviceNumber 10 write cell [2, 9]. A value
                        // of 0 gives -1, and numbers above 16 or 32 fall outside the table, both
                        // throwing IndexOutOfRangeException.
                        int expanderNumber = XmlConvert.ToByte(strData) - 1;

                        strData = linkIndexTableRowElement.GetAttribute("DeviceNumber");
                        int deviceNumber = XmlConvert.ToByte(strData) - 1;

                        strData = linkIndexTableRowElement.GetAttribute("LinkIndex");
                        byte linkIndex = XmlConvert.ToByte(strData);

                        linkIndexTable[expanderNumber, deviceNumber] = linkIndex;
                    }
                }
                systemData.LinkIndexTable = linkIndexTable;

                // save partial elements for later processing
                systemData.NetworkDevicesElement = systemElement.SelectSingleNode("NetworkDevices") as XmlElement;
                systemData.ChildDevicesElement = systemElement.SelectSingleNode("ChildDevices") as XmlElement;

                // add
                systemsData.Add(systemData);
            }
            return systemsData;
        }

        /// <summary>
        /// Builds one NetworkDeviceModel per NetworkDevice element. NetworkDeviceModelHelper
        /// creates the model from the identifier, band and OEM variant. The remaining data is then
        /// read in order: IDs, firmware versions, channels, raw configuration bytes, offsets and
        /// flags, followed by the optional fields and the routing table.
        /// </summary>
        private static IEnumerable<NetworkDeviceModel> _UnserializeNetworkDevicesFromXML(SystemModel system, XmlElement parentElement, FrequencyBand frequencyBand, OEMVariant oemVariant)
        {
            Debug.Assert(system is not null);
            Debug.Assert(parentElement is not null);

            var devices = new List<NetworkDeviceModel>();
            var deviceElements = parentElement.SelectNodes("NetworkDevice").Cast<XmlElement>();
            foreach (XmlElement deviceElement in deviceElements)
            {
                string strData;

                strData = deviceElement.GetAttribute("SystemID");
                int systemID = XmlConvert.ToInt32(strData);

                strData = deviceElement.GetAttribute("NetworkDeviceID");
                int networkDeviceID = XmlConvert.ToInt32(strData);

                strData = deviceElement.GetAttribute("Identifier");
                var identifier = (DeviceIdentifier)XmlConvert.ToUInt32(strData);

                // The model must exist before any attribute is applied, and IsRedundancySupported,
                // tested below, is a property of the model this helper returns.
                var device = NetworkDeviceModelHelper.CreateDevice(system, identifier, frequencyBand, oemVariant);
                device.NetworkDeviceID = networkDeviceID;

                // FloorID is optional and stays in the file's numbering. Execute clears it on the
                // created view model before identifiers are adjusted.
                strData = deviceElement.GetAttribute("FloorID");
                if (!string.IsNullOrEmpty(strData))
                    device.FloorID = XmlConvert.ToInt32(strData);
                // Firmware versions are required: an empty or malformed attribute makes the
                // Version constructor throw.
                strData = deviceElement.GetAttribute("AppMCUFirmwareVersion");
                device.AppMCUFirmwareVersion = new Version(strData);
                strData = deviceElement.GetAttribute("DevFirmwareVersion");
                device.DevFirmwareVersion = new Version(strData);
                strData = deviceElement.GetAttribute("ProductionLot");
                device.ProductionLot = new ProductionLot(strData);
                strData = deviceElement.GetAttribute("UniqueID");
                device.UniqueID = XmlConvert.ToUInt64(strData);
                strData = deviceElement.GetAttribute("ExpanderNumber");
                if (!string.IsNullOrEmpty(strData))
                    device.ExpanderNumber = XmlConvert.ToByte(strData);
                strData = deviceElement.GetAttribute("VirtualAddress");
                device.VirtualAddress = XmlConvert.ToUInt16(strData);
                strData = deviceElement.GetAttribute("CurrentNetworkChannelA");
                device.CurrentNetworkChannelA = (RadioChannel)XmlConvert.ToByte(strData);
                strData = deviceElement.GetAttribute("CurrentNetworkChannelB");
                device.CurrentNetworkChannelB = (RadioChannel)XmlConvert.ToByte(strData);
                strData = deviceElement.GetAttribute("FieldChannelA");
                device.FieldChannelA = (RadioChannel)XmlConvert.ToByte(strData);
                strData = deviceElement.GetAttribute("FieldChannelB");
                device.FieldChannelB = (RadioChannel)XmlConvert.ToByte(strData);
                strData = deviceElement.GetAttribute("CurrentFieldChannelA");
                device.CurrentFieldChannelA = (RadioChannel)XmlConvert.ToByte(strData);
                strData = deviceElement.GetAttribute("CurrentFieldChannelB");
                device.CurrentFieldChannelB = (RadioChannel)XmlConvert.ToByte(strData);
                // Configuration and parameter bytes go into the Raw* properties unchanged. Each
                // must fit a byte (0 to 255), or XmlConvert throws OverflowException.
                strData = deviceElement.GetAttribute("TamperConfiguration");
                device.RawTamperConfiguration = XmlConvert.ToByte(strData);
                strData = deviceElement.GetAttribute("PSUConfiguration");
                device.RawPSUConfiguration = XmlConvert.ToByte(strData);
                strData = deviceElement.GetAttribute("Parameter01");
                device.RawParameter01 = XmlConvert.ToByte(strData);
                strData = deviceElement.GetAttribute("Parameter02");
                device.RawParameter02 = XmlConvert.ToByte(strData);
                strData = deviceElement.GetAttribute("Parameter03");
                device.RawParameter03 = XmlConvert.ToByte(strData);
                strData = deviceElement.GetAttribute("Parameter04");
                device.RawParameter04 = XmlConvert.ToByte(strData);
                strData = deviceElement.GetAttribute("Parameter05");
                device.RawParameter05 = XmlConvert.ToByte(strData);
                strData = deviceElement.GetAttribute("Parameter06");
                device.RawParameter06 = XmlConvert.ToByte(strData);
                strData = deviceElement.GetAttribute("Parameter07");
                device.RawParameter07 = XmlConvert.ToByte(strData);
                strData = deviceElement.GetAttribute("Parameter08");
                device.RawParameter08 = XmlConvert.ToByte(strData);
                strData = deviceElement.GetAttribute("Parameter09");
                device.RawParameter09 = XmlConvert.ToByte(strData);
                strData = deviceElement.GetAttribute("Parameter10");
                device.RawParameter10 = XmlConvert.ToByte(strData);
                strData = deviceElement.GetAttribute("OffsetX");
                device.OffsetX = XmlConvert.ToDouble(strData);
                strData = deviceElement.GetAttribute("OffsetY");
                device.OffsetY = XmlConvert.ToDouble(strData);
                strData = deviceElement.GetAttribute("NeedProgramming");
                device.NeedProgramming = XmlConvert.ToBoolean(strData);

                // Comment, the FCP numbers, GUID and ConnectWithPasspartout are optional and left
                // unchanged when absent.
                strData = deviceElement.GetAttribute("Comment");
                if (!string.IsNullOrEmpty(strData))
                    device.Comment = strData;
                strData = deviceElement.GetAttribute("FCPNumber");
                if (!string.IsNullOrEmpty(strData))
                    device.FCPNumber = XmlConvert.ToUInt16(strData);
                strData = deviceElement.GetAttribute("FCPLoopNumber");
                if (!string.IsNullOrEmpty(strData))
                    device.FCPLoopNumber = XmlConvert.ToUInt16(strData);
                strData = deviceElement.GetAttribute("FCPZoneNumber");
                if (!string.IsNullOrEmpty(strData))
                    device.FCPZoneNumber = XmlConvert.ToUInt16(strData);
                strData = deviceElement.GetAttribute("GUID");
                if (!string.IsNullOrEmpty(strData))
                    device.GUID = new Guid(strData);
                strData = deviceElement.GetAttribute("ConnectWithPasspartout");
                if (!string.IsNullOrEmpty(strData))
                    device.ConnectWithPasspartout = XmlConvert.ToBoolean(strData);

                // The Other* redundancy fields are read only for models that support redundancy;
                // on other models these attributes are ignored even if present.
                // NeedRedundancyAlignment below is read regardless.
                if (device.IsRedundancySupported)
                {
                    strData = deviceElement.GetAttribute("OtherUniqueID");
                    if (!string.IsNullOrEmpty(strData))
                        device.OtherUniqueID = XmlConvert.ToUInt64(strData);
                    strData = deviceElement.GetAttribute("OtherVirtualAddress");
                    if (!string.IsNullOrEmpty(strData))
                        device.OtherVirtualAddress = XmlConvert.ToUInt16(strData);
                }

                strData = deviceElement.GetAttribute("NeedRedundancyAlignment");
                if (!string.IsNullOrEmpty(strData))
                    device.NeedRedundancyAlignment = XmlConvert.ToBoolean(strData);

                // Rows are placed by their TableRowID index rather than by position in the file.
                // Without a RoutingTable element, the table is left as the helper created it.
                if (deviceElement.SelectSingleNode("RoutingTable") is XmlElement routingTableElement)
                {
                    var rowElements = routingTableElement.SelectNodes("RoutingTableRow").Cast<XmlElement>();
                    foreach (var rowElement in rowElements)
                    {
                        strData = rowElement.GetAttribute("TableRowID");
                        int tableRowID = XmlConvert.ToInt32(strData);

                        var row = new RoutingTableRow();

                        // A missing hop is stored as null rather than 0, keeping "no hop" distinct
                        // from hop 0.
                        strData = rowElement.GetAttribute("HopA");
                        if (!string.IsNullOrEmpty(strData))
                            row.HopA = XmlConvert.ToByte(strData);
                        else
                            row.HopA = null;

                        strData = rowElement.GetAttribute("HopB");
                        if (!string.IsNullOrEmpty(strData))
                            row.HopB = XmlConvert.ToByte(strData);
                        else
                            row.HopB = null;

                        device.RoutingTable[tableRowID] = row;
                    }
                }

                devices.Add(device);
            }
            return devices;
        }

        /// <summary>
        /// Builds one ChildDeviceModel per ChildDevice element, created through
        /// ChildDeviceModelHelper from the identifier and OEM variant. It then reads IDs, firmware,
        /// addressing, timing, raw configuration bytes (parameters 01 to 15), offsets, flags, and
        /// the optional comment, FCP zone and GUID.
        /// </summary>
        private static IEnumerable<ChildDeviceModel> _UnserializeChildDevicesFromXML(SystemModel system, XmlElement parentElement, OEMVariant oemVariant)
        {
            Debug.Assert(system is not null);
            Debug.Assert(parentElement is not null);

            var devices = new List<ChildDeviceModel>();
            var deviceElements = parentElement.SelectNodes("ChildDevice").Cast<XmlElement>();
            foreach (XmlElement deviceElement in deviceElements)
            {
                string strData;

                strData = deviceElement.GetAttribute("ChildDeviceID");
                int childDeviceID = XmlConvert.ToInt32(strData);

                strData = deviceElement.GetAttribute("Identifier");
                var identifier = (DeviceIdentifier)XmlConvert.ToUInt32(strData);

                var device = ChildDeviceModelHelper.CreateDevice(system, identifier, oemVariant);
                device.ChildDeviceID = childDeviceID;

                // FloorID and NetworkDeviceID are optional references in the file's numbering.
                // Execute clears both on the created view model before identifiers are adjusted.
                strData = strData = deviceElement.GetAttribute("FloorID");
                if (!string.IsNullOrEmpty(strData))
                    device.FloorID = XmlConvert.ToInt32(strData);
                strData = strData = deviceElement.GetAttribute("NetworkDeviceID");
                if (!string.IsNullOrEmpty(strData))
                    device.NetworkDeviceID = XmlConvert.ToInt32(strData);
                strData = deviceElement.GetAttribute("FirmwareVersion");
                device.FirmwareVersion = new Version(strData);
                strData = deviceElement.GetAttribute("ProductionLot");
                device.ProductionLot = new ProductionLot(strData);
                strData = deviceElement.GetAttribute("UniqueID");
                device.UniqueID = XmlConvert.ToUInt64(strData);
                strData = deviceElement.GetAttribute("ExpanderNumber");
                if (!string.IsNullOrEmpty(strData))
                    device.ExpanderNumber = XmlConvert.ToByte(strData);
                strData = deviceElement.GetAttribute("DeviceNumber");
                if (!string.IsNullOrEmpty(strData))
                    device.DeviceNumber = XmlConvert.ToByte(strData);
                // LinkIndex, VirtualAddress and the timing bytes are required, and an empty
                // attribute throws FormatException.
                strData = deviceElement.GetAttribute("LinkIndex");
                device.LinkIndex = XmlConvert.ToByte(strData);
                strData = deviceElement.GetAttribute("VirtualAddress");
                device.VirtualAddress = XmlConvert.ToUInt16(strData);
                strData = deviceElement.GetAttribute("SupervisionPeriod");
                device.SupervisionPeriod = XmlConvert.ToByte(strData);
                strData = deviceElement.GetAttribute("LinkFaultTimeout");
                device.LinkFaultTimeout = XmlConvert.ToByte(strData);
                strData = deviceElement.GetAttribute("LedConfiguration");
                device.RawLedConfiguration = XmlConvert.ToByte(strData);
                strData = deviceElement.GetAttribute("TamperConfiguration");
                device.RawTamperConfiguration = XmlConvert.ToByte(strData);
                strData = deviceElement.GetAttribute("AlarmConfiguration");
                device.RawAlarmConfiguration = XmlConvert.ToByte(strData);
                strData = deviceElement.GetAttribute("AutoShutdownPeriod");
                device.AutoShutdownPeriod = XmlConvert.ToByte(strData);
                strData = deviceElement.GetAttribute("Parameter01");
                device.RawParameter01 = XmlConvert.ToByte(strData);
                strData = deviceElement.GetAttribute("Parameter02");
                device.RawParameter02 = XmlConvert.ToByte(strData);
                strData = deviceElement.GetAttribute("Parameter03");
                device.RawParameter03 = XmlConvert.ToByte(strData);
                strData = deviceElement.GetAttribute("Parameter04");
                device.RawParameter04 = XmlConvert.ToByte(strData);
                strData = deviceElement.GetAttribute("Parameter05");
                device.RawParameter05 = XmlConvert.ToByte(strData);
                strData = deviceElement.GetAttribute("Parameter06");
                device.RawParameter06 = XmlConvert.ToByte(strData);
                strData = deviceElement.GetAttribute("Parameter07");
                device.RawParameter07 = XmlConvert.ToByte(strData);
                strData = deviceElement.GetAttribute("Parameter08");
                device.RawParameter08 = XmlConvert.ToByte(strData);
                strData = deviceElement.GetAttribute("Parameter09");
                device.RawParameter09 = XmlConvert.ToByte(strData);
                strData = deviceElement.GetAttribute("Parameter10");
                device.RawParameter10 = XmlConvert.ToByte(strData);
                strData = deviceElement.GetAttribute("Parameter11");
                device.RawParameter11 = XmlConvert.ToByte(strData);
                strData = deviceElement.GetAttribute("Parameter12");
                device.RawParameter12 = XmlConvert.ToByte(strData);
                strData = deviceElement.GetAttribute("Parameter13");
                device.RawParameter13 = XmlConvert.ToByte(strData);
                strData = deviceElement.GetAttribute("Parameter14");
                device.RawParameter14 = XmlConvert.ToByte(strData);
                strData = deviceElement.GetAttribute("Parameter15");
                device.RawParameter15 = XmlConvert.ToByte(strData);
                strData = deviceElement.GetAttribute("OffsetX");
                device.OffsetX = XmlConvert.ToDouble(strData);
                strData = deviceElement.GetAttribute("OffsetY");
                device.OffsetY = XmlConvert.ToDouble(strData);
                strData = deviceElement.GetAttribute("NeedLink");
                device.NeedLink = XmlConvert.ToBoolean(strData);
                strData = deviceElement.GetAttribute("NeedUpdate");
                device.NeedUpdate = XmlConvert.ToBoolean(strData);

                strData = deviceElement.GetAttribute("Comment");
                if (!string.IsNullOrEmpty(strData))
                    device.Comment = strData;
                strData = deviceElement.GetAttribute("FCPZoneNumber");
                if (!string.IsNullOrEmpty(strData))
                    device.FCPZoneNumber = XmlConvert.ToUInt16(strData);
                strData = deviceElement.GetAttribute("GUID");
                if (!string.IsNullOrEmpty(strData))
                    device.GUID = new Guid(strData);

                devices.Add(device);
            }
            return devices;
        }

        /// <summary>
        /// Builds a BuildingModel per Building element from its SiteID, BuildingID, Description and
        /// optional GUID.
        /// </summary>
        private static IEnumerable<BuildingModel> _UnserializeBuildingsFromXML(XmlElement parentElement)
        {
            Debug.Assert(parentElement is not null);

            var buildings = new List<BuildingModel>();
            var buildingElements = parentElement.SelectNodes("Building").Cast<XmlElement>();
            foreach (var buildingElement in buildingElements)
            {
                string strData;

                strData = buildingElement.GetAttribute("SiteID");
                int siteID = XmlConvert.ToInt32(strData);

                strData = buildingElement.GetAttribute("BuildingID");
                int buildingID = XmlConvert.ToInt32(strData);

                var building = new BuildingModel(siteID, buildingID);

                building.Description = buildingElement.GetAttribute("Description");

                strData = buildingElement.GetAttribute("GUID");
                if (!string.IsNullOrEmpty(strData))
                {
                    building.GUID = new Guid(strData);
                }

                buildings.Add(building);
            }
            return buildings;
        }

        /// <summary>
        /// Builds a FloorModel per Floor element. BuildingID is optional, and null is passed to
        /// FloorModel when it is absent.
        /// </summary>
        private static IEnumerable<FloorModel> _UnserializeFloorsFromXML(XmlElement parentElement)
        {
            Debug.Assert(parentElement is not null);

            var floors = new List<FloorModel>();
            var floorElements = parentElement.SelectNodes("Floor").Cast<XmlElement>();
            foreach (var floorElement in floorElements)
            {
                string strData;

                strData = floorElement.GetAttribute("SiteID");
                int siteID = XmlConvert.ToInt32(strData);

                strData = floorElement.GetAttribute("FloorID");
                int floorID = XmlConvert.ToInt32(strData);

                int? buildingID = null;
                strData = floorElement.GetAttribute("BuildingID");
                if (!string.IsNullOrEmpty(strData)) 
                    buildingID = XmlConvert.ToInt32(strData);

                var floor = new FloorModel(siteID, floorID, buildingID);

                floor.Description = floorElement.GetAttribute("Description");

                // Required, so an empty scale factor throws FormatException.
                strData = floorElement.GetAttribute("BackgroundImageScaleFactor");
                floor.BackgroundImageScaleFactor = XmlConvert.ToDouble(strData);

                strData = floorElement.GetAttribute("GUID");
                if (!string.IsNullOrEmpty(strData))
                {
                    floor.GUID = new Guid(strData);
                }

                // The background image is stored as Base64 text and decoded to raw bytes; invalid
                // Base64 throws FormatException. Without the element, no image is assigned here.
                if (floorElement.SelectSingleNode("BackgroundImage") is XmlElement backgroundImageElement)
                {
                    floor.BackgroundImage = Convert.FromBase64String(backgroundImageElement.InnerText);
                }

                floors.Add(floor);
            }
            return floors;
        }

        #endregion

        #region Types

        /// <summary>
        /// Per-system counts gathered by _UnserializeSystemsSummariesFromXML and formatted by
        /// ReadSummary.
        /// </summary>
        internal class SystemSummary
        {
            #region Properties

            public string Description { get; set; } = null!;
            public int ExpandersCount { get; set; }
            public int ChildDevicesCount { get; set; }

            #endregion
        }
        /// <summary>
        /// Carries one system's parsed data from _UnserializeSystemsFromXML to Execute, which
        /// registers it in the map and then parses the two kept elements into devices.
        /// </summary>
        internal class SystemData
        {
            #region Properties

            public SystemModel System { get; set; } = null!;
            /// <summary>
            /// The nullable members stay null when the matching element is absent from the file;
            /// the null! initializers only suppress nullable warnings.
            /// </summary>
            public DiscoveryDataModel? DiscoveryData { get; set; } = null!;
            public IEnumerable<NetworkDeviceLinkModel>? DeniedLinks { get; set; } = null!;
            public byte[,]? LinkIndexTable { get; set; } = null!;
            public XmlElement NetworkDevicesElement { get; set; } = null!;
            public XmlElement ChildDevicesElement { get; set; } = null!;

            #endregion
        }

        #endregion
    }
}
