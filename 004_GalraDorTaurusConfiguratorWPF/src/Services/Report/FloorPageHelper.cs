using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using GalraDor.TaurusConfigurator.Data.ViewModels;
using Syncfusion.Pdf;

namespace GalraDor.TaurusConfigurator.WPF.Services.Report
{
	/// <summary>
	/// Helper of the floor pages: the floor's name, its image with the devices of the selected
	/// systems, and optionally the legend below it.
	/// </summary>
	internal static class FloorPageHelper
	{
		private const int LEGEND_IMAGE_WIDTH = 900; // pixels
		private const int LEGEND_IMAGE_HEIGHT = 60; // pixels

		public static void FillPage(PdfPage page, IBaseContextViewModel context, FloorViewModel floor, IEnumerable<SystemViewModel> systems, bool showLegend)
		{
			Debug.Assert(page != null);
			Debug.Assert(context != null);
			Debug.Assert(floor != null);
			Debug.Assert(systems != null);

			var graphics = page.Graphics;
			float offset = 0;

			string title = GettextHelper.Catalog.GetString("Floor: {0}", floor.Description);
			offset = PdfReportHelper.AppendTextVertical(graphics, title, PdfReportHelper.TitleFont, offset);

			var systemIDs = systems.Select(s => s.SystemID).ToList();
			var devices = context.Devices.Where(d => d.FloorID == floor.FloorID && systemIDs.Contains(d.System.SystemID));
			var networkLinks = context.NetworkLinks.Where(l => systemIDs.Contains(l.System.SystemID));
			var imageBuilder = new GDIFloorImageBuilder(context, floor, devices, networkLinks);

			// The floor image takes the height the legend leaves
			float legendHeight = showLegend ? LEGEND_IMAGE_HEIGHT : 0;

			Bitmap floorImage = imageBuilder.CreateImage();
			if (floorImage != null)
			{
				offset = PdfReportHelper.AppendImage(graphics, floorImage, offset, graphics.ClientSize.Height - offset - legendHeight);
			}

			if (showLegend)
			{
				PdfReportHelper.AppendImage(graphics, imageBuilder.CreateLegendImage(LEGEND_IMAGE_WIDTH, LEGEND_IMAGE_HEIGHT), offset);
			}
		}
	}
}
