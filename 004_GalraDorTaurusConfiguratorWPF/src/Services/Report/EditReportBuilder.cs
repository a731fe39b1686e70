/*
 * Builds the edit report as one landscape A4 PDF with 20-point margins and then imports the saved
 * file for the current site. The page order is fixed: a site page, one page per selected floor,
 * one devices-configuration page per selected system, a devices summary, and then the optional
 * photo and notes sections.
 */
using System.Diagnostics;
using System.Linq;
using GalraDor.TaurusConfigurator.Services;
using GalraDor.TaurusConfigurator.WPF.ViewModel.Design;
using GalraDor.TaurusConfigurator.Data.ViewModels;
using Syncfusion.Pdf;

namespace GalraDor.TaurusConfigurator.WPF.Services.Report
{
    public class EditReportBuilder
            : ReportBuilderBase
    {
        private readonly EditReportWizardViewModel _reportVM;

        public EditReportBuilder(EditReportWizardViewModel reportVM)
        {
            Debug.Assert(reportVM != null);
            _reportVM = reportVM;
        }

        /// <summary>
        /// Runs synchronously; callers that want it off the UI thread use GenerateReportAsync from
        /// the base class.
        /// </summary>
        public override void GenerateReport()
        {
            using (var document = new PdfDocument())
            {
                document.DocumentInformation.Author = _reportVM.ReportAuthor;
                document.DocumentInformation.CreationDate = System.DateTime.Now;
                document.DocumentInformation.ModificationDate = System.DateTime.Now;
                document.DocumentInformation.Creator = SoftwareName;
                document.DocumentInformation.Subject = GettextHelper.Catalog.GetString("Edit report");
                document.DocumentInformation.Title = GettextHelper.Catalog.GetString("{0} edit report", SoftwareName);

                document.PageSettings.Size = PdfPageSize.A4;
                document.PageSettings.Orientation = PdfPageOrientation.Landscape;
                document.PageSettings.SetMargins(20);

                var section = document.Sections.Add();
                var page = section.Pages.Add();

                // The site page is the first page of the section, and each later Pages.Add call
                // appends after it.
                SitePageHelper.FillSitePage(this, page, _reportVM.Context.CurrentSite, ReportType.Edit, _reportVM.ReportAuthor);
                var allDevices = _reportVM.Context.Devices;
                // The selected systems are read once and passed both to every floor page and to
                // the summary, so those pages receive the same selection.
                var systems = _reportVM.GetSelectedSystems();

                // pages
                foreach (var floor in _reportVM.GetSelectedFloors())
                {
                    page = section.Pages.Add();
                    FloorPageHelper.FillPage(page, _reportVM.Context, floor, systems, _reportVM.ShowLegend);
                }

                // pages
                foreach (var system in _reportVM.GetSelectedSystems())
                {
                    page = section.Pages.Add();
                    DevicesConfigurationPageHelper.FillPage(page, _reportVM.Context, system, _reportVM.DevicesSortOrder);
                }

                page = section.Pages.Add();
                // The summary receives every device in the context together with the selected
                // systems.
                DevicesSummaryPageHelper.FillPage(page, allDevices, systems);

                // Photos and notes each open a new section and are skipped entirely when empty;
                // notes made only of whitespace count as empty.
                if (_reportVM.AdditionalPhotos.Count > 0)
                {
                    section = document.Sections.Add();
                    AdditionalPhotosSectionHelper.FillSection(section, _reportVM.AdditionalPhotos);
                }

                if (!string.IsNullOrWhiteSpace(_reportVM.AdditionalNotes))
                {
                    section = document.Sections.Add();
                    page = section.Pages.Add();
                    AdditionalNotesPageHelper.FillPage(page, _reportVM.AdditionalNotes);
                }

                // Saving must happen before the using block disposes the document.
                document.Save(_reportVM.ReportFilePath);
            }

            // Runs after the using block so the file is saved and closed before it is imported;
            // the site comes from the context, so no system needs to be selected.
            SiteViewModel site = _reportVM.Context.CurrentSite;
            ApplicationDataHelper.ImportReport(site, _reportVM.ReportFilePath);
        }
    }
}
