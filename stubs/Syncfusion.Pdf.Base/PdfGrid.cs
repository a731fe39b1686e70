// Stand-in for Syncfusion.Pdf.Base's tables (not served here): the grids of the report pages and
// of the events-log export, laid out and drawn through PDFsharp 6.2.4. Cells span rows and
// columns; rows take the height of their wrapped text unless given one; a paginated grid goes on
// over new pages of the section, its header rows repeated, and never splits a row or a row span.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using Syncfusion.Pdf.Graphics;

namespace Syncfusion.Pdf.Grid;

/// <summary>
/// Space between a cell's border and its text, in points.
/// </summary>
public class PdfPaddings
{
    public PdfPaddings(float left, float top, float right, float bottom)
    {
        Left = left;
        Top = top;
        Right = right;
        Bottom = bottom;
    }

    public float Left { get; set; }

    public float Top { get; set; }

    public float Right { get; set; }

    public float Bottom { get; set; }
}

public class PdfGridStyle
{
    public PdfPaddings CellPadding { get; set; }
}

public class PdfGridRowStyle
{
    public PdfFont Font { get; set; }
}

/// <summary>
/// A cell's own style; what it leaves unset comes from its row, its column or the grid.
/// </summary>
public class PdfGridCellStyle
{
    public PdfFont Font { get; set; }

    public PdfStringFormat StringFormat { get; set; }

    public PdfPaddings CellPadding { get; set; }

    public PdfBrush BackgroundBrush { get; set; }
}

public class PdfGridLayoutFormat
{
    public PdfLayoutBreakType Break { get; set; }

    public PdfLayoutType Layout { get; set; }
}

public delegate void PdfGridBeginCellLayoutEventHandler(object sender, PdfGridBeginCellLayoutEventArgs args);

/// <summary>
/// Raised for every cell, spanned over ones too, before it is drawn.
/// </summary>
public class PdfGridBeginCellLayoutEventArgs : EventArgs
{
    internal PdfGridBeginCellLayoutEventArgs(PdfGraphics graphics, RectangleF bounds, int cellIndex)
    {
        Graphics = graphics;
        Bounds = bounds;
        CellIndex = cellIndex;
    }

    public PdfGraphics Graphics { get; }

    public RectangleF Bounds { get; }

    public int CellIndex { get; }
}

public class PdfGridColumn
{
    public float Width { get; set; }

    public PdfStringFormat Format { get; set; } = new PdfStringFormat();
}

public class PdfGridColumnCollection : IEnumerable<PdfGridColumn>
{
    private readonly List<PdfGridColumn> _columns = new List<PdfGridColumn>();

    public int Count => _columns.Count;

    public PdfGridColumn this[int index] => _columns[index];

    public PdfGridColumn Add()
    {
        var column = new PdfGridColumn();
        _columns.Add(column);
        return column;
    }

    public IEnumerator<PdfGridColumn> GetEnumerator() => _columns.GetEnumerator();

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
}

public class PdfGridCell
{
    public object Value { get; set; }

    public int RowSpan { get; set; } = 1;

    public int ColumnSpan { get; set; } = 1;

    public PdfGridCellStyle Style { get; set; } = new PdfGridCellStyle();
}

/// <summary>
/// The cells of a row, one a column of the grid.
/// </summary>
public class PdfGridCellCollection : IEnumerable<PdfGridCell>
{
    private readonly PdfGrid _grid;
    private readonly List<PdfGridCell> _cells = new List<PdfGridCell>();

    internal PdfGridCellCollection(PdfGrid grid)
    {
        _grid = grid;
    }

    public int Count
    {
        get
        {
            while (_cells.Count < _grid.Columns.Count)
            {
                _cells.Add(new PdfGridCell());
            }
            return _cells.Count;
        }
    }

    public PdfGridCell this[int index] => index < Count ? _cells[index] : throw new ArgumentOutOfRangeException(nameof(index));

    public IEnumerator<PdfGridCell> GetEnumerator() => Enumerable.Range(0, Count).Select(i => _cells[i]).GetEnumerator();

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
}

public class PdfGridRow
{
    private float? _height;

    internal PdfGridRow(PdfGrid grid)
    {
        Cells = new PdfGridCellCollection(grid);
    }

    public PdfGridCellCollection Cells { get; }

    public PdfGridRowStyle Style { get; set; } = new PdfGridRowStyle();

    /// <summary>
    /// Fixed height; unset, the row is as high as its text.
    /// </summary>
    public float Height { get => _height ?? 0; set => _height = value; }

    internal bool HasHeight => _height.HasValue;

    /// <summary>
    /// Gives every cell the style's values; the cells keep their own style objects.
    /// </summary>
    public void ApplyStyle(PdfGridCellStyle style)
    {
        foreach (PdfGridCell cell in Cells)
        {
            cell.Style.Font = style.Font ?? cell.Style.Font;
            cell.Style.StringFormat = style.StringFormat ?? cell.Style.StringFormat;
            cell.Style.CellPadding = style.CellPadding ?? cell.Style.CellPadding;
            cell.Style.BackgroundBrush = style.BackgroundBrush ?? cell.Style.BackgroundBrush;
        }
    }
}

public class PdfGridRowCollection : IEnumerable<PdfGridRow>
{
    private readonly PdfGrid _grid;
    private readonly List<PdfGridRow> _rows = new List<PdfGridRow>();

    internal PdfGridRowCollection(PdfGrid grid)
    {
        _grid = grid;
    }

    public int Count => _rows.Count;

    public PdfGridRow this[int index] => _rows[index];

    public PdfGridRow Add()
    {
        var row = new PdfGridRow(_grid);
        _rows.Add(row);
        return row;
    }

    public IEnumerator<PdfGridRow> GetEnumerator() => _rows.GetEnumerator();

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
}

public class PdfGridHeaderCollection : IEnumerable<PdfGridRow>
{
    private readonly PdfGridRowCollection _rows;

    internal PdfGridHeaderCollection(PdfGrid grid)
    {
        _rows = new PdfGridRowCollection(grid);
    }

    public int Count => _rows.Count;

    public PdfGridRow this[int index] => _rows[index];

    public PdfGridRow[] Add(int count) => Enumerable.Range(0, count).Select(_ => _rows.Add()).ToArray();

    public IEnumerator<PdfGridRow> GetEnumerator() => _rows.GetEnumerator();

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
}

public class PdfGrid
{
    private static readonly PdfFont DefaultFont = new PdfStandardFont(PdfFontFamily.Helvetica, 8);
    private static readonly PdfPaddings DefaultPadding = new PdfPaddings(1, 1, 1, 1);
    private static readonly PdfPen BorderPen = new PdfPen(new PdfColor(Color.Black), 0.5f);

    public PdfGrid()
    {
        Columns = new PdfGridColumnCollection();
        Rows = new PdfGridRowCollection(this);
        Headers = new PdfGridHeaderCollection(this);
    }

    public event BeginPageLayoutEventHandler BeginPageLayout;

    public event PdfGridBeginCellLayoutEventHandler BeginCellLayout;

    public PdfGridStyle Style { get; set; } = new PdfGridStyle();

    public bool AllowRowBreakAcrossPages { get; set; }

    public bool RepeatHeader { get; set; }

    public PdfGridColumnCollection Columns { get; }

    public PdfGridRowCollection Rows { get; }

    public PdfGridHeaderCollection Headers { get; }

    /// <summary>
    /// Draws the whole grid on one page's graphics from the location down.
    /// </summary>
    public void Draw(PdfGraphics graphics, PointF location)
    {
        BeginPageLayout?.Invoke(this, new BeginPageLayoutEventArgs(null));
        float y = DrawRows(graphics, Headers.ToList(), location.X, location.Y);
        DrawRows(graphics, Rows.ToList(), location.X, y);
    }

    /// <summary>
    /// Draws the grid from the location down, going on to new pages of the page's section as
    /// each fills up.
    /// </summary>
    public void Draw(PdfPage page, PointF location, PdfGridLayoutFormat format)
    {
        List<PdfGridRow> headers = Headers.ToList();
        List<PdfGridRow> rows = Rows.ToList();
        float bottom = page.GetClientSize().Height;

        BeginPageLayout?.Invoke(this, new BeginPageLayoutEventArgs(page));
        float y = DrawRows(page.Graphics, headers, location.X, location.Y);
        bool pageHasRows = false;

        for (int first = 0; first < rows.Count;)
        {
            // A row and the rows its cells span down over stay on one page.
            int last = first;
            for (int i = first; i <= last; i++)
            {
                int span = rows[i].Cells.Max(c => c.RowSpan);
                last = Math.Min(rows.Count - 1, Math.Max(last, i + span - 1));
            }
            List<PdfGridRow> block = rows.GetRange(first, last - first + 1);
            float blockHeight = RowHeights(block).Sum();

            if (pageHasRows && y + blockHeight > bottom)
            {
                page = page.Section.Pages.Add();
                BeginPageLayout?.Invoke(this, new BeginPageLayoutEventArgs(page));
                y = RepeatHeader ? DrawRows(page.Graphics, headers, location.X, 0) : 0;
            }

            y = DrawRows(page.Graphics, block, location.X, y);
            pageHasRows = true;
            first = last + 1;
        }
    }

    /// <summary>
    /// Draws the rows from y down and returns the y under them. Spans reach only within these
    /// rows.
    /// </summary>
    private float DrawRows(PdfGraphics graphics, List<PdfGridRow> rows, float left, float top)
    {
        float[] heights = RowHeights(rows);
        bool[,] covered = CoveredCells(rows);
        float y = top;

        for (int r = 0; r < rows.Count; r++)
        {
            float x = left;
            for (int c = 0; c < Columns.Count; c++)
            {
                PdfGridCell cell = rows[r].Cells[c];
                RectangleF bounds = covered[r, c]
                    ? new RectangleF(x, y, Columns[c].Width, heights[r])
                    : new RectangleF(x, y, SpanWidth(c, cell.ColumnSpan), heights.Skip(r).Take(cell.RowSpan).Sum());

                BeginCellLayout?.Invoke(this, new PdfGridBeginCellLayoutEventArgs(graphics, bounds, c));

                if (!covered[r, c])
                {
                    DrawCell(graphics, rows[r], c, bounds);
                }
                x += Columns[c].Width;
            }
            y += heights[r];
        }
        return y;
    }

    private void DrawCell(PdfGraphics graphics, PdfGridRow row, int column, RectangleF bounds)
    {
        PdfGridCell cell = row.Cells[column];
        graphics.DrawRectangle(BorderPen, cell.Style.BackgroundBrush, bounds);

        PdfPaddings padding = Padding(cell);
        var box = new RectangleF(bounds.X + padding.Left, bounds.Y + padding.Top,
            bounds.Width - padding.Left - padding.Right, bounds.Height - padding.Top - padding.Bottom);
        PdfFont font = Font(row, cell);
        PdfStringFormat format = cell.Style.StringFormat ?? Columns[column].Format;
        graphics.DrawLines(font.Wrap(Text(cell), box.Width), font, PdfBrushes.Black, box, format);
    }

    /// <summary>
    /// Set heights as they are; other rows as high as their tallest wrapped text (cells that
    /// span down leave the height to the rows they span).
    /// </summary>
    private float[] RowHeights(List<PdfGridRow> rows)
    {
        bool[,] covered = CoveredCells(rows);
        var heights = new float[rows.Count];
        for (int r = 0; r < rows.Count; r++)
        {
            PdfGridRow row = rows[r];
            if (row.HasHeight)
            {
                heights[r] = row.Height;
                continue;
            }

            for (int c = 0; c < Columns.Count; c++)
            {
                PdfGridCell cell = row.Cells[c];
                PdfPaddings padding = Padding(cell);
                PdfFont font = Font(row, cell);
                float textHeight = covered[r, c] || cell.RowSpan > 1
                    ? font.Height
                    : font.MeasureString(Text(cell), SpanWidth(c, cell.ColumnSpan) - padding.Left - padding.Right).Height;
                heights[r] = Math.Max(heights[r], textHeight + padding.Top + padding.Bottom);
            }
        }
        return heights;
    }

    private bool[,] CoveredCells(List<PdfGridRow> rows)
    {
        var covered = new bool[rows.Count, Columns.Count];
        for (int r = 0; r < rows.Count; r++)
        {
            for (int c = 0; c < Columns.Count; c++)
            {
                PdfGridCell cell = rows[r].Cells[c];
                if (covered[r, c])
                {
                    continue;
                }
                for (int dr = 0; dr < cell.RowSpan && r + dr < rows.Count; dr++)
                {
                    for (int dc = 0; dc < cell.ColumnSpan && c + dc < Columns.Count; dc++)
                    {
                        covered[r + dr, c + dc] = dr > 0 || dc > 0;
                    }
                }
            }
        }
        return covered;
    }

    private float SpanWidth(int column, int span) => Columns.Skip(column).Take(span).Sum(c => c.Width);

    private PdfPaddings Padding(PdfGridCell cell) => cell.Style.CellPadding ?? Style.CellPadding ?? DefaultPadding;

    private static PdfFont Font(PdfGridRow row, PdfGridCell cell) => cell.Style.Font ?? row.Style.Font ?? DefaultFont;

    private static string Text(PdfGridCell cell) => Convert.ToString(cell.Value, CultureInfo.CurrentCulture) ?? string.Empty;
}
