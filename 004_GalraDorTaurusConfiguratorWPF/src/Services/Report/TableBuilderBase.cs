/*
 * Base for device tables drawn with Syncfusion grids: CreateGrid sets a compact style, keeps rows
 * whole across pages, repeats the header and hooks the layout events. For each cell being laid
 * out, the subclass decides through OnCellLayout whether to skip it; otherwise the cell's
 * automatic text is cleared and the matching _tableHeaders entry is drawn rotated. _tableRowIndex
 * is reset whenever a new page starts.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using Syncfusion.Pdf.Graphics;
using Syncfusion.Pdf.Grid;
using GalraDor.TaurusConfigurator.Data.ViewModels;

namespace GalraDor.TaurusConfigurator.WPF.Services.Report
{
    public abstract class TableBuilderBase
    {
        protected static readonly PdfBrush UNAVAILABLE_BRUSH = PdfBrushes.LightGray;

        protected readonly IEnumerable<DeviceViewModel> _devices;
        protected readonly IEnumerable<FloorViewModel> _availableFloors;
        protected string[] _tableHeaders;
        /// <summary>
        /// Index into grid.Headers of the header row whose cells are cleared; it is set to 0 at
        /// construction and at every page start.
        /// </summary>
        protected int _tableRowIndex;

        public TableBuilderBase(IEnumerable<DeviceViewModel> devices, IEnumerable<FloorViewModel> availableFloors)
        {
            Debug.Assert(devices != null);
            Debug.Assert(availableFloors != null);

            _devices = devices;
            _availableFloors = availableFloors;

            _tableHeaders = new string[] { };
            _tableRowIndex = 0;
        }

        protected PdfGrid CreateGrid()
        {
            var tableGrid = new PdfGrid()
            {
                Style = PdfReportHelper.CompactGridStyle,
                AllowRowBreakAcrossPages = false,
                RepeatHeader = true
            };
            tableGrid.BeginPageLayout += new BeginPageLayoutEventHandler(Grid_BeginPageLayout);
            tableGrid.BeginCellLayout += new PdfGridBeginCellLayoutEventHandler(Grid_BeginCellLayout);

            return tableGrid;
        }

        private void Grid_BeginPageLayout(object sender, BeginPageLayoutEventArgs e)
        {
            // reset the row index when a new page begins
            _tableRowIndex = 0;
        }

        private void Grid_BeginCellLayout(object sender, PdfGridBeginCellLayoutEventArgs args)
        {
            OnCellLayout(args, out bool ignoreCell);

            if (ignoreCell)
                return;

            var grid = (PdfGrid)sender;

            // clear automatic cell text
            grid.Headers[_tableRowIndex].Cells[args.CellIndex].Value = string.Empty;

            // draw rotated text
            args.Graphics.Save();
            args.Graphics.TranslateTransform(args.Bounds.X, args.Bounds.Y);
            args.Graphics.RotateTransform(-90f);

            string text = _tableHeaders[args.CellIndex];
            // Centres the label across the cell width: a 20-wide cell with an 8-high font gives an
            // offset of 6.
            float height = (args.Bounds.Width - PdfReportHelper.TableHeaderFont.Height) / 2;
            var textPos = new PointF(-88, height);
            args.Graphics.DrawString(text, PdfReportHelper.TableHeaderFont, PdfBrushes.Black, textPos);
            args.Graphics.Restore();
        }

        protected abstract void OnCellLayout(PdfGridBeginCellLayoutEventArgs args, out bool ignoreCell);

        /// <summary>
        /// Copies the style and values cell by cell up to the source's cell count, so the target
        /// row needs at least as many cells.
        /// </summary>
        protected void CloneTableRow(PdfGridRow targetRow, PdfGridRow sourceRow)
        {
            targetRow.Style = sourceRow.Style;

            for (int i = 0; i < sourceRow.Cells.Count; ++i)
            {
                var targetCell = targetRow.Cells[i];
                var sourceCell = sourceRow.Cells[i];

                targetCell.Value = sourceCell.Value;
                targetCell.Style = sourceCell.Style;
            }
        }

        protected void AddEmptyTableRow(PdfGrid grid)
        {
            // A zero-height row adds no visible space to the grid.
            var row = grid.Rows.Add();
            row.Height = 0;
        }
    }
}
