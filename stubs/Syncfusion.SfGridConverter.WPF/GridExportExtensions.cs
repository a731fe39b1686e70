// Stand-in for Syncfusion.SfGridConverter.WPF (not served here): the Excel and PDF export of a
// data grid. A header row of the column headers, then a row a record of the grid's view, each
// cell the record's value under the column's MappingName; the exporting handler may change a
// cell first. Excel goes to the XlsIO stand-in, PDF to the Pdf stand-in (a paginated table).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using Syncfusion.Pdf;
using Syncfusion.Pdf.Graphics;
using Syncfusion.Pdf.Grid;
using Syncfusion.XlsIO;

namespace Syncfusion.UI.Xaml.Grid.Converter;

public enum ExportMode
{
    Value,
}

public enum ExportCellType
{
    RecordCell,
}

public delegate void GridCellExcelExportingEventHandler(object sender, GridCellExcelExportingEventArgs e);

public delegate void GridCellPdfExportingEventhandler(object sender, GridCellPdfExportingEventArgs e);

public class GridCellExcelExportingEventArgs : EventArgs
{
    internal GridCellExcelExportingEventArgs(object nodeEntry, string columnName, object cellValue, IRange range)
    {
        NodeEntry = nodeEntry;
        ColumnName = columnName;
        CellValue = cellValue;
        Range = range;
    }

    /// <summary>
    /// Always RecordCell, and ExportToExcel raises the event only for record cells. Syncfusion's
    /// exporter also raises it for header cells with their own CellType, so a handler's header-cell
    /// branch never runs against this stub.
    /// </summary>
    public ExportCellType CellType => ExportCellType.RecordCell;

    public object NodeEntry { get; }

    public string ColumnName { get; }

    public object CellValue { get; set; }

    /// <summary>
    /// The cell being written. A handler that fills it itself sets Handled.
    /// </summary>
    public IRange Range { get; }

    public bool Handled { get; set; }
}

public class GridCellPdfExportingEventArgs : EventArgs
{
    internal GridCellPdfExportingEventArgs(object nodeEntry, string columnName, object cellValue)
    {
        NodeEntry = nodeEntry;
        ColumnName = columnName;
        CellValue = cellValue;
    }

    public ExportCellType CellType => ExportCellType.RecordCell;

    public object NodeEntry { get; }

    public string ColumnName { get; }

    public object CellValue { get; set; }
}

public class ExcelExportingOptions
{
    public ExcelVersion ExcelVersion { get; set; }

    public ExportMode ExportMode { get; set; }

    public GridCellExcelExportingEventHandler CellsExportingEventHandler { get; set; }
}

public class PdfExportingOptions
{
    public bool AutoColumnWidth { get; set; }

    public bool AutoRowHeight { get; set; }

    public bool RepeatHeaders { get; set; }

    public bool FitAllColumnsInOnePage { get; set; }

    public GridCellPdfExportingEventhandler CellsExportingEventHandler { get; set; }
}

public static class GridExportExtensions
{
    /// <summary>
    /// options.ExcelVersion and options.ExportMode are never read here, and the workbook is
    /// whatever the XlsIO stub creates. Syncfusion's exporter builds the workbook in the requested
    /// Excel version.
    /// </summary>
    public static ExcelEngine ExportToExcel(this SfDataGrid grid, ICollectionView view, ExcelExportingOptions options)
    {
        var engine = new ExcelEngine();
        IRange sheet = engine.Excel.Workbooks.Create().ActiveSheet.Range;
        List<GridColumn> columns = grid.Columns.ToList();

        for (int c = 0; c < columns.Count; c++)
        {
            sheet[1, c + 1].Value = Header(columns[c]);
        }

        int row = 2;
        foreach (object record in Records(view))
        {
            for (int c = 0; c < columns.Count; c++)
            {
                IRange cell = sheet[row, c + 1];
                var args = new GridCellExcelExportingEventArgs(record, columns[c].MappingName, CellValue(record, columns[c].MappingName), cell);
                options.CellsExportingEventHandler?.Invoke(grid, args);
                if (!args.Handled)
                {
                    cell.Value = args.CellValue;
                }
            }
            row++;
        }
        return engine;
    }

    /// <summary>
    /// options.AutoRowHeight is never read, and the PDF handler has no Handled flag, so its
    /// CellValue is always written. Syncfusion's exporter honours AutoRowHeight when sizing rows.
    /// </summary>
    public static PdfDocument ExportToPdf(this SfDataGrid grid, PdfExportingOptions options)
    {
        var document = new PdfDocument();
        PdfPage page = document.Sections.Add().Pages.Add();
        List<GridColumn> columns = grid.Columns.ToList();
        var table = new PdfGrid { RepeatHeader = options.RepeatHeaders };

        foreach (GridColumn column in columns)
        {
            table.Columns.Add();
        }

        PdfGridRow header = table.Headers.Add(1)[0];
        for (int c = 0; c < columns.Count; c++)
        {
            header.Cells[c].Value = Header(columns[c]);
        }

        foreach (object record in Records(grid.View))
        {
            PdfGridRow row = table.Rows.Add();
            for (int c = 0; c < columns.Count; c++)
            {
                var args = new GridCellPdfExportingEventArgs(record, columns[c].MappingName, CellValue(record, columns[c].MappingName));
                options.CellsExportingEventHandler?.Invoke(grid, args);
                row.Cells[c].Value = args.CellValue;
            }
        }

        SetColumnWidths(table, columns.Count, page.GetClientSize().Width, options);
        table.Draw(page, PointF.Empty, new PdfGridLayoutFormat { Break = PdfLayoutBreakType.FitPage, Layout = PdfLayoutType.Paginate });
        return document;
    }

    /// <summary>
    /// Auto widths follow each column's widest text; otherwise the columns share the page. Fitting
    /// narrows the columns in proportion when they are wider than the page.
    /// </summary>
    private static void SetColumnWidths(PdfGrid table, int columnCount, float pageWidth, PdfExportingOptions options)
    {
        var font = new PdfStandardFont(PdfFontFamily.Helvetica, 8);
        for (int c = 0; c < columnCount; c++)
        {
            table.Columns[c].Width = options.AutoColumnWidth
                ? table.Headers.Concat(table.Rows).Max(r => font.MeasureString(Convert.ToString(r.Cells[c].Value)).Width) + 4
                : pageWidth / columnCount;
        }

        float total = table.Columns.Sum(c => c.Width);
        if (options.FitAllColumnsInOnePage && total > pageWidth)
        {
            foreach (PdfGridColumn column in table.Columns)
            {
                column.Width *= pageWidth / total;
            }
        }
    }

    private static string Header(GridColumn column) => column.HeaderText ?? column.MappingName;

    private static IEnumerable<object> Records(ICollectionView view) => view?.Cast<object>() ?? Enumerable.Empty<object>();

    /// <summary>
    /// The record's value under a property path such as "Device.Name"; null where there is none.
    /// </summary>
    private static object CellValue(object record, string mappingName)
    {
        object value = record;
        foreach (string name in (mappingName ?? string.Empty).Split('.'))
        {
            PropertyDescriptor property = value is null ? null : TypeDescriptor.GetProperties(value).Find(name, false);
            value = property?.GetValue(value);
        }
        return value;
    }
}
