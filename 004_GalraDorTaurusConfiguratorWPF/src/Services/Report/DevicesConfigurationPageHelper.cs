/*
 * Draws one system's device-configuration page into a PDF page: a title line with the system's
 * colour swatch and description, a count of expanders and child devices, a two-column table of
 * system code and network channels, two side-by-side legends, and then the devices table built by
 * DevicesConfigurationTableBuilder. Layout is driven by running offsets: horizontal appends return
 * the next X, vertical appends return the next Y, and AppendText returns a point that seeds the
 * next block. The left legend must be drawn first, because its widest line sets where the
 * consistency legend starts.
 */
using GalraDor.TaurusConfigurator.Data.ViewModels;
using Syncfusion.Pdf;
using Syncfusion.Pdf.Grid;
using Syncfusion.Pdf.Graphics;
using System;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Text;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes;

namespace GalraDor.TaurusConfigurator.WPF.Services.Report
{
    internal static class DevicesConfigurationPageHelper
    {
        /// <summary>
        /// Expects non-null page, context and system, but only debug asserts check this; sortOrder
        /// decides the device order in the final table.
        /// </summary>
        public static void FillPage(PdfPage page, IBaseContextViewModel context, SystemViewModel system, DevicesOrder sortOrder)
        {
            Debug.Assert(page != null);
            Debug.Assert(context != null);
            Debug.Assert(system != null);

            float offsetX = 0;
            float offsetY = 0;
            string text;
            PdfGraphics gfx = page.Graphics;

            //
            // Heading
            //

            text = GettextHelper.Catalog.GetString("System: ");
            // The title font's text height is measured once and reused for the swatch size and for
            // the line advance of the title row.
            SizeF textSize = PdfReportHelper.TitleFont.MeasureString(text);
            offsetX = PdfReportHelper.AppendTextHorizontal(gfx, text, PdfReportHelper.TitleFont, offsetX, offsetY);

            // The swatch is as wide as one title line and half as tall, offset by one line height;
            // for a 20-point line that gives a 20 by 10 rectangle.
            SizeF rectSize = new SizeF(textSize.Height, textSize.Height / 2);
            PdfColor color = PdfReportHelper.GetPdfColor(system.Color);
            SizeF rectOffset = new SizeF(textSize.Height, textSize.Height);
            offsetX = PdfReportHelper.AppendRectangleHorizontal(gfx, rectSize, color, rectOffset, offsetX, offsetY);

            text = system.Description;
            offsetX = PdfReportHelper.AppendTextHorizontal(gfx, text, PdfReportHelper.TitleFont, offsetX, offsetY);
            // Moves below the title row by one title line plus a 6-point gap; the following text
            // is placed vertically, so offsetX is not used again until it is reset.
            offsetY += textSize.Height + 6;

            // expanders/child devices
            int numberExpanders = context.GetNetworkDevicesCount(system);
            int numberChildDevices = context.GetChildDevicesCount(system);

            StringBuilder devicesStr = new StringBuilder();
            // Any count other than exactly one, zero included, takes the plural form, so no
            // expanders reads as "0 expanders".
            if (numberExpanders == 1)
            {
                string oneExpander = GettextHelper.Catalog.GetString("1 expander");
                devicesStr.Append(oneExpander);
            }
            else
            {
                string numberExpandersStr = GettextHelper.Catalog.GetString("{0} expanders");
                numberExpandersStr = string.Format(numberExpandersStr, numberExpanders);
                devicesStr.Append(numberExpandersStr);
            }

            // The child-device part is left out entirely when there are none: 3 expanders and 2
            // children read "3 expanders, 2 child devices", while 1 and 0 read "1 expander".
            if (numberChildDevices != 0)
            {
                if (numberChildDevices == 1)
                {
                    string oneChildDevice = GettextHelper.Catalog.GetString(", 1 child device");
                    devicesStr.Append(oneChildDevice);
                }
                else
                {
                    string numberChildDevicesStr = GettextHelper.Catalog.GetString(", {0} child devices");
                    numberChildDevicesStr = string.Format(numberChildDevicesStr, numberChildDevices);
                    devicesStr.Append(numberChildDevicesStr);
                }
            }

            text = devicesStr.ToString();
            offsetY = PdfReportHelper.AppendTextVertical(gfx, text, PdfReportHelper.TextFont, offsetY);

            //
            // Basic system information
            //

            PdfGrid grid = new PdfGrid
            {
                Style = PdfReportHelper.GridStyle,
            };
            // Labels are left-aligned and values centred, and the header cell spans both columns
            // so one title sits over the table.
            PdfReportHelper.AddTableColumn(grid, 80, PdfTextAlignment.Left);
            PdfReportHelper.AddTableColumn(grid, 40, PdfTextAlignment.Center);

            PdfGridRow headerRow = grid.Headers.Add(1).First();
            headerRow.ApplyStyle(PdfReportHelper.TableHeaderStyle);
            headerRow.Cells[0].Value = GettextHelper.Catalog.GetString("System");
            headerRow.Cells[0].ColumnSpan = 2;

            PdfGridRow row;
            row = grid.Rows.Add();
            row.Cells[0].Value = GettextHelper.Catalog.GetString("System code");
            row.Cells[1].Value = Convert.ToString(system.SystemCode);

            row = grid.Rows.Add();
            row.Cells[0].Value = GettextHelper.Catalog.GetString("Network channels");
            // The channel values are cast to int before formatting, so the cell shows two integers
            // separated by a slash, for example "3 / 7".
            row.Cells[1].Value = Convert.ToString((int)system.NetworkChannelA) + " / " + Convert.ToString((int)system.NetworkChannelB);

            PdfReportHelper.AppendSinglePageTable(gfx, grid, offsetY);
            // The Y advance is not measured from the drawn table but fixed at five text-font lines
            // plus a 6-point gap, so adding rows to this table means changing this value to keep
            // the legend below it.
            offsetY += 5 * PdfReportHelper.TextFont.Height + 6;

            //
            // Devices details
            //

            textSize = PdfReportHelper.TextFont.MeasureString("A");
            // One text-font line height sets the square swatch size and the step between legend
            // entries.
            rectSize = new SizeF(textSize.Height, textSize.Height);

            PointF tableStartOffset;
            PointF consistencyStartOffset;

            text = GettextHelper.Catalog.GetString("E=Enabled, D=Disabled\n") +
                   GettextHelper.Catalog.GetString("EN54/4 PSU: O=Open, L=Low, D=Disabled\n") +
                   GettextHelper.Catalog.GetString("Default tone: P=Primary, S=Secondary\n") +
                   GettextHelper.Catalog.GetString("Optical sensitivity: L=Low, N=Normal, H=High");
            // The key is drawn at the left margin and the returned point seeds tableStartOffset,
            // whose X is then raised to the right edge of any wider entry below.
            tableStartOffset = PdfReportHelper.AppendText(gfx, text, PdfReportHelper.TextFont, 0, offsetY);

            offsetX = 0;
            text = GettextHelper.Catalog.GetString("= Option not available");
            color = new PdfColor(Color.LightGray);
            offsetX = PdfReportHelper.AppendRectangleHorizontal(gfx, rectSize, color, rectSize, offsetX, tableStartOffset.Y);
            // Each returned X is compared with tableStartOffset.X, so that value ends at the
            // rightmost point the left legend reached, which is where the consistency legend is
            // placed.
            if (offsetX > tableStartOffset.X)
                tableStartOffset.X = offsetX;
            offsetX = PdfReportHelper.AppendTextHorizontal(gfx, text, PdfReportHelper.TextFont, offsetX, tableStartOffset.Y);
            if (offsetX > tableStartOffset.X)
                tableStartOffset.X = offsetX;
            tableStartOffset.Y += textSize.Height;

            // Device consistency
            text = GettextHelper.Catalog.GetString("Consistency:");
            // The consistency legend starts at the same top Y as the key but at the left legend's
            // rightmost X, so the two blocks sit side by side.
            consistencyStartOffset = PdfReportHelper.AppendText(gfx, text, PdfReportHelper.TextFont, tableStartOffset.X, offsetY);

            text = GettextHelper.Catalog.GetString("= Child device to be associated to a coordinator/expander");

            // Each consistency entry draws a coloured square, draws that state's symbol over the
            // same square, then writes the description to its right, tracks the widest X and moves
            // down one text line; all five entries follow this pattern.
            color = DevicesHelper.GetDeviceConsistencyPdfColor(DeviceConsistency.ChildToBeAttached);
            offsetX = PdfReportHelper.AppendRectangleHorizontal(gfx, rectSize, color, rectSize, tableStartOffset.X, consistencyStartOffset.Y);
            DevicesHelper.SetDeviceConsistencySymbol(DeviceConsistency.ChildToBeAttached, gfx, rectSize, tableStartOffset.X, consistencyStartOffset.Y);
            if (offsetX > consistencyStartOffset.X)
                consistencyStartOffset.X = offsetX;
            offsetX = PdfReportHelper.AppendTextHorizontal(gfx, text, PdfReportHelper.TextFont, offsetX, consistencyStartOffset.Y);
            if (offsetX > consistencyStartOffset.X)
                consistencyStartOffset.X = offsetX;
            consistencyStartOffset.Y += textSize.Height;

            text = GettextHelper.Catalog.GetString("= Coordinator/expander to be discovered, child device to be linked");

            color = DevicesHelper.GetDeviceConsistencyPdfColor(DeviceConsistency.NotDiscovered);
            offsetX = PdfReportHelper.AppendRectangleHorizontal(gfx, rectSize, color, rectSize, tableStartOffset.X, consistencyStartOffset.Y);
            DevicesHelper.SetDeviceConsistencySymbol(DeviceConsistency.NotDiscovered, gfx, rectSize, tableStartOffset.X, consistencyStartOffset.Y);
            if (offsetX > consistencyStartOffset.X)
                consistencyStartOffset.X = offsetX;
            offsetX = PdfReportHelper.AppendTextHorizontal(gfx, text, PdfReportHelper.TextFont, offsetX, consistencyStartOffset.Y);
            if (offsetX > consistencyStartOffset.X)
                consistencyStartOffset.X = offsetX;
            consistencyStartOffset.Y += textSize.Height;

            text = GettextHelper.Catalog.GetString("= Device operating correctly");

            color = DevicesHelper.GetDeviceConsistencyPdfColor(DeviceConsistency.OK);
            offsetX = PdfReportHelper.AppendRectangleHorizontal(gfx, rectSize, color, rectSize, tableStartOffset.X, consistencyStartOffset.Y);
            DevicesHelper.SetDeviceConsistencySymbol(DeviceConsistency.OK, gfx, rectSize, tableStartOffset.X, consistencyStartOffset.Y);
            if (offsetX > consistencyStartOffset.X)
                consistencyStartOffset.X = offsetX;
            offsetX = PdfReportHelper.AppendTextHorizontal(gfx, text, PdfReportHelper.TextFont, offsetX, consistencyStartOffset.Y);
            if (offsetX > consistencyStartOffset.X)
                consistencyStartOffset.X = offsetX;
            consistencyStartOffset.Y += textSize.Height;

            text = GettextHelper.Catalog.GetString("= Device to be updated");

            color = DevicesHelper.GetDeviceConsistencyPdfColor(DeviceConsistency.ToBeUpdated);
            offsetX = PdfReportHelper.AppendRectangleHorizontal(gfx, rectSize, color, rectSize, tableStartOffset.X, consistencyStartOffset.Y);
            DevicesHelper.SetDeviceConsistencySymbol(DeviceConsistency.ToBeUpdated, gfx, rectSize, tableStartOffset.X, consistencyStartOffset.Y);
            if (offsetX > consistencyStartOffset.X)
                consistencyStartOffset.X = offsetX;
            offsetX = PdfReportHelper.AppendTextHorizontal(gfx, text, PdfReportHelper.TextFont, offsetX, consistencyStartOffset.Y);
            if (offsetX > consistencyStartOffset.X)
                consistencyStartOffset.X = offsetX;
            consistencyStartOffset.Y += textSize.Height;

            text = GettextHelper.Catalog.GetString("= Coordinator to be aligned for redundancy");

            color = DevicesHelper.GetDeviceConsistencyPdfColor(DeviceConsistency.ToBeAlignedRedundancy);
            offsetX = PdfReportHelper.AppendRectangleHorizontal(gfx, rectSize, color, rectSize, tableStartOffset.X, consistencyStartOffset.Y);
            DevicesHelper.SetDeviceConsistencySymbol(DeviceConsistency.ToBeAlignedRedundancy, gfx, rectSize, tableStartOffset.X, consistencyStartOffset.Y);
            if (offsetX > consistencyStartOffset.X)
                consistencyStartOffset.X = offsetX;
            offsetX = PdfReportHelper.AppendTextHorizontal(gfx, text, PdfReportHelper.TextFont, offsetX, consistencyStartOffset.Y);
            if (offsetX > consistencyStartOffset.X)
                consistencyStartOffset.X = offsetX;
            consistencyStartOffset.Y += textSize.Height;

            // The devices table starts 6 points below whichever legend is taller; if the key ends
            // at 180 and the consistency legend at 200, the table starts at 206.
            offsetY = Math.Max(tableStartOffset.Y, consistencyStartOffset.Y) + 6;

            // Devices are matched to this system by SystemID, so the table lists only this
            // system's devices.
            var devices = context.Devices.Where(d => d.System.SystemID == system.SystemID);

            // Only RadioAddress and VirtualAddress reorder the list; any other sort order leaves
            // the devices in the order the context yields them.
            switch (sortOrder)
            {
                case DevicesOrder.RadioAddress:
                    devices = devices.OrderBy(d => d.Address);
                    break;
                case DevicesOrder.VirtualAddress:
                    devices = devices.OrderBy(d => d.VirtualAddress);
                    break;
            }

            // The query is still deferred here, so filtering and sorting run when the builder
            // enumerates the devices.
            DevicesConfigurationTableBuilder builder = new DevicesConfigurationTableBuilder(devices, context.Floors);
            builder.AppendTable(page, offsetY);
        }
    }
}
