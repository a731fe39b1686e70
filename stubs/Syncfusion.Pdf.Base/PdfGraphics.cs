// Stand-in for Syncfusion.Pdf.Base's drawing types (not served here): fonts, colours, brushes,
// pens, bitmaps and the page graphics of the report builders, handing on to PDFsharp 6.2.4.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using PdfSharp.Drawing;

namespace Syncfusion.Pdf.Graphics;

/// <summary>
/// Each colour, brush, pen and bitmap builds its PDFsharp object once, in its constructor, and
/// PdfGraphics passes text, rectangles, images and transforms on to one XGraphics. Save pushes a
/// PDFsharp state that Restore pops, so calls to the two must pair in reverse order. Both
/// DrawString overloads, like the grid's cells, go through DrawLines, which places lines that are
/// already wrapped according to the format.
/// </summary>
public enum PdfTextAlignment
{
    /// <summary>
    /// Syncfusion's PdfTextAlignment also has Right and Justify; this stub has only Left and
    /// Center.
    /// </summary>
    Left,
    Center,
}

public enum PdfVerticalAlignment
{
    /// <summary>
    /// Syncfusion's PdfVerticalAlignment also has Bottom, which this stub lacks.
    /// </summary>
    Top,
    Middle,
}

public enum PdfLayoutType
{
    Paginate,
}

public enum PdfLayoutBreakType
{
    FitPage,
}

public class PdfStringFormat
{
    public PdfStringFormat()
    {
    }

    public PdfStringFormat(PdfTextAlignment alignment, PdfVerticalAlignment lineAlignment)
    {
        Alignment = alignment;
        LineAlignment = lineAlignment;
    }

    public PdfTextAlignment Alignment { get; set; }

    public PdfVerticalAlignment LineAlignment { get; set; }
}

public class PdfColor
{
    public PdfColor(Color color)
    {
        Color = XColor.FromArgb(color.A, color.R, color.G, color.B);
    }

    internal XColor Color { get; }
}

public abstract class PdfBrush
{
    internal abstract XBrush Brush { get; }
}

public class PdfSolidBrush : PdfBrush
{
    public PdfSolidBrush(PdfColor color)
    {
        Brush = new XSolidBrush(color.Color);
    }

    internal override XBrush Brush { get; }
}

public static class PdfBrushes
{
    public static PdfBrush Black { get; } = new PdfSolidBrush(new PdfColor(Color.Black));

    public static PdfBrush White { get; } = new PdfSolidBrush(new PdfColor(Color.White));

    public static PdfBrush LightGray { get; } = new PdfSolidBrush(new PdfColor(Color.LightGray));
}

public class PdfPen
{
    public PdfPen(PdfColor color, float width = 1f)
    {
        Pen = new XPen(color.Color, width);
    }

    internal XPen Pen { get; }
}

public static class PdfPens
{
    public static PdfPen Black { get; } = new PdfPen(new PdfColor(Color.Black));
}

/// <summary>
/// An image to draw. Its physical size is its pixel size, one point a pixel.
/// </summary>
public class PdfBitmap
{
    private readonly MemoryStream _png = new MemoryStream();

    public PdfBitmap(Image image)
    {
        image.Save(_png, ImageFormat.Png);
        _png.Position = 0;
        Image = XImage.FromStream(_png);
        PhysicalDimension = new SizeF(image.Width, image.Height);
    }

    public SizeF PhysicalDimension { get; }

    internal XImage Image { get; }
}

public delegate void BeginPageLayoutEventHandler(object sender, BeginPageLayoutEventArgs e);

public class BeginPageLayoutEventArgs : EventArgs
{
    public BeginPageLayoutEventArgs(PdfPage page)
    {
        Page = page;
    }

    public PdfPage Page { get; }
}

/// <summary>
/// The graphics of one page, in points from the top left corner of its client area.
/// </summary>
public class PdfGraphics
{
    private readonly XGraphics _gfx;
    private readonly Stack<XGraphicsState> _states = new Stack<XGraphicsState>();

    internal PdfGraphics(XGraphics gfx, SizeF clientSize)
    {
        _gfx = gfx;
        ClientSize = clientSize;
    }

    public SizeF ClientSize { get; }

    /// <summary>
    /// Draws the text from the rectangle's top left corner, wrapped at its width.
    /// </summary>
    public void DrawString(string text, PdfFont font, PdfBrush brush, RectangleF layoutRectangle)
    {
        DrawLines(font.Wrap(text, layoutRectangle.Width), font, brush, layoutRectangle, new PdfStringFormat());
    }

    public void DrawString(string text, PdfFont font, PdfBrush brush, PointF point)
    {
        DrawLines(font.Wrap(text, 0), font, brush, new RectangleF(point, SizeF.Empty), new PdfStringFormat());
    }

    public void DrawRectangle(PdfPen pen, PdfBrush brush, RectangleF rectangle)
    {
        _gfx.DrawRectangle(pen?.Pen, brush?.Brush, rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height);
    }

    public void DrawImage(PdfBitmap image, PointF point)
    {
        _gfx.DrawImage(image.Image, point.X, point.Y, image.PhysicalDimension.Width, image.PhysicalDimension.Height);
    }

    public void Save()
    {
        _states.Push(_gfx.Save());
    }

    public void Restore()
    {
        _gfx.Restore(_states.Pop());
    }

    public void TranslateTransform(float offsetX, float offsetY)
    {
        _gfx.TranslateTransform(offsetX, offsetY);
    }

    public void RotateTransform(float angle)
    {
        _gfx.RotateTransform(angle);
    }

    /// <summary>
    /// Lines placed in the box by the format: across by Alignment, down by LineAlignment.
    /// </summary>
    internal void DrawLines(IList<string> lines, PdfFont font, PdfBrush brush, RectangleF box, PdfStringFormat format)
    {
        float lineHeight = font.Height;
        float y = box.Y;
        if (format.LineAlignment == PdfVerticalAlignment.Middle)
        {
            y += (box.Height - lines.Count * lineHeight) / 2;
        }

        foreach (string line in lines)
        {
            float x = box.X;
            if (format.Alignment == PdfTextAlignment.Center)
            {
                x += (box.Width - font.MeasureLine(line)) / 2;
            }
            _gfx.DrawString(font.Encode(line), font.Font, brush.Brush, new XPoint(x, y), XStringFormats.TopLeft);
            y += lineHeight;
        }
    }

    internal void Close()
    {
        _gfx.Dispose();
    }
}
