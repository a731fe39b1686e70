namespace GalraDor.TaurusConfigurator.WPF.Services.Report
{
    using System;
    using System.Diagnostics;
    using System.Drawing;
    using System.Linq;
    using Syncfusion.Pdf;
    using Syncfusion.Pdf.Grid;
    using Syncfusion.Pdf.Graphics;

    /// <summary>
    /// Helper for drawing PDF report content.
    /// </summary>
    internal static class PdfReportHelper
    {
        public const float VERTICAL_SPACING = 6;

        public const float HORIZONTAL_SPACING = 10;

        public static readonly PdfFont TitleFont = new PdfStandardFont(PdfFontFamily.Helvetica, 20);

        /// <summary>
        /// The text font size reuses the horizontal spacing value of 10; changing one changes the
        /// other.
        /// </summary>
        public static readonly PdfFont TextFont = new PdfStandardFont(PdfFontFamily.Helvetica, HORIZONTAL_SPACING);

        public static readonly PdfFont TableHeaderFont = new PdfStandardFont(PdfFontFamily.Helvetica, 8, PdfFontStyle.Bold);

        public static readonly PdfFont TableContentFont = new PdfStandardFont(PdfFontFamily.Helvetica, 6);

        public static readonly PdfFont TableContentBoldFont = new PdfStandardFont(PdfFontFamily.Helvetica, 6, PdfFontStyle.Bold);

        public static readonly PdfFont TableContentIconFont = new PdfStandardFont(PdfFontFamily.ZapfDingbats, 6);

        public static readonly PdfGridStyle GridStyle = new PdfGridStyle()
        {
            CellPadding = new PdfPaddings(4, 2, 4, 2),
        };

        public static readonly PdfGridStyle CompactGridStyle = new PdfGridStyle()
        {
            CellPadding = new PdfPaddings(2, 1, 2, 1),
        };

        public static readonly PdfGridCellStyle TableHeaderStyle = new PdfGridCellStyle()
        {
            Font = TableHeaderFont,
            StringFormat = new PdfStringFormat(PdfTextAlignment.Center, PdfVerticalAlignment.Middle),
        };

        public static readonly PdfGridCellStyle EventGridStyle = new PdfGridCellStyle()
        {
            CellPadding = new PdfPaddings(2, 1, 2, 1),
            BackgroundBrush = PdfBrushes.White,
        };

        /// <summary>
        /// Gets a color from its hex value.
        /// </summary>
        /// <param name="colorString">Html color.</param>
        /// <returns>PDF color.</returns>
        public static PdfColor GetPdfColor(string colorString)
        {
            // Accepts HTML color forms such as "#FF0000" or named colors; an unrecognized string
            // throws.
            Color color = System.Drawing.ColorTranslator.FromHtml(colorString);
            return new PdfColor(color);
        }

        /// <summary>
        /// Appends a text line.
        /// </summary>
        /// <param name="graphics">Drawing graphics.</param>
        /// <param name="text">Text to append.</param>
        /// <param name="font">Font to use.</param>
        /// <param name="horizontalOffset">Text horizontal start position.</param>
        /// <param name="verticalOffset">Text vertical start position.</param>
        /// <param name="pageWidth">Width of page layout.</param>
        /// <returns>Next line position.</returns>
        public static PointF AppendText(PdfGraphics graphics, string text, PdfFont font, float horizontalOffset, float verticalOffset, float pageWidth = 0)
        {
            Debug.Assert(graphics != null);
            Debug.Assert(text != null);
            Debug.Assert(font != null);

            var textSize = default(SizeF);

            // A page width of 0 means no wrapping width is given, so the text is measured on one
            // line.
            if (pageWidth == 0)
            {
                textSize = font.MeasureString(text);
            }
            else
            {
                textSize = font.MeasureString(text, pageWidth);
            }

            var rectangle = new RectangleF()
            {
                Location = new PointF(horizontalOffset, verticalOffset),
                Size = textSize,
            };

            graphics.DrawString(text, font, PdfBrushes.Black, rectangle);

            // The caller chooses which axis to follow: vertical lists use Y, horizontal lists use
            // X.
            var nextLine = new PointF()
            {
                X = horizontalOffset + rectangle.Width + HORIZONTAL_SPACING,
                Y = verticalOffset + rectangle.Height + VERTICAL_SPACING,
            };

            return nextLine;
        }

        /// <summary>
        /// Appends a text line in a vertical list.
        /// </summary>
        /// <param name="graphics">Drawing graphics.</param>
        /// <param name="text">Text to append.</param>
        /// <param name="font">Font to use.</param>
        /// <param name="verticalOffset">Text vertical start position.</param>
        /// <param name="pageWidth">Width of page layout.</param>
        /// <returns>Next line vertical position.</returns>
        public static float AppendTextVertical(this PdfGraphics graphics, string text, PdfFont font, float verticalOffset, float pageWidth = 0)
        {
            Debug.Assert(graphics != null);
            Debug.Assert(text != null);
            Debug.Assert(font != null);

            var nextLine = AppendText(graphics, text, font, 0, verticalOffset, pageWidth);
            return nextLine.Y;
        }

        /// <summary>
        /// Appends a text line in a vertical list centering the text horizontally.
        /// </summary>
        /// <param name="graphics">Drawing graphics.</param>
        /// <param name="text">Text to append.</param>
        /// <param name="font">Font to use.</param>
        /// <param name="verticalOffset">Text vertical start position.</param>
        /// <returns>Next line vertical position.</returns>
        public static float AppendCenteredTextVertical(PdfGraphics graphics, string text, PdfFont font, float verticalOffset)
        {
            Debug.Assert(graphics != null);
            Debug.Assert(text != null);
            Debug.Assert(font != null);

            var textSize = font.MeasureString(text);
            // If the text is wider than the page, the offset is negative and the text starts left
            // of the margin.
            var offset = (graphics.ClientSize.Width - textSize.Width) / 2;
            var nextLine = AppendText(graphics, text, font, offset, verticalOffset, 0);
            return nextLine.Y;
        }

        /// <summary>
        /// Appends a text line in an horizontal list.
        /// </summary>
        /// <param name="graphics">Drawing graphics.</param>
        /// <param name="text">Text to append.</param>
        /// <param name="font">Font to use.</param>
        /// <param name="horizontalOffset">Text horizontal start position.</param>
        /// <param name="verticalOffset">Text vertical start position.</param>
        /// <returns>Next line horizontal position.</returns>
        public static float AppendTextHorizontal(PdfGraphics graphics, string text, PdfFont font, float horizontalOffset, float verticalOffset)
        {
            Debug.Assert(graphics != null);
            Debug.Assert(text != null);
            Debug.Assert(font != null);

            var nextLine = AppendText(graphics, text, font, horizontalOffset, verticalOffset, 0);
            return nextLine.X;
        }

        /// <summary>
        /// Appends a rectangle in a horizontal list and centered inside a given size.
        /// </summary>
        /// <param name="graphics">Drawing graphics.</param>
        /// <param name="rectangleSize">Rectangle size.</param>
        /// <param name="color">Rectangle color.</param>
        /// <param name="areaSize">Area to be centered.</param>
        /// <param name="horizontalOffset">Horizontal start position.</param>
        /// <param name="verticalOffset">Vertical start position.</param>
        /// <returns>Next line horizontal position.</returns>
        public static float AppendRectangleHorizontal(PdfGraphics graphics, SizeF rectangleSize, PdfColor color, SizeF areaSize, float horizontalOffset, float verticalOffset)
        {
            Debug.Assert(graphics != null);
            Debug.Assert(color != null);

            // The extra 1 point is added to the left edge on top of the centering.
            float offsetX = 1 + horizontalOffset + ((areaSize.Width - rectangleSize.Width) / 2);
            float offsetY = verticalOffset + ((areaSize.Height - rectangleSize.Height) / 2);

            var brush = new PdfSolidBrush(color);

            var rectangle = new RectangleF()
            {
                Location = new PointF(offsetX, offsetY),
                Size = rectangleSize,
            };

            graphics.DrawRectangle(PdfPens.Black, brush, rectangle);

            // The advance uses the rectangle width, not the area width, so the centering offset
            // does not carry into the next position.
            return horizontalOffset + rectangle.Width + HORIZONTAL_SPACING;
        }

        /// <summary>
        /// Appends a single page grid.
        /// </summary>
        /// <param name="graphics">Destination graphics.</param>
        /// <param name="grid">Grid to be appended.</param>
        /// <param name="verticalOffset">Grid starting vertical position.</param>
        public static void AppendSinglePageTable(PdfGraphics graphics, PdfGrid grid, float verticalOffset)
        {
            Debug.Assert(graphics != null);
            Debug.Assert(grid != null);

            // The grid is centered using declared column widths, so every column needs an explicit
            // width before drawing.
            float gridWidth = grid.Columns.Cast<PdfGridColumn>().Sum(c => c.Width);

            float offsetX = (graphics.ClientSize.Width - gridWidth) / 2;
            var position = new PointF(offsetX, verticalOffset);

            // Drawn on one page with no pagination; rows past the page bottom are not carried to a
            // new page.
            grid.Draw(graphics, position);
        }

        /// <summary>
        /// Appends a multi page grid.
        /// </summary>
        /// <param name="page">Destination page.</param>
        /// <param name="grid">Grid to be appended.</param>
        /// <param name="verticalOffset">Grid starting vertical position.</param>
        public static void AppendMultiPageTable(PdfPage page, PdfGrid grid, float verticalOffset)
        {
            Debug.Assert(page != null);
            Debug.Assert(grid != null);

            float gridWidth = grid.Columns.Cast<PdfGridColumn>().Sum(c => c.Width);

            float offsetX = (page.GetClientSize().Width - gridWidth) / 2;
            var position = new PointF(offsetX, verticalOffset);

            var layoutFormat = new PdfGridLayoutFormat
            {
                Break = PdfLayoutBreakType.FitPage,
                Layout = PdfLayoutType.Paginate,
            };

            grid.Draw(page, position, layoutFormat);
        }

        /// <summary>
        /// Adds a table column.
        /// </summary>
        /// <param name="grid">Grid to add column to.</param>
        /// <param name="width">Column width.</param>
        /// <param name="alignment">Column alignment.</param>
        public static void AddTableColumn(PdfGrid grid, float width, PdfTextAlignment alignment)
        {
            Debug.Assert(grid != null);

            var column = grid.Columns.Add();
            column.Width = width;
            column.Format.Alignment = alignment;
            // Cells are centered vertically so rows with different line counts stay aligned.
            column.Format.LineAlignment = PdfVerticalAlignment.Middle;
        }

        /// <summary>
        /// Appends an image.
        /// </summary>
        /// <param name="graphics">Drawing graphics.</param>
        /// <param name="image">Image to append.</param>
        /// <param name="verticalOffset">Image starting vertical position.</param>
        /// <param name="maximumSize">Image maximum sie.</param>
        /// <returns>Next side position.</returns>
        public static float AppendImage(PdfGraphics graphics, Bitmap image, float verticalOffset, float? maximumSize = null)
        {
            Debug.Assert(graphics != null);
            Debug.Assert(image != null);

            PdfBitmap bitmap = new PdfBitmap(image);

            float maximumWidth = graphics.ClientSize.Width;
            // Height left on the page below the start position; if the offset is past the page
            // bottom this is zero or negative.
            float maximumHeight = graphics.ClientSize.Height - verticalOffset;

            if (maximumSize != null)
            {
                maximumWidth = Math.Min(maximumWidth, maximumSize.Value);
                maximumHeight = Math.Min(maximumHeight, maximumSize.Value);
            }

            // A ratio above 1 means the image overflows that side; for example, a 1200-point-wide
            // image in a 600-point area gives 2.
            float widthFitRatio = 1;
            if (bitmap.PhysicalDimension.Width > maximumWidth)
            {
                widthFitRatio = bitmap.PhysicalDimension.Width / maximumWidth;
            }

            float heightFitRatio = 1;
            if (bitmap.PhysicalDimension.Height > maximumHeight)
            {
                heightFitRatio = bitmap.PhysicalDimension.Height / maximumHeight;
            }

            // The larger ratio is used so both sides fit and the aspect ratio is kept. For
            // example, width ratio 2 and height ratio 1.5 scale a 1200×900 image to 600×450.
            float fitRatio = Math.Max(widthFitRatio, heightFitRatio);
            if (fitRatio > 1)
            {
                Size newSize = new Size
                {
                    Width = Convert.ToInt32(image.Width / fitRatio),
                    Height = Convert.ToInt32(image.Height / fitRatio),
                };
                Bitmap newImage = new Bitmap(image, newSize);
                bitmap = new PdfBitmap(newImage);
            }

            float offsetX = (graphics.ClientSize.Width - bitmap.PhysicalDimension.Width) / 2;
            var position = new PointF(offsetX, verticalOffset);

            graphics.DrawImage(bitmap, position);

            // Returns the next free vertical position, 6 points below the image, matching
            // VERTICAL_SPACING.
            return verticalOffset + bitmap.PhysicalDimension.Height + 6;
        }
    }
}
