using System;
using System.Diagnostics;
using System.Drawing;
using GalraDor.TaurusConfigurator.Data.ViewModels;
using Syncfusion.Pdf;
using Syncfusion.Pdf.Graphics;
using Syncfusion.Pdf.Grid;

namespace GalraDor.TaurusConfigurator.WPF.Services.Report
{
    /// <summary>
    ///  Helper class For PDF Report creation. It adds DISCOVERY data to a section (first checks for section content limit)
    /// </summary>
    public static class DiscoveryDataSectionHelper
    {
        /// <summary>
        /// Adds two pages to the section: link quality matrix on the first, packet received ratio
        /// matrix on the second.
        /// </summary>
        public static void FillSection(PdfSection section, DiscoveryDataViewModel discoveryData)
        {
            Debug.Assert(section != null);
            Debug.Assert(discoveryData != null);

            float verticalOffset = 0;
            string text;

            // add first page
            var page = section.Pages.Add();
            var graphics = page.Graphics;

            // heading
            text = GettextHelper.Catalog.GetString("Network setup data:");
            verticalOffset = graphics.AppendTextVertical(text, PdfReportHelper.TitleFont, verticalOffset);

            string included = GettextHelper.Catalog.GetString("included"), excluded = GettextHelper.Catalog.GetString("excluded");
            string mark2Inclusion = discoveryData.IsMark2Included ? included : excluded;

            text = GettextHelper.Catalog.GetString("Discovery procedure ran on {0} with mark 2 {1}.", discoveryData.DateTime, mark2Inclusion);
            verticalOffset = graphics.AppendTextVertical(text, PdfReportHelper.TextFont, verticalOffset);

            // add table (paint elements with different colors based on the received value)
            // headers and size settings are automatically handled inside _AppendMatrixTable()

            text = GettextHelper.Catalog.GetString("Link quality matrix (dBm):");
            verticalOffset = graphics.AppendTextVertical(text, PdfReportHelper.TextFont, verticalOffset);

            _AppendMatrixTable(graphics, verticalOffset, discoveryData.LinkQualityMatrix, (cell, value) =>
            {
                // -128 marks a missing link reading; such cells stay empty and uncoloured.
                if (value != -128)
                {
                    cell.Value = value.ToString("F0"); // prevent scientific notation
                    Color color;
                    // With mark 2 included the colouring starts lower, at -100 dBm instead of -90
                    // dBm.
                    double minimalThreshold = discoveryData.IsMark2Included ? -100 : -90;
                    if (value >= -30)
                    {
                        // bright green from -30 dBm up
                        color = Color.ForestGreen;
                    }
                    else if (value >= minimalThreshold)
                    {
                        // light green to bright green interpolation between the minimal threshold and -30 dBm
                        color = _GetInterpolatedColor(minimalThreshold, Color.LightGreen, -30, Color.ForestGreen, value);
                    }
                    else
                    {
                        // white below the minimal threshold
                        color = Color.White;
                    }
                    PdfColor pdfColor = new PdfColor(color);
                    cell.Style.BackgroundBrush = new PdfSolidBrush(pdfColor);
                }
            });

            // add second page
            page = section.Pages.Add();
            graphics = page.Graphics;
            verticalOffset = 0;

            // heading
            text = GettextHelper.Catalog.GetString("Packet received ratio matrix (%):");
            verticalOffset = graphics.AppendTextVertical(text, PdfReportHelper.TextFont, verticalOffset);

            _AppendMatrixTable(graphics, verticalOffset, discoveryData.PacketReceivedRadioMatrix, (cell, value) =>
            {
                // Zero is treated as no data, so a real 0% ratio also shows as an empty cell.
                if (value != 0)
                {
                    cell.Value = value.ToString("F0"); // prevent scientific notation
                    Color color;
                    if (value >= 100)
                    {
                        // bright green from 100% up
                        color = Color.ForestGreen;
                    }
                    else if (value >= 50)
                    {
                        // light green to bright green interpolation between 50 and 100%
                        color = _GetInterpolatedColor(50, Color.LightGreen, 100, Color.ForestGreen, value);
                    }
                    else
                    {
                        // white below 50%
                        color = Color.White;
                    }
                    PdfColor pdfColor = new PdfColor(color);
                    cell.Style.BackgroundBrush = new PdfSolidBrush(pdfColor);
                }
            });
        }

        /// <summary>
        /// Builds a fixed 17 by 17 grid: row 0 and column 0 hold labels, and the 16 by 16 data area
        /// reads matrix[0..15, 0..15]. The matrix must be at least 16 by 16, or indexing throws.
        /// </summary>
        private static void _AppendMatrixTable
        (
            PdfGraphics graphics,
            float verticalOffset,
            double[,] matrix,
            Action<PdfGridCell, double> cellFormatFunc
        )
        {
            Debug.Assert(graphics != null);
            Debug.Assert(matrix != null);
            Debug.Assert(cellFormatFunc != null);

            PdfGrid grid = new PdfGrid { Style = PdfReportHelper.GridStyle };

            // first column and first row hold the device labels
            const int rowsCount = 17;
            const int columnsCount = 17;

            for (int i = 0; i <= columnsCount - 1; ++i)
            {
                // 17 columns of 40 points each make 680 points in total, which the single-page
                // append must fit.
                PdfReportHelper.AddTableColumn(grid, 40, PdfTextAlignment.Center);
            }

            for (int i = 0; i <= rowsCount - 1; ++i)
            {
                grid.Rows.Add();
            }

            // create labels
            for (int i = 0; i < rowsCount - 1; ++i)
            {
                // first row
                int row = Convert.ToInt32(i + 1);
                // Labels run "1:0" to "16:0"; the same string is used for the matching row and
                // column header.
                string label = Convert.ToString(row) + ":0";
                grid.Rows[0].Cells[row].Value = label;
                grid.Rows[0].Cells[row].Style = PdfReportHelper.TableHeaderStyle;

                // first column

                grid.Rows[row].Cells[0].Value = label;
                grid.Rows[row].Cells[0].Style = PdfReportHelper.TableHeaderStyle;
            }

            for (var i = 0; i < rowsCount - 1; ++i)
            {
                for (var j = 0; j < columnsCount - 1; ++j)
                {
                    // Offset by one to skip the label row and column.
                    var cell = grid.Rows[i + 1].Cells[j + 1];
                    // The callback sets both the text and the background, so cells it skips keep
                    // the grid's default style.
                    cellFormatFunc(cell, matrix[i, j]);
                }
            }

            PdfReportHelper.AppendSinglePageTable(graphics, grid, verticalOffset);
        }

        /// <summary>
        ///  The method linearly interpolates color between lowerBoundColor and upperBoundColor using given value in range lowerBoundValue-upperBoundValue
        /// </summary>
        /// <param name="lowerBoundValue">Value 1</param>
        /// <param name="lowerBoundColor">Color 1 (returned for value == value1)</param>
        /// <param name="upperBoundValue">Value 2</param>
        /// <param name="upperBoundColor">Color 2 (returned for value == value2)</param>
        /// <param name="value">Interpolated value</param>
        /// <returns>Colour interpolated from colour1 and colour2</returns>
        private static Color _GetInterpolatedColor(double lowerBoundValue, Color lowerBoundColor, double upperBoundValue, Color upperBoundColor, double value)
        {

            // convert to red, green and blue values
            double diff1 = value - lowerBoundValue;
            double diff2 = upperBoundValue - lowerBoundValue;
            // The ratio is 0 at the lower bound and 1 at the upper bound. Callers only pass values
            // inside the range; outside it a channel can leave 0..255 and Convert.ToByte throws.
            double ratio = diff1 / diff2;

            int rDiff = upperBoundColor.R - lowerBoundColor.R;
            // Convert.ToByte rounds the double to the nearest byte instead of truncating it.
            byte red = Convert.ToByte(lowerBoundColor.R + rDiff * ratio);

            int gDiff = upperBoundColor.G - lowerBoundColor.G;
            byte green = Convert.ToByte(lowerBoundColor.G + gDiff * ratio);

            int bDiff = upperBoundColor.B - lowerBoundColor.B;
            byte blue = Convert.ToByte(lowerBoundColor.B + bDiff * ratio);

            return Color.FromArgb(red, green, blue);
        }
    }
}
