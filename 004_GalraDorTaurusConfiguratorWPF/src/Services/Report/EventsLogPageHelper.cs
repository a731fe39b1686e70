/*
 * Renders an event log onto a PDF page: an "Events log:" title, then a three-column table of time,
 * device and event text. The table has one row per event, in the order the events are enumerated.
 * Each row takes its whole cell style from DevicesHelper.GetEventPdfGridCellStyle for that event.
 * The grid is handed to AppendMultiPageTable together with the starting page, so a long log can
 * continue past it. AllowRowBreakAcrossPages set to false keeps each row whole, and RepeatHeader
 * repeats the header row on later pages.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using GalraDor.TaurusConfigurator.Data.DataTypes.Events;
using GalraDor.TaurusConfigurator.Data.ViewModels;
using Syncfusion.Pdf;
using Syncfusion.Pdf.Graphics;
using Syncfusion.Pdf.Grid;

namespace GalraDor.TaurusConfigurator.WPF.Services.Report
{
	/// <summary>
	/// Helper class For PDF Report creation. It adds EVENTS LOG table to a page (checks content limit)
	/// </summary>
	public static class EventsLogPageHelper
	{
		public static void FillPage(PdfPage page, IBaseContextViewModel context, IEnumerable<Event> events)
		{
			Debug.Assert(page != null);
			Debug.Assert(context != null);
			Debug.Assert(events != null);

			// Starts at the top of the page and is advanced past the title, so the table begins
			// below it.
			float verticalOffset = 0;

			// appends events log as text
			var graphics = page.Graphics;
			var text = GettextHelper.Catalog.GetString("Events log:");
			verticalOffset = graphics.AppendTextVertical(text, PdfReportHelper.TitleFont, verticalOffset);

			// DataTable
			PdfGrid grid = new PdfGrid
			{
				Style = PdfReportHelper.CompactGridStyle,
				AllowRowBreakAcrossPages = false,
				RepeatHeader = true
			};

			// Widths are 100 + 350 + 350 = 800. The columns are created before the header and data
			// rows, so cell indexes 0 to 2 exist.
			PdfReportHelper.AddTableColumn(grid, 100, PdfTextAlignment.Center);
			PdfReportHelper.AddTableColumn(grid, 350, PdfTextAlignment.Left);
			PdfReportHelper.AddTableColumn(grid, 350, PdfTextAlignment.Left);

			_AddHeaderRow(grid);

			foreach (Event record in events)
			{
				_AddRow(grid, record);
			}

			PdfReportHelper.AppendMultiPageTable(page, grid, verticalOffset);
		}

		internal static void _AddHeaderRow(PdfGrid grid)
		{
			PdfGridRow headerRow = grid.Headers.Add(1).First();
			headerRow.ApplyStyle(PdfReportHelper.TableHeaderStyle);
			headerRow.Cells[0].Value = GettextHelper.Catalog.GetString("Date/Time");
			headerRow.Cells[1].Value = GettextHelper.Catalog.GetString("Device");
			headerRow.Cells[2].Value = GettextHelper.Catalog.GetString("Event");
		}

		internal static void _AddRow(PdfGrid grid, Event record)
		{
			PdfGridRow row = grid.Rows.Add();
			PdfGridCellStyle style = DevicesHelper.GetEventPdfGridCellStyle(record);
			// The style is applied to the whole row before the values are set, so every cell of
			// the event shares it.
			row.ApplyStyle(style);

			row.Cells[0].Value = record.Timestamp.ToString();

			StringBuilder deviceSb = new StringBuilder();
			// Example: expander 2, device 5 gives "2:5 (address) - name, description". The
			// address, name and description strings come from DevicesHelper.
			deviceSb.Append(record.ExpanderNumber.ToString() + ":" + record.DeviceNumber.ToString() + " ");
			deviceSb.Append("(" + DevicesHelper.GetVirtualAddressString(record.VirtualAddress) + ")");
			deviceSb.Append(" - " + DevicesHelper.GetDeviceName(record.DeviceIdentifier) + ", ");
			deviceSb.Append(DevicesHelper.GetDeviceDescription(record.DeviceIdentifier));
			row.Cells[1].Value = deviceSb.ToString();

			row.Cells[2].Value = DevicesHelper.GetEventDescriptionString(record);
		}
	}
}
