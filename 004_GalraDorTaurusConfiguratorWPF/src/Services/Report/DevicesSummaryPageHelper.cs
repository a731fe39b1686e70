/*
 * Draws a device summary page in the PDF report: a "Devices:" title at the top, then a four-column
 * table placed directly under it as a single-page table. FillPage gets the summary records from
 * DevicesHelper.GetDeviceSummaryRecords, using the available devices and the selected systems. It
 * adds the columns first, then the header row, then one row per record in the order they are
 * enumerated. The only state passed between steps is the vertical offset. The title drawing
 * returns it, and the table is placed at it.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using GalraDor.TaurusConfigurator.Data.ViewModels;
using Syncfusion.Pdf;
using Syncfusion.Pdf.Graphics;
using Syncfusion.Pdf.Grid;

namespace GalraDor.TaurusConfigurator.WPF.Services.Report
{
	/// <summary>
	///  Helper class For PDF Report creation. It adds DEVICES summary text and table to a page (checks content limit)
	/// </summary>
	internal static class DevicesSummaryPageHelper
	{
		public static void FillPage(PdfPage page, IEnumerable<DeviceViewModel> availableDevices,
			IEnumerable<SystemViewModel> selectedSystems)
		{
			Debug.Assert(page != null);
			Debug.Assert(availableDevices != null);
			Debug.Assert(selectedSystems != null);

			// Starts at the top of the page. AppendTextVertical returns the offset just below the
			// title, so the grid never overlaps it.
			float verticalOffset = 0;

			IEnumerable<DeviceSummaryRecord> deviceSummaryRecords =
				DevicesHelper.GetDeviceSummaryRecords(availableDevices, selectedSystems);

			var graphics = page.Graphics;
			var text = GettextHelper.Catalog.GetString("Devices:");
			verticalOffset = PdfReportHelper.AppendTextVertical(graphics, text, PdfReportHelper.TitleFont, verticalOffset);

			// DataTable
			PdfGrid grid = new PdfGrid
			{
				Style = PdfReportHelper.GridStyle,
				AllowRowBreakAcrossPages = false,
				RepeatHeader = true
			};

			// Widths are 120 + 300 + 80 + 80 = 580. The columns must exist before the header and
			// data rows are added, because those rows address cells 0 to 3.
			PdfReportHelper.AddTableColumn(grid, 120, PdfTextAlignment.Left);
			PdfReportHelper.AddTableColumn(grid, 300, PdfTextAlignment.Left);
			PdfReportHelper.AddTableColumn(grid, 80, PdfTextAlignment.Center);
			PdfReportHelper.AddTableColumn(grid, 80, PdfTextAlignment.Center);

			_AddHeaderRow(grid);

			foreach (DeviceSummaryRecord record in deviceSummaryRecords)
			{
				_AddRow(grid, record);
			}

			PdfReportHelper.AppendSinglePageTable(graphics, grid, verticalOffset);
		}

		internal static void _AddHeaderRow(PdfGrid grid)
		{
			PdfGridRow headerRow = grid.Headers.Add(1).First();
			headerRow.ApplyStyle(PdfReportHelper.TableHeaderStyle);
			headerRow.Cells[0].Value = GettextHelper.Catalog.GetString("Device");
			headerRow.Cells[1].Value = GettextHelper.Catalog.GetString("Description");
			headerRow.Cells[2].Value = GettextHelper.Catalog.GetString("Occurrencies");
			headerRow.Cells[3].Value = GettextHelper.Catalog.GetString("Occurrencies\n(aggregate)");
		}

		internal static void _AddRow(PdfGrid grid, DeviceSummaryRecord record)
		{
			PdfGridRow row = grid.Rows.Add();

			row.Cells[0].Value = record.DeviceName;
			row.Cells[1].Value = record.DeviceDescription;
			row.Cells[2].Value = System.Convert.ToString(record.Count_Operational);

			// With RowSpan 0 the aggregate cell stays empty. With RowSpan 3, this row's Count_Link
			// fills the cell and it merges down over the next two rows.
			if (record.RowSpan > 0)
			{
				row.Cells[3].Value = System.Convert.ToString(record.Count_Link);
				row.Cells[3].RowSpan = record.RowSpan;
			}
		}
	}
}
