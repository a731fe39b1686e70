/*
 * Builds the network-paths section of the PDF report. The first page gets a title. Then each
 * expander among the system's network devices, taken in address order, gets an image from the
 * paths image builder with a centered label line below it. The vertical position is passed through
 * every append call and comes back as a new offset. Each expander after the first goes on a fresh
 * page, starting at the same offset that followed the title on the first page.
 */
namespace GalraDor.TaurusConfigurator.WPF.Services.Report
{
    using System;
    using System.Diagnostics;
    using System.Linq;
    using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
    using GalraDor.TaurusConfigurator.Data.ViewModels;
    using Syncfusion.Pdf;
    using Syncfusion.Pdf.Graphics;

    /// <summary>
    /// Helper of network paths PDF section.
    /// </summary>
    public static class NetworkPathsSectionHelper
    {
        /// <summary>
        /// Fills a section with the network paths.
        /// </summary>
        /// <param name="section">Section to be filled.</param>
        /// <param name="context">System context.</param>
        /// <param name="system">System.</param>
        public static void FillSection(PdfSection section, IBaseContextViewModel context, SystemViewModel system)
        {
            Debug.Assert(section != null);
            Debug.Assert(context != null);
            Debug.Assert(system != null);

            float offset = 0;
            string title;
            string label;

            var page = section.Pages.Add();
            var graphics = page.Graphics;

            // Title
            title = GettextHelper.Catalog.GetString("Network paths:");
            offset = PdfReportHelper.AppendTextVertical(graphics, title, PdfReportHelper.TitleFont, offset);

            float textLineSpacing = PdfReportHelper.TextFont.Height + 6;

            float maximumSize = Math.Min(graphics.ClientSize.Width, graphics.ClientSize.Height - offset - textLineSpacing);

            float pathOffset = offset;

            // Deferred queries: they run again each time they are enumerated, including each
            // Count() call in the loop below.
            var networkDevices = from d in context.GetNetworkDevices(system)
                                          orderby d.Address
                                       select d;

            var networkMainDevices = from d in networkDevices
                                     where d.Identifier.IsExpander()
                                     select d;

            // The builder gets every network device, not only the expanders it is asked to draw.
            var imageBuilder = new GDINetworkPathsImageBuilder(networkDevices);

            foreach (var device in networkMainDevices)
            {
                offset = imageBuilder.AppendImage(page, offset, device);

                label = $"{device.Address} - {DevicesHelper.GetDeviceName(device.Identifier)} - {DevicesHelper.GetDeviceDescription(device.Identifier)}";
                offset = PdfReportHelper.AppendCenteredTextVertical(graphics, label, PdfReportHelper.TextFont, offset);

                // Adds a page only while more expanders remain. For example, with 3 expanders,
                // pages are added after the first and second, but not after the third.
                if (section.Pages.Count < networkMainDevices.Count())
                {
                    page = section.Pages.Add();
                    graphics = page.Graphics;
                    offset = pathOffset;
                }
            }
        }
    }
}
