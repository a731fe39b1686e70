/*
 * Builds a maintenance PDF report from the settings and data held by a maintenance report wizard
 * view model, then saves it to the chosen file path and imports it into the application data of
 * the system's site. The first section holds a site page, one page per selected floor, and pages
 * for device configuration and device status. Each optional part (events log, network paths,
 * discovery data, photos, notes) follows in its own section. The import runs only after the
 * document has been saved and disposed.
 */
using System.Collections.Generic;
using System.Diagnostics;
using GalraDor.TaurusConfigurator.Data.ViewModels;
using GalraDor.TaurusConfigurator.Services;
using GalraDor.TaurusConfigurator.WPF.ViewModel.Status;
using Syncfusion.Pdf;

namespace GalraDor.TaurusConfigurator.WPF.Services.Report
{
    public class MaintenanceReportBuilder : ReportBuilderBase
    {
        /// <summary>
        /// Source of every value the report uses: author, file path, floors, sort order, include
        /// flags, photos and notes.
        /// </summary>
        private readonly MaintenanceReportWizardViewModel _reportVM;

        public MaintenanceReportBuilder(MaintenanceReportWizardViewModel reportVM)
        {
            Debug.Assert(reportVM != null);
            _reportVM = reportVM;
        }

        /// <summary>
        /// Page order follows the order of the Add calls, so moving a block moves its pages in the
        /// PDF.
        /// </summary>
        public override void GenerateReport()
        {
            using (var report = new PdfDocument())
            {
                report.DocumentInformation.Author = _reportVM.ReportAuthor;
                report.DocumentInformation.CreationDate = System.DateTime.Now;
                report.DocumentInformation.ModificationDate = System.DateTime.Now;
                report.DocumentInformation.Creator = SoftwareName;
                report.DocumentInformation.Subject = GettextHelper.Catalog.GetString("Maintenance report");
                report.DocumentInformation.Title = GettextHelper.Catalog.GetString("{0} maintenance report", SoftwareName);

                report.PageSettings.Size = PdfPageSize.A4;
                report.PageSettings.Orientation = PdfPageOrientation.Landscape;
                // A4 landscape with a margin of 20 on each side applies to every section added
                // afterwards.
                report.PageSettings.SetMargins(20);

                var section = report.Sections.Add();
                var page = section.Pages.Add();
                SitePageHelper.FillSitePage(this, page, _reportVM.Context.CurrentSite,
                    ReportType.Maintenance, _reportVM.ReportAuthor);

                // The floor helper takes a list, but only the wizard's one system is passed, so
                // floor pages show just that system.
                var systems = new List<SystemViewModel>() { _reportVM.System };

                foreach (var floor in _reportVM.Floors)
                {
                    page = section.Pages.Add();
                    FloorPageHelper.FillPage(page, _reportVM.Context, floor,
                        systems, _reportVM.ShowLegend);
                }

                page = section.Pages.Add();
                DevicesConfigurationPageHelper.FillPage(page, _reportVM.Context, _reportVM.System,
                    _reportVM.DevicesSortOrder);

                page = section.Pages.Add();
                DevicesStatusPageHelper.FillPage(page, _reportVM.Context, _reportVM.System,
                    _reportVM.DevicesSortOrder);

                // Each optional part opens a new section, so it starts on a fresh page; the
                // network paths and discovery helpers get the section and add their own pages.
                if (_reportVM.IncludeEventsLog)
                {
                    section = report.Sections.Add();
                    page = section.Pages.Add();
                    EventsLogPageHelper.FillPage(page, _reportVM.Context, _reportVM.Events);
                }

                if (_reportVM.IncludeNetworkPaths)
                {
                    section = report.Sections.Add();
                    NetworkPathsSectionHelper.FillSection(section, _reportVM.Context, _reportVM.System);
                }

                if (_reportVM.IncludeDiscoveryReport)
                {
                    var data = _reportVM.Context.GetDiscoveryData(_reportVM.System);
                    section = report.Sections.Add();
                    DiscoveryDataSectionHelper.FillSection(section, data);
                }

                if (_reportVM.AdditionalPhotos.Count > 0)
                {
                    section = report.Sections.Add();
                    AdditionalPhotosSectionHelper.FillSection(section, _reportVM.AdditionalPhotos);
                }

                // Notes that are null, empty or only whitespace add no section.
                if (!string.IsNullOrWhiteSpace(_reportVM.AdditionalNotes))
                {
                    section = report.Sections.Add();
                    page = section.Pages.Add();
                    AdditionalNotesPageHelper.FillPage(page, _reportVM.AdditionalNotes);
                }

                report.Save(_reportVM.ReportFilePath);
            }

            // This runs after the using block has written and closed the file; if Save throws, the
            // import is never reached.
            var site = _reportVM.System.Site;
            ApplicationDataHelper.ImportReport(site, _reportVM.ReportFilePath);
        }
    }
}
