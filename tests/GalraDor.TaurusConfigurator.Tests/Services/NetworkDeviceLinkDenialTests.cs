/*
 * Stores denied radio links between network devices through the data context. It checks them in
 * the database by loading a second DataContextViewModel over a new SQLiteService. Links are
 * compared as sorted (source, target) ID pairs, so the order of the stored rows does not matter.
 */
using System;
using System.Linq;
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Data.ViewModels;
using GalraDor.TaurusConfigurator.Services;
using GalraDor.TaurusConfigurator.Tests.Devices;
using Xunit;

namespace GalraDor.TaurusConfigurator.Tests.Services
{
    /// <summary>
    /// Forbidding a radio link between two network devices, through the data context on the
    /// program's SQLite service.
    /// </summary>
    public class NetworkDeviceLinkDenialTests : IDisposable
    {
        private readonly DeviceStandInSetup _setup = new DeviceStandInSetup("coordinator.json");

        public void Dispose() => _setup.Dispose();

        [Fact]
        public void DeniedLink_IsStoredReadBackAndLiftedAgain()
        {
            var context = _setup.DataContext;
            var system = context.CreateSystem(context.CurrentSite);
            var coordinator = context.CreateNetworkDevice(system, DeviceIdentifier.NetworkDevice_VegaTranslator, ApplicationDataHelper.OEM_VARIANT, true);
            var first = context.CreateNetworkDevice(system, DeviceIdentifier.NetworkDevice_Expander, ApplicationDataHelper.OEM_VARIANT, true);
            var second = context.CreateNetworkDevice(system, DeviceIdentifier.NetworkDevice_Expander, ApplicationDataHelper.OEM_VARIANT, true);

            // The expander is passed first here, yet the stored row reads back with the
            // coordinator as source, as the check below expects.
            context.CreateNetworkDeviceDeniedLink(system, first, coordinator);
            context.CreateNetworkDeviceDeniedLink(system, coordinator, second);
            Assert.Equal(new[] { (coordinator.NetworkDeviceID, first.NetworkDeviceID), (coordinator.NetworkDeviceID, second.NetworkDeviceID) }, StoredLinks());

            // Skip(1) drops the first link in the context's in-memory list. The stored set then
            // keeps only the coordinator-to-second link, so the replacement overwrites the
            // system's stored links rather than adding to them.
            context.ReplaceNetworkDeviceDeniedLinks(system, context.DeniedNetworkLinks.Skip(1).ToList());
            Assert.Equal(new[] { (coordinator.NetworkDeviceID, second.NetworkDeviceID) }, StoredLinks());
        }

        private (int, int)[] StoredLinks()
        {
            var stored = new DataContextViewModel(new SQLiteService(_setup.FrequencyBand));
            stored.LoadData();
            // DeniedNetworkLinks is read only after the test's site is made current, found by ID
            // among the freshly loaded sites.
            stored.CurrentSite = stored.Sites.Single(s => s.SiteID == _setup.DataContext.CurrentSite.SiteID);
            // Sorting the pairs makes the comparison independent of row order.
            return stored.DeniedNetworkLinks.Select(l => (l.SourceNetworkDeviceID, l.TargetNetworkDeviceID)).OrderBy(l => l).ToArray();
        }
    }
}
