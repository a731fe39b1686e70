using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes;
using GalraDor.TaurusConfigurator.Data.ViewModels;
using GalraDor.TaurusConfigurator.Services.Tasks;
using GalraDor.TaurusConfigurator.Tests.Devices;
using GalraDor.TaurusConfigurator.WPF.DataStructures;
using GalraDor.TaurusConfigurator.WPF.Services.Report;
using Moq;
using PdfSharp.Pdf.Content;
using PdfSharp.Pdf.Content.Objects;
using PdfSharp.Pdf.IO;
using Xunit;

namespace GalraDor.TaurusConfigurator.Tests.Program
{
    /// <summary>
    /// The maintenance report's sections that run without WPF (the builder and its site, floor,
    /// configuration and status pages read Application.Current, which Mono lacks), added in the
    /// builder's order for a system acquired from the device stand-in's coordinator, with the log
    /// downloaded from it, and saved as the builder saves.
    /// </summary>
    public class MaintenanceReportTests
    {
        [Fact]
        public async Task NetworkPaths_ALinkOnBothRoutes_IsHighlightedAsPrimaryAndSecondary()
        {
            using var setup = new DeviceStandInSetup("coordinator.json");
            var system = await setup.AcquireSystem();
            var devices = setup.DataContext.GetNetworkDevices(system).ToList();
            // The device numbered 1 gets both hops of row 1 set to 2, so its primary and secondary
            // routes share one link; the check below expects that link, between node indexes 0 and
            // 1, to be flagged on both paths and as bidirectional.
            devices.First(d => d.ExpanderNumber == 1).Properties.RoutingTable[1] = new RoutingTableRow { HopA = 2, HopB = 2 };
            var diagram = new NetworkLogicalDiagram(devices);
            diagram.CreateLogicalMap();

            diagram.SetPathsHighlight(1);

            var link = diagram.DeviceLinks.Single(l => l.SourceNodeIndex == 0 && l.TargetNodeIndex == 1);
            Assert.Equal(new[] { true, true, true }, new[] { link.IsOnPrimaryPath, link.IsOnSecondaryPath, link.IsBidirectional });
        }

        [Fact]
        public async Task Sections_EventsNetworkPathsDiscoveryPhotosAndNotes_NameTheSystemsDevices()
        {
            using var setup = new DeviceStandInSetup("coordinator.json");
            var system = await setup.AcquireSystem();
            var monitor = new MonitorViewModel(setup.DataContext, system);
            await new DownloadEventsTask(monitor, setup.GetChannel(monitor.Device), setup).Execute();
            monitor.Coordinator.Properties.RoutingTable[1] = new RoutingTableRow { HopA = 2 };
            var context = new Mock<IBaseContextViewModel>();
            context.Setup(c => c.GetNetworkDevices(system)).Returns(setup.DataContext.GetNetworkDevices(system));
            var discovery = new DiscoveryDataViewModel(system, new DateTime(2024, 5, 6, 7, 8, 9), true);
            // Each of the 256 cells of the 16 by 16 matrix is set to -128 first, with i / 16
            // picking the row and i % 16 the column. The check on the discovery page expects only
            // the -45 set at [0, 1] to show as a negative number, so the -128 cells print no value
            // starting with a minus.
            foreach (int i in Enumerable.Range(0, 256))
                discovery.LinkQualityMatrix[i / 16, i % 16] = -128;
            discovery.LinkQualityMatrix[0, 1] = -45;
            discovery.PacketReceivedRadioMatrix[0, 1] = 75;
            // The photo and the PDF share one random temp name and differ only in extension.
            string photo = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".png");
            new Bitmap(40, 30).Save(photo);
            string pdf = Path.ChangeExtension(photo, "pdf");

            using (var report = new Syncfusion.Pdf.PdfDocument())
            {
                EventsLogPageHelper.FillPage(report.Sections.Add().Pages.Add(), context.Object, monitor.Events);
                NetworkPathsSectionHelper.FillSection(report.Sections.Add(), context.Object, system);
                DiscoveryDataSectionHelper.FillSection(report.Sections.Add(), discovery);
                AdditionalPhotosSectionHelper.FillSection(report.Sections.Add(), new[] { new PhotoItem { Path = photo, Description = "Hall" } });
                AdditionalNotesPageHelper.FillPage(report.Sections.Add().Pages.Add(), "Batteries replaced");
                report.Save(pdf);
            }

            // The files are deleted before the asserts, so a failing assert leaves nothing behind.
            var pages = ReadPages(pdf);
            File.Delete(photo);
            File.Delete(pdf);
            // Five sections give six pages: the discovery section takes two (indexes 2 and 3), as
            // the checks below expect, and each other section takes one.
            Assert.Equal(6, pages.Count);
            Assert.Contains("1:1 (2) - TW-DO-01, Optical detector\nAlarm", pages[0]);
            Assert.Contains("2:0 (1) - TW-ME-01 (Mark2), Expander module (Mark2)\nHardware disconnected", pages[0]);
            Assert.Contains("[image]2:0 - TW-ME-01 (Mark2) - Expander module (Mark2)", pages[1]);
            Assert.Contains("with mark 2 included", pages[2]);
            Assert.Equal(new[] { "-45" }, pages[2].Split('\n').Where(t => t.StartsWith("-")));
            Assert.Contains("1:0\n75\n2:0", pages[3]);
            Assert.Contains("[image]Hall", pages[4]);
            Assert.Contains("Batteries replaced", pages[5]);
        }

        private static List<string> ReadPages(string path)
        {
            using var document = PdfReader.Open(path, PdfDocumentOpenMode.Import);
            // Import mode gives read access to the pages, and ContentReader parses each page's
            // content into a tree of content objects.
            return document.Pages.Cast<PdfSharp.Pdf.PdfPage>().Select(p => Text(ContentReader.ReadContent(p))).ToList();
        }

        /// <summary>
        /// Flattens a content tree to text. Strings give their value, and Do, which paints an
        /// XObject such as an image, gives [image]. Other operators give their operands' text, with
        /// a newline after each Tj; sequences join their items; numbers, names and anything else
        /// give nothing. A page therefore reads as its shown strings, one line per Tj.
        /// </summary>
        private static string Text(CObject content) => content switch
        {
            CString text => text.Value,
            COperator op => op.Name == "Do" ? "[image]" : string.Concat(op.Operands.Select(Text)) + (op.Name == "Tj" ? "\n" : ""),
            CSequence sequence => string.Concat(sequence.Select(Text)),
            _ => "",
        };
    }
}
