/*
 * Builds a PDF page that reports the live status of every device in one system. FillPage draws a
 * legend at the top of the page, selects the context's devices that belong to the given system,
 * optionally sorts them, and passes them with the floors to DevicesStatusTableBuilder. The builder
 * lays out a 35-column grid with a two-row header and one row per device, or two rows for a
 * redundant network device. Each status cell is filled by a small helper that writes a letter or
 * number, or paints UNAVAILABLE_BRUSH when the device returns no value. Column positions are plain
 * indexes, so _tableHeaders, _AddTableColumns, _AddTableHeaderRows, _AddTableRow and OnCellLayout
 * must all agree on them.
 */
using GalraDor.TaurusConfigurator.Data.DataTypes;
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Data.ViewModels;
using GalraDor.TaurusConfigurator.Data.ViewModels.DataTypes;
using Syncfusion.Pdf;
using Syncfusion.Pdf.Graphics;
using Syncfusion.Pdf.Grid;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace GalraDor.TaurusConfigurator.WPF.Services.Report
{
    /// <summary>
    ///     Provides helper methods for creating the 'Devices status' <see cref="PdfPage"/>.
    /// </summary>
    internal static class DevicesStatusPageHelper
    {
        #region Methods

        /// <summary>
        ///     Fills the specified page.
        /// </summary>
        /// <param name="page">Page to fill</param>
        /// <param name="context">ContextViewModel</param>
        /// <param name="system">SystemViewModel</param>
        /// <param name="sortOrder">Order by which the devices will be sorted</param>
        public static void FillPage(PdfPage page, IBaseContextViewModel context, SystemViewModel system, DevicesOrder sortOrder)
        {
            Debug.Assert(page != null);
            Debug.Assert(context != null);
            Debug.Assert(system != null);

            #region Legend appending

            // Both offsets are running cursors: each PdfReportHelper.Append call draws at the
            // given position and returns the coordinate just past what it drew.
            var offsetX = 0f;
            var offsetY = 0f;

            var legend = GettextHelper.Catalog.GetString("Link quality (last valid read): 1-4\nF=Fault, A=Alarm, O=Output");
            // The first legend is one string with an embedded newline, so AppendTextVertical
            // returns offsetY below both of its lines; the second legend starts from that value.
            offsetY = PdfReportHelper.AppendTextVertical(page.Graphics, legend, PdfReportHelper.TextFont, offsetY, 0f);

            offsetX = 0f;
            legend = GettextHelper.Catalog.GetString("= Option not available");
            // The text is measured before drawing so the colour swatch can be a square whose side
            // equals the text height. For example, a height of 10 gives a 10 by 10 swatch.
            var textSize = PdfReportHelper.TextFont.MeasureString(legend);
            var backgroundColor = new PdfColor(System.Drawing.Color.LightGray);
            var symbolSize = new System.Drawing.SizeF(textSize.Height, textSize.Height);

            // The swatch is drawn first and the caption after it on the same baseline, because
            // AppendRectangleHorizontal returns the x position where the caption must start.
            offsetX = PdfReportHelper.AppendRectangleHorizontal(page.Graphics, symbolSize, backgroundColor, symbolSize, offsetX, offsetY);
            offsetX = PdfReportHelper.AppendTextHorizontal(page.Graphics, legend, PdfReportHelper.TextFont, offsetX, offsetY);
            // Moves the cursor down by one text line plus 6 points of spacing, so the table starts
            // clear of the legend. With a text height of 10, offsetY advances by 16.
            offsetY += textSize.Height + 6;

            #endregion

            #region Table creation

            // Keeps only the devices whose System has the same SystemID as the requested system.
            // Devices of other systems in the context never reach the table.
            var devices = context.Devices.Where(d => d.System.SystemID == system.SystemID);
            // Any DevicesOrder value other than the two handled cases leaves the filtered devices
            // in the order context.Devices yields them.
            switch (sortOrder)
            {
                case DevicesOrder.RadioAddress:
                    devices = devices.OrderBy(d => d.Address);
                    break;
                case DevicesOrder.VirtualAddress:
                    devices = devices.OrderBy(d => d.VirtualAddress);
                    break;
            }
            // The builder receives all floors of the context, not only the floors of this system,
            // because the Notes column looks floors up by FloorID.
            var tableBuilder = new DevicesStatusTableBuilder(devices, context.Floors);
            tableBuilder.AppendTable(page, offsetY);

            #endregion
        }

        #endregion
    }

    /// <summary>
    ///     Provides functionalities for building a Devices Status report <see cref="PdfGrid"/>.
    /// </summary>
    public class DevicesStatusTableBuilder : TableBuilderBase
    {
        #region Constructors

        /// <summary>
        ///     Initializes a new instance of the <see cref="DevicesStatusTableBuilder" /> class.
        /// </summary>
        /// <param name="devices">Devices to add to the table</param>
        /// <param name="availableFloors">Available floors</param>
        public DevicesStatusTableBuilder(IEnumerable<DeviceViewModel> devices, IEnumerable<FloorViewModel> availableFloors)
            : base(devices, availableFloors)
        {
            // The label of header 4 depends on the whole device set: if even one device identifier
            // has a loop address, the column is titled "Loop address" for every row. The cell
            // itself is always filled from VirtualAddress by _AddTableRow.
            var showLoopAddresses = _devices.Any(d => DeviceIdentifierHelper.HasLoopAddress(d.Identifier));
            // The order of these 35 labels is the column index used everywhere else in the class.
            // Index 10 is an empty label for the test alarm column, and "Contamination" appears
            // twice: index 15 is the fault flag and index 32 is the analog value.
            var tableHeaders = new List<string>()
            {
                GettextHelper.Catalog.GetString("Device"),
                GettextHelper.Catalog.GetString("Description"),
                GettextHelper.Catalog.GetString("Unique ID"),
                GettextHelper.Catalog.GetString("Radio address"),
                showLoopAddresses ? GettextHelper.Catalog.GetString("Loop address") : GettextHelper.Catalog.GetString("Virtual address"),
                GettextHelper.Catalog.GetString("Link fault"),
                GettextHelper.Catalog.GetString("Link quality"),
                GettextHelper.Catalog.GetString("Link quality primary"),
                GettextHelper.Catalog.GetString("Link quality backup"),
                GettextHelper.Catalog.GetString("Alarm"),
                string.Empty,
                GettextHelper.Catalog.GetString("Output activated"),
                GettextHelper.Catalog.GetString("Tamper"),
                GettextHelper.Catalog.GetString("Fault"),
                GettextHelper.Catalog.GetString("General fault"),
                GettextHelper.Catalog.GetString("Contamination"),
                GettextHelper.Catalog.GetString("Fatal fault"),
                GettextHelper.Catalog.GetString("Input short"),
                GettextHelper.Catalog.GetString("Input open"),
                GettextHelper.Catalog.GetString("Output short"),
                GettextHelper.Catalog.GetString("Output open"),
                GettextHelper.Catalog.GetString("Relay short"),
                GettextHelper.Catalog.GetString("Relay open"),
                GettextHelper.Catalog.GetString("Mains fault"),
                GettextHelper.Catalog.GetString("Battery fault"),
                GettextHelper.Catalog.GetString("Battery Hi-Z"),
                GettextHelper.Catalog.GetString("Battery chg fault"),
                GettextHelper.Catalog.GetString("Batt A"),
                GettextHelper.Catalog.GetString("Batt B"),
                GettextHelper.Catalog.GetString("Optical"),
                GettextHelper.Catalog.GetString("Rate of Rise"),
                GettextHelper.Catalog.GetString("Thermal"),
                GettextHelper.Catalog.GetString("Contamination"),
                GettextHelper.Catalog.GetString("Analog standard"),
                GettextHelper.Catalog.GetString("Notes"),
            };

            // _tableHeaders is read by index in _AddTableHeaderRows (0, 1 and 34 here), so
            // inserting or removing a label shifts every later column.
            _tableHeaders = tableHeaders.ToArray();
        }

        #endregion

        #region Methods

        /// <summary>
        ///     Appends the table to the specified page.
        /// </summary>
        /// <param name="page">Page to append the table to</param>
        /// <param name="verticalOffset">Vertical offset where the table should be placed</param>
        public void AppendTable(PdfPage page, float verticalOffset)
        {
            Debug.Assert(page != null);

            // Columns must exist before header rows and data rows are added, because rows take
            // their cell count from the grid's columns. The calls below run in that order.
            var grid = CreateGrid();

            _AddTableColumns(grid);
            _AddTableHeaderRows(grid);

            // With no devices, AddEmptyTableRow is used so the table still shows a row under its
            // headers.
            if (_devices.Count() > 0)
            {
                foreach (var device in _devices)
                {
                    _AddTableRow(grid, device);
                }
            }
            else
            {
                AddEmptyTableRow(grid);
            }

            // AppendMultiPageTable starts the grid at verticalOffset, which is the y value
            // FillPage returned after drawing the legend.
            PdfReportHelper.AppendMultiPageTable(page, grid, verticalOffset);
        }

        /// <summary>
        ///     Adds table columns to the specified table.
        /// </summary>
        /// <param name="grid">Table to add the columns to</param>
        private void _AddTableColumns(PdfGrid grid)
        {
            Debug.Assert(grid != null);

            // Widths are in PDF points and appear in the same order as _tableHeaders. The trailing
            // comments name the column each call creates.
            PdfReportHelper.AddTableColumn(grid, width: 60, PdfTextAlignment.Left);      // Device
            PdfReportHelper.AddTableColumn(grid, width: 130, PdfTextAlignment.Left);     // Description
            PdfReportHelper.AddTableColumn(grid, width: 40, PdfTextAlignment.Center);    // Unique ID
            PdfReportHelper.AddTableColumn(grid, width: 20, PdfTextAlignment.Center);    // Radio address
            PdfReportHelper.AddTableColumn(grid, width: 20, PdfTextAlignment.Center);    // Virtual address
            PdfReportHelper.AddTableColumn(grid, width: 14, PdfTextAlignment.Center);    // Link fault
            PdfReportHelper.AddTableColumn(grid, width: 14, PdfTextAlignment.Center);    // Link quality
            PdfReportHelper.AddTableColumn(grid, width: 14, PdfTextAlignment.Center);    // Link quality primary path
            PdfReportHelper.AddTableColumn(grid, width: 14, PdfTextAlignment.Center);    // Link quality backup path
            PdfReportHelper.AddTableColumn(grid, width: 14, PdfTextAlignment.Center);    // Alarm
            // The test alarm column is added with width 0 and an empty header label, although
            // _AddTableRow still fills its cells.
            PdfReportHelper.AddTableColumn(grid, width: 0, PdfTextAlignment.Center);     // Automatic test alarm header
            PdfReportHelper.AddTableColumn(grid, width: 14, PdfTextAlignment.Center);    // Out activated
            PdfReportHelper.AddTableColumn(grid, width: 14, PdfTextAlignment.Center);    // Tamper
            PdfReportHelper.AddTableColumn(grid, width: 14, PdfTextAlignment.Center);    // Fault
            PdfReportHelper.AddTableColumn(grid, width: 14, PdfTextAlignment.Center);    // General fault
            PdfReportHelper.AddTableColumn(grid, width: 14, PdfTextAlignment.Center);    // GU contamination
            PdfReportHelper.AddTableColumn(grid, width: 14, PdfTextAlignment.Center);    // GU fatal fault
            PdfReportHelper.AddTableColumn(grid, width: 14, PdfTextAlignment.Center);    // In short
            PdfReportHelper.AddTableColumn(grid, width: 14, PdfTextAlignment.Center);    // In open
            PdfReportHelper.AddTableColumn(grid, width: 14, PdfTextAlignment.Center);    // Out short
            PdfReportHelper.AddTableColumn(grid, width: 14, PdfTextAlignment.Center);    // Out open
            PdfReportHelper.AddTableColumn(grid, width: 14, PdfTextAlignment.Center);    // Relay short
            PdfReportHelper.AddTableColumn(grid, width: 14, PdfTextAlignment.Center);    // Relay open
            PdfReportHelper.AddTableColumn(grid, width: 14, PdfTextAlignment.Center);    // Mains fault
            PdfReportHelper.AddTableColumn(grid, width: 14, PdfTextAlignment.Center);    // Batt fault
            PdfReportHelper.AddTableColumn(grid, width: 14, PdfTextAlignment.Center);    // Batt Hi-Z
            PdfReportHelper.AddTableColumn(grid, width: 14, PdfTextAlignment.Center);    // Batt chg fault
            PdfReportHelper.AddTableColumn(grid, width: 14, PdfTextAlignment.Center);    // Battery A
            PdfReportHelper.AddTableColumn(grid, width: 14, PdfTextAlignment.Center);    // Battery B
            PdfReportHelper.AddTableColumn(grid, width: 20, PdfTextAlignment.Center);    // Optical
            PdfReportHelper.AddTableColumn(grid, width: 20, PdfTextAlignment.Center);    // Rate of Rise
            PdfReportHelper.AddTableColumn(grid, width: 20, PdfTextAlignment.Center);    // Thermal
            PdfReportHelper.AddTableColumn(grid, width: 20, PdfTextAlignment.Center);    // Contamination
            PdfReportHelper.AddTableColumn(grid, width: 20, PdfTextAlignment.Center);    // Analog standard
            PdfReportHelper.AddTableColumn(grid, width: 108, PdfTextAlignment.Left);     // Notes
        }

        /// <summary>
        ///     Adds table headers to the specified <see cref="PdfGrid"/>.
        /// </summary>
        /// <param name="grid">Grid to add headers to</param>
        private void _AddTableHeaderRows(PdfGrid grid)
        {
            Debug.Assert(grid != null);

            // Two header rows are used so grouped titles can sit in the first row above their
            // member columns in the second.
            var headerRows = grid.Headers.Add(2);

            // Of cells 0 to 22, only Device and Description get text in this row. All 23 cells
            // span both header rows, so no second-row cell sits beneath them.
            headerRows[0].Cells[0].Value = _tableHeaders[0];
            headerRows[0].Cells[0].RowSpan = 2;
            headerRows[0].Cells[1].Value = _tableHeaders[1];
            headerRows[0].Cells[1].RowSpan = 2;
            headerRows[0].Cells[2].RowSpan = 2;
            headerRows[0].Cells[3].RowSpan = 2;
            headerRows[0].Cells[4].RowSpan = 2;
            headerRows[0].Cells[5].RowSpan = 2;
            headerRows[0].Cells[6].RowSpan = 2;
            headerRows[0].Cells[7].RowSpan = 2;
            headerRows[0].Cells[8].RowSpan = 2;
            headerRows[0].Cells[9].RowSpan = 2;
            headerRows[0].Cells[10].RowSpan = 2;
            headerRows[0].Cells[11].RowSpan = 2;
            headerRows[0].Cells[12].RowSpan = 2;
            headerRows[0].Cells[13].RowSpan = 2;
            headerRows[0].Cells[14].RowSpan = 2;
            headerRows[0].Cells[15].RowSpan = 2;
            headerRows[0].Cells[16].RowSpan = 2;
            headerRows[0].Cells[17].RowSpan = 2;
            headerRows[0].Cells[18].RowSpan = 2;
            headerRows[0].Cells[19].RowSpan = 2;
            headerRows[0].Cells[20].RowSpan = 2;
            headerRows[0].Cells[21].RowSpan = 2;
            headerRows[0].Cells[22].RowSpan = 2;

            // "EN54/4 PSU" spans columns 23 to 26 (mains, battery, Hi-Z, charger). Batt A and Batt
            // B at 27 and 28 sit outside the group and span both rows.
            headerRows[0].Cells[23].Value = GettextHelper.Catalog.GetString("EN54/4 PSU");
            headerRows[0].Cells[23].ColumnSpan = 4;
            headerRows[0].Cells[27].RowSpan = 2;
            headerRows[0].Cells[28].RowSpan = 2;
            // "Analog values" spans columns 29 to 33 (Optical through Analog standard). Notes at
            // 34 is the last column and again spans both rows.
            headerRows[0].Cells[29].Value = GettextHelper.Catalog.GetString("Analog values");
            headerRows[0].Cells[29].ColumnSpan = 5;
            headerRows[0].Cells[34].Value = _tableHeaders[34];
            headerRows[0].Cells[34].RowSpan = 2;

            // The header style is applied only to the first row. The second row is given 90 points
            // of height against 20 for the first, leaving room for the tall content of the narrow
            // columns.
            headerRows[0].ApplyStyle(PdfReportHelper.TableHeaderStyle);
            headerRows[0].Height = 20;
            headerRows[1].Height = 90;
        }

        /// <summary>
        ///     Adds a table row to the given table based on the provided <see cref="DeviceViewModel"/>.
        /// </summary>
        /// <param name="grid">The table to add the row to</param>
        /// <param name="device">The device used to populate the row data</param>
        private void _AddTableRow(PdfGrid grid, DeviceViewModel device)
        {
            Debug.Assert(grid != null);
            Debug.Assert(device != null);

            // A NetworkDeviceViewModel gets a bold row, and only such a device can produce the
            // extra redundancy row further down.
            var plcDevice = device as NetworkDeviceViewModel;
            var childDevice = device as ChildDeviceViewModel;

            var row = grid.Rows.Add();

            if (plcDevice != null)
                row.Style.Font = PdfReportHelper.TableContentBoldFont;
            else
                row.Style.Font = PdfReportHelper.TableContentFont;

            // Name and description are both derived from the device identifier. The description
            // gains the "Master" suffix only when redundancy is enabled; a null plcDevice
            // evaluates to false through the ?? operator.
            row.Cells[0].Value = DevicesHelper.GetDeviceName(device.Identifier);
            var description = DevicesHelper.GetDeviceDescription(device.Identifier);
            if (plcDevice?.HasRedundancyEnabled() ?? false)
            {
                description += $" {GettextHelper.Catalog.GetString("Master")}";
            }

            row.Cells[1].Value = description;
            row.Cells[2].Value = device.UniqueIDString;
            // A device with an empty radio address shows "-" instead of the formatted address.
            if (device.Address.IsEmpty)
                row.Cells[3].Value = GettextHelper.Catalog.GetString("-");
            else
                row.Cells[3].Value = device.Address.ToString();
            row.Cells[4].Value = DevicesHelper.GetVirtualAddressString(device.VirtualAddress);

            // Cells 5 to 33 map one-to-one to device getters. Each TryGet returns a nullable
            // value, and the helper turns null into a greyed cell instead of text.
            _UpdateFaultCell(row.Cells[5], device.TryGetLinkFault());
            _UpdateNumberCell(row.Cells[6], device.TryGetLinkQuality());
            _UpdateNumberCell(row.Cells[7], device.TryGetLinkQuality_PrimaryPath());
            _UpdateNumberCell(row.Cells[8], device.TryGetLinkQuality_BackupPath());
            _UpdateAlarmCell(row.Cells[9], device.TryGetAlarm());
            // Cell 10 is filled with the test alarm state through the same alarm helper as cell 9,
            // so it shows "A" when active.
            _UpdateAlarmCell(row.Cells[10], device.TryGetTestAlarm());
            _UpdateOutputCell(row.Cells[11], device.TryGetOutputActivated());
            _UpdateFaultCell(row.Cells[12], device.TryGetTamper());
            _UpdateFaultCell(row.Cells[13], device.TryGetGenericFault());
            _UpdateFaultCell(row.Cells[14], device.TryGetGeneralFault());
            _UpdateFaultCell(row.Cells[15], device.TryGetContamination());
            _UpdateFaultCell(row.Cells[16], device.TryGetFatalFault());
            _UpdateFaultCell(row.Cells[17], device.TryGetInputShortFault());
            _UpdateFaultCell(row.Cells[18], device.TryGetInputOpenFault());
            _UpdateFaultCell(row.Cells[19], device.TryGetOutputShortFault());
            _UpdateFaultCell(row.Cells[20], device.TryGetOutputOpenFault());
            _UpdateFaultCell(row.Cells[21], device.TryGetRelayShortFault());
            _UpdateFaultCell(row.Cells[22], device.TryGetRelayOpenFault());

            // Cells 23 to 26 are the PSU columns grouped under "EN54/4 PSU" in the header, and 27
            // and 28 are the two battery columns outside that group.
            _UpdateFaultCell(row.Cells[23], device.TryGetPSUMainsFault());
            _UpdateFaultCell(row.Cells[24], device.TryGetPSUBatteryFault());
            _UpdateFaultCell(row.Cells[25], device.TryGetPSUBatteryHighImpedance());
            _UpdateFaultCell(row.Cells[26], device.TryGetPSUBatteryChargerFault());
            _UpdateFaultCell(row.Cells[27], device.TryGetBatteryAFault());
            _UpdateFaultCell(row.Cells[28], device.TryGetBatteryBFault());

            _UpdateAnalogValueCell(row.Cells[29], device.TryGetOpticalValue());
            _UpdateAnalogValueCell(row.Cells[30], device.TryGetRoRValue());
            _UpdateAnalogValueCell(row.Cells[31], device.TryGetThermalValue());
            _UpdateAnalogValueCell(row.Cells[32], device.TryGetContaminationValue());
            _UpdateAnalogValueCell(row.Cells[33], device.TryGetAnalogStandardValue());

            // The floor is looked up only when FloorID has a value. An ID that matches no floor in
            // _availableFloors also yields null and falls through to the comment-only branch.
            var deviceFloorViewModel = device.FloorID.HasValue ?
                _availableFloors.Where(f => f.FloorID == device.FloorID.Value).FirstOrDefault() :
                null;
            if (deviceFloorViewModel != null)
            {
                // With a floor found, the Notes cell joins the floor description and the device
                // comment with ", " when both are non-blank. For example, "Level 2" and "Near
                // door" give "Level 2, Near door"; when only one is non-blank it is shown alone,
                // and when both are blank the cell is left unset.
                if (!string.IsNullOrWhiteSpace(deviceFloorViewModel.Description) && !string.IsNullOrWhiteSpace(device.Properties.Comment))
                    row.Cells[34].Value = deviceFloorViewModel.Description + ", " + device.Properties.Comment;
                else if (!string.IsNullOrWhiteSpace(deviceFloorViewModel.Description))
                    row.Cells[34].Value = deviceFloorViewModel.Description;
                else if (!string.IsNullOrWhiteSpace(device.Properties.Comment))
                    row.Cells[34].Value = device.Properties.Comment;
            }
            else
            {
                // Without a floor the comment is written as it is, including a null or whitespace
                // value.
                row.Cells[34].Value = device.Properties.Comment;
            }

            // A redundant network device gets a second row directly below the first. It starts as
            // a clone of the master row and then overwrites only the values that differ for the
            // slave unit.
            if (plcDevice?.HasRedundancyEnabled() ?? false)
            {
                var slaveRow = grid.Rows.Add();
                CloneTableRow(slaveRow, row);
                // The description is rebuilt from the identifier instead of reusing the master
                // text, which already carries the "Master" suffix.
                description = DevicesHelper.GetDeviceDescription(device.Identifier);
                description += $" {GettextHelper.Catalog.GetString("Slave")}";
                slaveRow.Cells[1].Value = description;
                // The unique ID and virtual address are replaced only when the device reports a
                // valid other value; otherwise cells 2 and 4 are not written again for the slave
                // row.
                if (device.HasValidOtherUniqueIDValue(out var otherUniqueId))
                    slaveRow.Cells[2].Value = otherUniqueId;
                if (device.HasValidOtherVirtualAddressValue(out var otherVirtualAddress))
                    slaveRow.Cells[4].Value = DevicesHelper.GetVirtualAddressString(otherVirtualAddress);

                // Only cells 5, 12, 13, 14, 16 and 23 to 26 read the other unit's state. A null
                // result only changes the background, because _UpdateFaultCell writes Value only
                // when the state is known.
                _UpdateFaultCell(slaveRow.Cells[5], device.TryGetOtherLinkFault());
                _UpdateFaultCell(slaveRow.Cells[12], device.TryGetOtherTamper());
                _UpdateFaultCell(slaveRow.Cells[13], device.TryGetOtherGenericFault());
                _UpdateFaultCell(slaveRow.Cells[14], device.TryGetOtherGeneralFault());
                _UpdateFaultCell(slaveRow.Cells[16], device.TryGetOtherFatalFault());

                _UpdateFaultCell(slaveRow.Cells[23], device.TryGetOtherPSUMainsFault());
                _UpdateFaultCell(slaveRow.Cells[24], device.TryGetOtherPSUBatteryFault());
                _UpdateFaultCell(slaveRow.Cells[25], device.TryGetOtherPSUBatteryHighImpedance());
                _UpdateFaultCell(slaveRow.Cells[26], device.TryGetOtherPSUBatteryChargerFault());
            }
        }

        /// <summary>
        ///     Is called when a cell is about to be checked for drawing.
        /// </summary>
        /// <param name="args"><see cref="PdfGridBeginCellLayoutEventArgs"/> with the event data</param>
        /// <param name="ignoreCell">Indicates if the current cell should be ignored in drawing</param>
        protected override void OnCellLayout(PdfGridBeginCellLayoutEventArgs args, out bool ignoreCell)
        {
            // The counter advances only when cell 34 is seen, so each pass through the last column
            // counts one row. Once two rows have been counted, every later cell is ignored.
            if (_tableRowIndex >= 2)
            {
                ignoreCell = true;
            }
            else if (args.CellIndex == 0 || args.CellIndex == 1)
            {
                ignoreCell = true;
            }
            else if (args.CellIndex == 34)
            {
                // Column 34 closes a row: it is ignored itself and moves the counter to the next
                // row.
                _tableRowIndex++;
                ignoreCell = true;
                return;
            }
            else if (_tableRowIndex == 0)
            {
                // While the counter is 0 (the first header row), all columns are ignored. Only
                // cells 2 to 33 of the second counted row reach the ignoreCell = false branch
                // below.
                ignoreCell = true;
            }
            else
            {
                ignoreCell = false;
            }
        }

        #endregion

        #region UpdateCell methods

        /// <summary>
        ///     Marks the cell with "F" for an active fault, or greys it out when the value is not available.
        /// </summary>
        /// <param name="cell">Cell to update</param>
        /// <param name="value">Fault state</param>
        internal static void _UpdateFaultCell(PdfGridCell cell, bool? value)
        {
            // True writes "F" and false writes an empty string, so a known healthy state stays
            // blank on the default background. Only a null (no value available) paints
            // UNAVAILABLE_BRUSH, and it leaves Value untouched.
            if (value.HasValue)
                cell.Value = value.Value ? "F" : string.Empty;
            else
                cell.Style.BackgroundBrush = UNAVAILABLE_BRUSH;
        }

        /// <summary>
        ///     Marks the cell with "A" for an active alarm, or greys it out when the value is not available.
        /// </summary>
        /// <param name="cell">Cell to update</param>
        /// <param name="value">Alarm state</param>
        internal static void _UpdateAlarmCell(PdfGridCell cell, bool? value)
        {
            // Same rule as the fault cell, with "A" for an active alarm. It serves both the alarm
            // column and the test alarm column.
            if (value.HasValue)
                cell.Value = value.Value ? "A" : string.Empty;
            else
                cell.Style.BackgroundBrush = UNAVAILABLE_BRUSH;
        }

        /// <summary>
        ///     Marks the cell with "O" for an activated output, or greys it out when the value is not available.
        /// </summary>
        /// <param name="cell">Cell to update</param>
        /// <param name="value">Output state</param>
        internal static void _UpdateOutputCell(PdfGridCell cell, bool? value)
        {
            // Same rule with "O". It is used only for column 11, Output activated.
            if (value.HasValue)
                cell.Value = value.Value ? "O" : string.Empty;
            else
                cell.Style.BackgroundBrush = UNAVAILABLE_BRUSH;
        }

        /// <summary>
        ///     Writes the number into the cell, or greys it out when the value is not available.
        /// </summary>
        /// <param name="cell">Cell to update</param>
        /// <param name="value">Value to show</param>
        internal static void _UpdateNumberCell(PdfGridCell cell, int? value)
        {
            // Unlike the flag helpers, any known value is printed, including 0. For example, a
            // link quality of 3 appears as "3", and null greys the cell.
            if (value.HasValue)
                cell.Value = Convert.ToString(value.Value);
            else
                cell.Style.BackgroundBrush = UNAVAILABLE_BRUSH;
        }

        /// <summary>
        ///     Writes the analog value into the cell, or greys it out when the value is not available.
        /// </summary>
        /// <param name="cell">Cell to update</param>
        /// <param name="value">Value to show</param>
        internal static void _UpdateAnalogValueCell(PdfGridCell cell, byte? value)
        {
            // The byte is printed as its decimal value, so a reading can appear as anything from
            // "0" to "255"; null greys the cell as in the other helpers.
            if (value.HasValue)
                cell.Value = Convert.ToString(value.Value);
            else
                cell.Style.BackgroundBrush = UNAVAILABLE_BRUSH;
        }

        #endregion
    }
}
