/*
 * Writes a small data log for a system acquired from the coordinator, then checks what the child,
 * expander and network values view models read from it when refreshed. It also checks that
 * clearing the link RSSI series lets a link be added again. The view models reach the log path
 * through the current Application, here a LogApplication whose Parameters point at the test's
 * setup. RefreshLogFilePath has to run before the writer opens setup.LogFilePath. Each expected
 * value follows from the written ones: two epochs, 10 s and 20 s after the start, with each value
 * lowered by the epoch number.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using GalraDor.TaurusConfigurator.Data.DataTypes;
using GalraDor.TaurusConfigurator.Data.ViewModels;
using GalraDor.TaurusConfigurator.Services;
using GalraDor.TaurusConfigurator.Services.Logging;
using GalraDor.TaurusConfigurator.Tests.Devices;
using GalraDor.TaurusConfigurator.WPF.View.Controls.LogicalDiagram;
using GalraDor.TaurusConfigurator.WPF.ViewModel.Status.DeviceValues;
using Moq;
using Xunit;

namespace GalraDor.TaurusConfigurator.Tests.Program
{
    /// <summary>
    /// The values dialogs' job: the data log the status monitor writes, read by the device and
    /// network values view models as their dialogs start them, for a system acquired from the device
    /// stand-in's coordinator. The view models find the log through Application.Current, here an
    /// Application (the PresentationFramework stand-in's under Mono) that hands on the setup's path.
    /// </summary>
    public class DeviceValuesTests
    {
        /// <summary>
        /// An AppDomain can create only one Application, so it is built once for the class and each
        /// test sets its Parameters.
        /// </summary>
        private static readonly LogApplication App = new LogApplication();

        [Fact]
        public async Task StartRefresh_ReadsTheLoggedSamplesOfTwoDevicesAndALink_AndNoneForADeviceWithNoRows()
        {
            using var setup = new DeviceStandInSetup("coordinator.json");
            // Set before the view models start, as they read the log path through App.
            App.Parameters = setup;
            var system = await setup.AcquireSystem();
            var networkDevices = setup.DataContext.GetNetworkDevices(system).ToList();
            var coordinator = networkDevices.Single(d => d.ExpanderNumber == 1);
            var expander = networkDevices.Single(d => d.ExpanderNumber == 2);
            var child = setup.DataContext.ChildDevices.Single(c => c.UniqueID == 0x1111111111UL);
            var start = new DateTime(2024, 5, 6, 7, 8, 0);
            // Sets LogFilePath to log.db in the setup's temporary folder.
            setup.RefreshLogFilePath(system.SystemID);
            // The writer is disposed at the end of the block, so it is done with the log before
            // any view model reads it.
            using (var writer = LogFileHelper.CreateWriter())
            {
                writer.Open(setup.LogFilePath);
                foreach (int epoch in new[] { 1, 2 })
                {
                    var time = start.AddSeconds(10 * epoch);
                    // The coordinator's rows carry no values; only expander #2's rows hold the
                    // values checked below.
                    writer.WriteNetworkDeviceLinkQualityEntry(new NetworkDeviceLinkQualityLogEntry { Timestamp = time, Epoch = epoch, ExpanderNumber = 1 });
                    // Epoch 1 gives a primary RSSI of -61 and noise of -101 on network channel A,
                    // and epoch 2 gives -62 and -102. The secondary path stays at -80.
                    writer.WriteNetworkDeviceLinkQualityEntry(new NetworkDeviceLinkQualityLogEntry
                    {
                        Timestamp = time, Epoch = epoch, ExpanderNumber = 2, ExpanderNumber_PrimaryPath = 1, RSSI_PrimaryPath = (sbyte)(-60 - epoch), RSSI_SecondaryPath = -80,
                        BackgroundNoise_NetworkChannelA = (sbyte)(-100 - epoch), BackgroundNoise_NetworkChannelB = -97, BackgroundNoise_FieldChannelA = -96, BackgroundNoise_FieldChannelB = -95,
                    });
                    writer.WriteNetworkLinkQualityEntry(new NetworkLinkQualityLogEntry { Timestamp = time, Epoch = epoch, ExpanderNumber = 1 });
                    // RSSI_Expander_01 on expander #2's row is the link 1-2 value: -71, then -72.
                    writer.WriteNetworkLinkQualityEntry(new NetworkLinkQualityLogEntry { Timestamp = time, Epoch = epoch, ExpanderNumber = 2, RSSI_Expander_01 = (sbyte)(-70 - epoch) });
                    // Device 1 of the coordinator is the child 0x1111111111, which gets an RSSI of
                    // -51, then -52.
                    writer.WriteChildDeviceLinkQualityEntry(new ChildDeviceLinkQualityLogEntry
                    {
                        Timestamp = time, Epoch = epoch, ExpanderNumber = 1, DeviceNumber = 1, RSSI = (sbyte)(-50 - epoch), BackgroundNoise_ChannelA = -90, BackgroundNoise_ChannelB = -91,
                    });
                }
            }
            var childValues = new ChildDeviceValuesViewModel(child);
            var expanderValues = new NetworkDeviceValuesViewModel(expander);
            var context = new Mock<IBaseContextViewModel>();
            context.Setup(c => c.GetNetworkDevices(null)).Returns(networkDevices);
            var networkValues = new NetworkValuesViewModel(context.Object);
            // As the network map's control does when the link 1-2 and the expander are chosen.
            string linkProperty = networkValues.TryAddLinkRSSISerie(1, 2);
            networkValues.SelectedLinks.Add(new SelectableNetworkLink(coordinator, expander));
            // Its A member names the sample property for expander #2's noise on network channel A.
            var noiseProperties = networkValues.TryAddBackgroundNoiseSerie(2);
            networkValues.SelectedDevices.Add(new SelectableNetworkDevice(expander));
            // Device #3 has no rows in the log, so its lists stay empty.
            var emptyValues = new ChildDeviceValuesViewModel(setup.AddChildOfTheCoordinator(system));

            foreach (IAutoRefreshViewModel values in new IAutoRefreshViewModel[] { childValues, expanderValues, networkValues, emptyValues })
            {
                // The assertions rely on the samples being loaded once StartRefresh and
                // StopRefresh have returned.
                values.StartRefresh();
                values.StopRefresh();
            }

            var times = new[] { start.AddSeconds(10), start.AddSeconds(20) };
            Assert.Equal(times, childValues.DeviceRSSISamples.Select(s => s.Timestamp));
            Assert.Equal(new[] { -51.0, -52.0 }, childValues.DeviceRSSISamples.Select(s => s.Value));
            Assert.Equal(new[] { -90.0, -90.0 }, childValues.BackgroundNoiseSamples.Select(s => s.ChannelA));
            Assert.Equal(times, expanderValues.DeviceRSSISamples.Select(s => s.Timestamp));
            Assert.Equal(new[] { -61.0, -62.0 }, expanderValues.DeviceRSSISamples.Select(s => s.PrimaryValue));
            Assert.Equal(new[] { -80.0, -80.0 }, expanderValues.DeviceRSSISamples.Select(s => s.SecondaryValue));
            Assert.Equal(new[] { -101.0, -102.0 }, expanderValues.BackgroundNoiseSamples.Select(s => s.NetworkChannelA));
            Assert.Equal(times, networkValues.LinkRSSISamples.Select(s => s.Timestamp));
            Assert.Equal(new[] { -71.0, -72.0 }, networkValues.LinkRSSISamples.Select(s => Value(s, linkProperty)));
            Assert.Equal(new[] { -101.0, -102.0 }, networkValues.BackgroundNoiseSamples.Select(s => Value(s, noiseProperties.A)));
            Assert.Empty(emptyValues.DeviceRSSISamples);
            Assert.Empty(emptyValues.BackgroundNoiseSamples);
        }

        [Fact]
        public void ClearLinkRSSISeries_FreesTheTraces_SoTheLinksCanBeAddedAgain()
        {
            var context = new Mock<IBaseContextViewModel>();
            context.Setup(c => c.GetNetworkDevices(null)).Returns(Enumerable.Empty<NetworkDeviceViewModel>());
            var networkValues = new NetworkValuesViewModel(context.Object);
            for (byte expander = 2; expander < 12; expander++)
            {
                // Ten links, from the coordinator to expanders 2 through 11, must each get a
                // series.
                Assert.NotNull(networkValues.TryAddLinkRSSISerie(1, expander));
            }

            networkValues.ClearLinkRSSISeries();

            // Link 1-2 was added before the clearing, and adding it again must once more give a
            // property name.
            Assert.NotNull(networkValues.TryAddLinkRSSISerie(1, 2));
        }

        /// <summary>
        /// A sample's value under the property name a chart series binds to.
        /// </summary>
        private static double Value(NetworkValuesSample sample, string property) => (double)typeof(NetworkValuesSample).GetProperty(property).GetValue(sample);

        /// <summary>
        /// The program's App as the values view models read it: the log file path of the setup the
        /// test runs with.
        /// </summary>
        private class LogApplication : Application, IApplicationParameters
        {
            /// <summary>
            /// Null until a test sets it; every member below forwards to it, so any read before
            /// then throws.
            /// </summary>
            public IApplicationParameters Parameters { get; set; }

            public FrequencyBand FrequencyBand => Parameters.FrequencyBand;

            public bool InternalRelease => Parameters.InternalRelease;

            public bool UseAlternativeColors => Parameters.UseAlternativeColors;

            public int LogSystemID => Parameters.LogSystemID;

            public string LogFilePath => Parameters.LogFilePath;

            public void RefreshLogFilePath(int systemID) => Parameters.RefreshLogFilePath(systemID);
        }
    }
}
