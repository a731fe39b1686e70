using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GalraDor.TaurusConfigurator.Data.ViewModels;
using GalraDor.TaurusConfigurator.Services;
using GalraDor.TaurusConfigurator.Tests.Devices;
using GalraDor.TaurusConfigurator.WPF.ViewModel.Sites;
using Moq;
using Xunit;

namespace GalraDor.TaurusConfigurator.Tests.Program
{
    /// <summary>
    /// The jobs of the Sites tab, through its view model as the program builds it: on the data
    /// context of a new database, with a user who answers yes.
    /// </summary>
    public class SitesTests : IDisposable
    {
        private readonly DeviceStandInSetup _setup = new DeviceStandInSetup("coordinator.json");
        private readonly Mock<IDialogService> _dialogs = new Mock<IDialogService>();
        private readonly SiteEditorViewModel _sites;

        public SitesTests()
        {
            // Any AskQuestion call returns true, whatever its text, buttons or image.
            _dialogs.Setup(d => d.AskQuestion(It.IsAny<string>(), It.IsAny<string>(), It.IsAny<DialogButtons>(), It.IsAny<DialogImage>())).Returns(true);
            _sites = new SiteEditorViewModel(_setup.DataContext, _dialogs.Object);
        }

        public void Dispose() => _setup.Dispose();

        [Fact]
        public void AddSite_CreatesTheSiteWithASystemABuildingAndAFloor()
        {
            _sites.AddSite.Execute(null);

            var site = _setup.DataContext.CurrentSite;
            // The setup starts with one site, so adding one makes two; the added site becomes
            // current and is also the one NewSite edits.
            Assert.Equal(2, _setup.DataContext.Sites.Count);
            Assert.Equal(site.SiteID, _sites.NewSite.SiteID);
            Assert.Single(_setup.DataContext.Systems);
            Assert.Single(_setup.DataContext.Buildings);
            Assert.Single(_setup.DataContext.Floors);
        }

        [Fact]
        public void SaveSite_StoresTheEditsInTheDatabase()
        {
            // SaveSite is disabled while NewSite holds no unsaved edits, both before the edits and
            // again once they are saved.
            Assert.False(_sites.SaveSite.CanExecute(null));
            _sites.NewSite.Name = "Warehouse";
            _sites.NewSite.MantainerName = "J. Smith";

            _sites.SaveSite.Execute(null);

            Assert.False(_sites.SaveSite.CanExecute(null));
            // A second data context loading through its own SQLiteService shows what reached the
            // database, not what the first context holds in memory.
            var stored = new DataContextViewModel(new SQLiteService(_setup.FrequencyBand));
            stored.LoadData();
            var site = stored.Sites.Single(s => s.SiteID == _sites.NewSite.SiteID);
            Assert.Equal(new[] { "Warehouse", "J. Smith" }, new[] { site.Name, site.MantainerName });
        }

        [Fact]
        public void RemoveSite_DeletesItAndLeavesANewSiteCurrent()
        {
            // RemoveSite removes the current site; afterwards a different site is current and it
            // has a single system.
            int removed = _setup.DataContext.CurrentSite.SiteID;

            _sites.RemoveSite.Execute(null);

            Assert.DoesNotContain(_setup.DataContext.Sites, s => s.SiteID == removed);
            Assert.NotEqual(removed, _sites.NewSite.SiteID);
            Assert.Single(_setup.DataContext.Systems);
        }

        [Fact]
        public async Task ReloadSummaries_CountsEachSystemsExpandersAndChildDevices()
        {
            var system = await _setup.AcquireSystem();
            system.Description = "Main";

            _sites.ReloadSummaries.Execute(null);

            Assert.Equal(new[] { "Main: 1 expander, 3 child devices" }, _sites.SystemsSummary.Select(s => s.ToString()));
        }

        [Fact]
        public void Reports_AreListedNewestFirst_ExportedAndRemoved()
        {
            string folder = ApplicationDataHelper.GetReportsDataPath(_setup.DataContext.CurrentSite);
            // Each file is backdated by its age in hours, by both creation and write time, so
            // new.pdf (1 hour) is newer than old.pdf (2 hours).
            foreach (var (name, age) in new[] { ("old.pdf", 2), ("new.pdf", 1) })
            {
                string file = Path.Combine(folder, name);
                File.WriteAllText(file, name);
                File.SetCreationTime(file, DateTime.Now.AddHours(-age));
                File.SetLastWriteTime(file, DateTime.Now.AddHours(-age));
            }
            // The export target lies in the parent of the reports folder, outside the listing that
            // the last check expects to hold only old.pdf.
            string exported = Path.Combine(folder, "..", "exported.pdf");
            // The save dialog returns the target only when offered new.pdf as the name, which ties
            // the export to the selected report.
            _dialogs.Setup(d => d.ShowSavePDFDialog(It.IsAny<string>(), "new.pdf")).Returns(exported);

            _sites.ReloadSummaries.Execute(null);
            Assert.Equal(new[] { "new.pdf", "old.pdf" }, _sites.ReportsSummary.Select(r => r.ReportName));
            Assert.Equal("new.pdf", _sites.SelectedReport.ReportName);
            Assert.Same(_sites.ReportsSummary.First(), _sites.SelectedReport);
            _sites.ExportReport.Execute(null);
            _sites.RemoveReport.Execute(null);

            Assert.Equal("new.pdf", File.ReadAllText(exported));
            Assert.False(File.Exists(Path.Combine(folder, "new.pdf")));
            // No reload is called after the removal, so the check polls for up to 10 seconds for
            // the listing to drop the removed report.
            Assert.True(SpinWait.SpinUntil(() => _sites.ReportsSummary.Select(r => r.ReportName).SequenceEqual(new[] { "old.pdf" }), 10000));
        }
    }
}
