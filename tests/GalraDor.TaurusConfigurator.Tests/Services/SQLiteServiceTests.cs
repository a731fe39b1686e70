/*
 * Checks that SQLiteService creates its database on first use. A site, its system, a floor, a
 * coordinator placed on that floor and one detector must read back from a second service instance
 * on the same file. The database path follows XDG_CONFIG_HOME, which the test points at a new temp
 * folder. The finally block restores it and deletes the folder even when an assert fails.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using GalraDor.TaurusConfigurator.Data.DataTypes;
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Localization;
using GalraDor.TaurusConfigurator.Services;
using Xunit;

namespace GalraDor.TaurusConfigurator.Tests.Services
{
    public class SQLiteServiceTests
    {
        [Fact]
        public void NewDatabase_StoresASiteWithItsSystemFloorAndDevices()
        {
            GettextHelper.SetCulture(new CultureInfo("en"));
            // The database lives in the user's application data folder, which Mono takes from
            // XDG_CONFIG_HOME; a fresh folder makes the service create a new database.
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            string before = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", folder);
            try
            {
                // Building the service creates the database file for the band under the temp
                // folder, as the next two checks show.
                var service = new SQLiteService(FrequencyBand.ISM_868_MHz);
                Assert.True(File.Exists(ApplicationDataHelper.GetDatabaseFilePath(FrequencyBand.ISM_868_MHz)));
                Assert.StartsWith(folder, ApplicationDataHelper.GetDatabaseFilePath(FrequencyBand.ISM_868_MHz));

                var site = service.CreateSite();
                var system = service.CreateSystem(site);
                var floor = service.CreateFloor(site);
                // The coordinator's floor is set after creation and saved with
                // UpdateNetworkDevice, so the FloorID read back below shows that the update
                // reached the database.
                var coordinator = service.CreateNetworkDevice(system, DeviceIdentifier.NetworkDevice_VegaTranslator, true);
                coordinator.FloorID = floor.FloorID;
                service.UpdateNetworkDevice(coordinator);
                var detector = service.CreateChildDevice(system, DeviceIdentifier.FireDetector_Optical);

                // A second service on the same band opens the existing file, so what it reads was
                // stored by the first service.
                var reopened = new SQLiteService(FrequencyBand.ISM_868_MHz);
                var readSite = reopened.GetSites().Single(s => s.SiteID == site.SiteID);
                var readSystem = reopened.GetSystems(readSite).Single();
                Assert.Equal(system.SystemID, readSystem.SystemID);
                Assert.Equal(floor.FloorID, reopened.GetFloors(readSite).Single().FloorID);
                var readCoordinator = reopened.GetNetworkDevices(readSystem).Single();
                Assert.Equal(DeviceIdentifier.NetworkDevice_VegaTranslator, readCoordinator.Identifier);
                // The coordinator created this way reads back as expander number 1.
                Assert.Equal((byte?)1, readCoordinator.ExpanderNumber);
                Assert.Equal(floor.FloorID, readCoordinator.FloorID);
                var readDetector = reopened.GetChildDevices(readSystem).Single();
                Assert.Equal(DeviceIdentifier.FireDetector_Optical, readDetector.Identifier);
                Assert.Equal(detector.VirtualAddress, readDetector.VirtualAddress);
                // The detector's virtual address reads back unchanged and differs from the
                // coordinator's.
                Assert.NotEqual(coordinator.VirtualAddress, readDetector.VirtualAddress);
            }
            finally
            {
                Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", before);
                Directory.Delete(folder, true);
            }
        }
    }
}
