/*
 * Builds the device configuration table of a PDF report as a Syncfusion PdfGrid with 26 columns,
 * two header rows and one body row per device. The constructor prepares the localized header
 * texts. AppendTable then adds the columns, the grouped header rows and one row per device, and
 * passes the finished grid to PdfReportHelper, which places it across as many pages as it needs.
 * Any cell that does not apply to a device's kind is given TableBuilderBase.UNAVAILABLE_BRUSH as
 * its background instead of a value. OnCellLayout tracks which header row is being laid out
 * through the shared _tableRowIndex counter.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using GalraDor.TaurusConfigurator.Data.DataTypes;
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes.NetworkDevices;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes.ChildDevices.OutputModules;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes.ChildDevices.FireDetectors;
using GalraDor.TaurusConfigurator.Data.Models.ChildDevices;
using GalraDor.TaurusConfigurator.Data.Models.ChildDevices.FireDetectors;
using GalraDor.TaurusConfigurator.Data.ViewModels;
using GalraDor.TaurusConfigurator.Data.ViewModels.ChildDevices;
using GalraDor.TaurusConfigurator.Data.ViewModels.NetworkDevices;
using Syncfusion.Pdf;
using Syncfusion.Pdf.Grid;
using Syncfusion.Pdf.Graphics;


namespace GalraDor.TaurusConfigurator.WPF.Services.Report
{

/// <summary>
/// Column positions 0 to 25 are shared by _tableHeaders, AddTableColumns, AddTableHeaderRows,
/// AddTableRow and OnCellLayout, so adding or moving a column means changing all of them together.
/// </summary>
public class DevicesConfigurationTableBuilder : TableBuilderBase
{
	#region Public Methods

	/// <summary>
	/// The sequences given to the base are read later as _devices and _availableFloors, and they
	/// are enumerated several times: here, in AppendTable and in the per-row lookups.
	/// </summary>
	public
	DevicesConfigurationTableBuilder (IEnumerable<DeviceViewModel> devices, IEnumerable<FloorViewModel> availableFloors)
	:
	base (devices, availableFloors)
	{
		// If even one device has a loop address, column 5 is labelled "Loop address" for the whole
		// table; otherwise it is labelled "Virtual address".
		bool locationsAsLoopAddresses = (_devices.Any (d => DeviceIdentifierHelper.HasLoopAddress (d.Identifier)));


		// Entry 16 is empty to match the zero-width spacer column. "Channel" and "Supervision"
		// appear twice (20/21 and 23/24) because the first header row groups them under different
		// titles.
		_tableHeaders = new string[]
		{
			GettextHelper.Catalog.GetString ("Device"),                     // 0
			GettextHelper.Catalog.GetString ("Description"),                // 1
			GettextHelper.Catalog.GetString ("Consistency"),                // 2
			GettextHelper.Catalog.GetString("Unique ID"),                   // 3
			GettextHelper.Catalog.GetString ("Radio address"),              // 4
			(locationsAsLoopAddresses) ? GettextHelper.Catalog.GetString ("Loop address") : GettextHelper.Catalog.GetString ("Virtual address"), // 5
			GettextHelper.Catalog.GetString ("Field channels"),             // 6
			GettextHelper.Catalog.GetString ("Firmware revision"),          // 7
			GettextHelper.Catalog.GetString ("Production lot"),             // 8
			GettextHelper.Catalog.GetString ("Legacy behavior"),            // 9
			GettextHelper.Catalog.GetString ("Tamper"),                     // 10
			GettextHelper.Catalog.GetString ("Mains fault"),                // 11
			GettextHelper.Catalog.GetString ("Battery fault"),              // 12
			GettextHelper.Catalog.GetString ("Battery Hi-Z"),                // 13
			GettextHelper.Catalog.GetString ("Battery chg fault"),          // 14
			GettextHelper.Catalog.GetString ("Default tone"),               // 15
			string.Empty,                                                   // 16
			GettextHelper.Catalog.GetString ("Fault"),                      // 17
			GettextHelper.Catalog.GetString ("Communication"),              // 18
			GettextHelper.Catalog.GetString ("Optical sensitivity"),        // 19
			GettextHelper.Catalog.GetString ("Channel"),                    // 20
			GettextHelper.Catalog.GetString ("Supervision"),                // 21
			GettextHelper.Catalog.GetString ("Voltage"),                    // 22
			GettextHelper.Catalog.GetString ("Channel"),                    // 23
			GettextHelper.Catalog.GetString ("Supervision"),                // 24
			GettextHelper.Catalog.GetString ("Notes")                       // 25
		};
	}


	
	/// <summary>
	/// Builds the whole grid and appends it at verticalOffset on page; rows follow the enumeration
	/// order of _devices.
	/// </summary>
	public void
	AppendTable (PdfPage page, float verticalOffset)
	{
		Debug.Assert (page != null);

		// Yields null when no device is a coordinator; AddTableRow treats a null coordinator as
		// allowing the LED columns.
		CoordinatorViewModel coordinator = _devices.Where (d => DeviceIdentifierHelper.IsCoordinator (d.Identifier))
		                                           .Select (d => (CoordinatorViewModel)d)
		                                           .FirstOrDefault ();

		PdfGrid table = CreateGrid ();

		// Columns must exist before the header and body rows, because those rows index cells 0 to
		// 25.
		AddTableColumns (table);
		AddTableHeaderRows (table);

		// An empty device list still produces a table, with a single row from AddEmptyTableRow
		// under the headers.
		if (_devices.Count () > 0)
		{
			foreach (DeviceViewModel device in _devices)
			{
				AddTableRow (table, coordinator, device);
			}
		}
		else
		{
			AddEmptyTableRow (table);
		}

		// Splitting the table over several pages is left to the helper.
		PdfReportHelper.AppendMultiPageTable (page, table, verticalOffset);
	}
	#endregion

	
	#region Private Methods
	/// <summary>
	/// Widths add up to 798 points: for example 60 + 130 for the two text columns on the left and
	/// 216 for Notes, with the many narrow code columns in between.
	/// </summary>
	private void
	AddTableColumns (PdfGrid grid)
	{
		Debug.Assert (grid != null);

		PdfReportHelper.AddTableColumn (grid,  60.0f, PdfTextAlignment.Left);  // "Device"
		PdfReportHelper.AddTableColumn (grid, 130.0f, PdfTextAlignment.Left);  // "Description"
		PdfReportHelper.AddTableColumn (grid,  14.0f, PdfTextAlignment.Center);// "Consistency"
		PdfReportHelper.AddTableColumn (grid,  40.0f, PdfTextAlignment.Center);// "Unique ID"
		PdfReportHelper.AddTableColumn (grid,  20.0f, PdfTextAlignment.Center);// "Radio addr"
		PdfReportHelper.AddTableColumn (grid,  20.0f, PdfTextAlignment.Center);// "Virtual address"
		PdfReportHelper.AddTableColumn (grid,  30.0f, PdfTextAlignment.Center);// "Field channels"
		PdfReportHelper.AddTableColumn (grid,  24.0f, PdfTextAlignment.Center);// "Firmware revision"
		PdfReportHelper.AddTableColumn (grid,  28.0f, PdfTextAlignment.Center);// "Production lot"
		PdfReportHelper.AddTableColumn (grid,  14.0f, PdfTextAlignment.Center);// "Legacy behavior"
		PdfReportHelper.AddTableColumn (grid,  14.0f, PdfTextAlignment.Center);// "Tamper"
		PdfReportHelper.AddTableColumn (grid,  14.0f, PdfTextAlignment.Center);// "Mains fault"
		PdfReportHelper.AddTableColumn (grid,  14.0f, PdfTextAlignment.Center);// "Battery fault"
		PdfReportHelper.AddTableColumn (grid,  14.0f, PdfTextAlignment.Center);// "Battery Hi-Z"
		PdfReportHelper.AddTableColumn (grid,  14.0f, PdfTextAlignment.Center);// "Battery chg fault"
		PdfReportHelper.AddTableColumn (grid,  14.0f, PdfTextAlignment.Center);// "Default tone"
		// Zero-width spacer column that no row ever fills; its header is the empty entry 16.
		PdfReportHelper.AddTableColumn (grid,   0.0f, PdfTextAlignment.Center);// ""
		PdfReportHelper.AddTableColumn (grid,  14.0f, PdfTextAlignment.Center);// "Fault"
		PdfReportHelper.AddTableColumn (grid,  14.0f, PdfTextAlignment.Center);// "Communication"
		PdfReportHelper.AddTableColumn (grid,  14.0f, PdfTextAlignment.Center);// "Optical sensitivity"
		PdfReportHelper.AddTableColumn (grid,  14.0f, PdfTextAlignment.Center);// "Channel"
		PdfReportHelper.AddTableColumn (grid,  14.0f, PdfTextAlignment.Center);// "Supervision"
		PdfReportHelper.AddTableColumn (grid,  20.0f, PdfTextAlignment.Center);// "Voltage"
		PdfReportHelper.AddTableColumn (grid,  14.0f, PdfTextAlignment.Center);// "Channel"
		PdfReportHelper.AddTableColumn (grid,  14.0f, PdfTextAlignment.Center);// "Supervision"
		PdfReportHelper.AddTableColumn (grid, 216.0f, PdfTextAlignment.Left);  // "Notes"
	}

	private void
	AddTableHeaderRows (PdfGrid grid)
	{
		Debug.Assert (grid != null);

		// Two header rows let grouped titles span several columns in row 0 above per-column cells
		// in row 1.
		PdfGridRow[] headerRows = grid.Headers.Add (2);

		// Setup the first row
		headerRows[0].Cells[0].Value = _tableHeaders[0]; // "Device"
		// Cells that span both header rows have no matching cell of their own in row 1; only cells
		// 0, 1 and 25 get their header text here.
		headerRows[0].Cells[0].RowSpan = 2;
		headerRows[0].Cells[1].Value = _tableHeaders[1]; // "Description"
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
		// Columns 11 to 14 share one "EN54/4 PSU" title. Cells 12 to 14 of row 0 are covered by
		// this span, so they get no value.
		headerRows[0].Cells[11].Value = GettextHelper.Catalog.GetString ("EN54/4 PSU");
		headerRows[0].Cells[11].ColumnSpan = 4;
		headerRows[0].Cells[15].RowSpan = 2;
		headerRows[0].Cells[16].RowSpan = 2;
		headerRows[0].Cells[17].Value = GettextHelper.Catalog.GetString ("LED");
		headerRows[0].Cells[17].ColumnSpan = 2;
		headerRows[0].Cells[19].RowSpan = 2;
		headerRows[0].Cells[20].Value = GettextHelper.Catalog.GetString ("Output\nch");
		headerRows[0].Cells[20].ColumnSpan = 3;
		headerRows[0].Cells[23].Value = GettextHelper.Catalog.GetString ("Relay\nch");
		headerRows[0].Cells[23].ColumnSpan = 2;
		// Notes spans both rows like Device and Description, and takes its text from
		// _tableHeaders[25].
		headerRows[0].Cells[25].Value = _tableHeaders[25];
		headerRows[0].Cells[25].RowSpan = 2;

		headerRows[0].ApplyStyle (PdfReportHelper.TableHeaderStyle);
		// Row 0 stays short because it holds only group titles. Row 1 is 90 points high, which
		// leaves vertical room under the narrow columns.
		headerRows[0].Height = 20.0f;

		// Setup the second row
		headerRows[1].Height = 90.0f;
	}


	/// <summary>
	/// Adds one row for device, or two when a network device has redundancy enabled. Each column is
	/// either filled with a short code (E/D, L/O/D, H/N/L, P/S) or greyed out with the unavailable
	/// brush when the property does not exist for the device's kind.
	/// </summary>
	private void
	AddTableRow (PdfGrid grid, CoordinatorViewModel coordinator, DeviceViewModel device)
	{
		Debug.Assert (grid != null);
		Debug.Assert (device != null);


		NetworkDeviceViewModel networkDevice = device as NetworkDeviceViewModel;

		ChildDeviceViewModel childDevice = device as ChildDeviceViewModel;

		PdfGridRow row = grid.Rows.Add ();

		// Network devices are set in bold to separate them from child devices in the list.
		if (networkDevice != null)
			row.Style.Font = PdfReportHelper.TableContentBoldFont;
		else
			row.Style.Font = PdfReportHelper.TableContentFont;

		// "Device"
		row.Cells[0].Value = DevicesHelper.GetDeviceName (device.Identifier);

		// "Description"
		string deviceDescription = DevicesHelper.GetDeviceDescription (device.Identifier);

		// A redundant network device gets " Master" on this row; the extra row added at the end
		// gets " Slave".
		if ((networkDevice != null) && networkDevice.HasRedundancyEnabled ())
		{
			deviceDescription += GettextHelper.Catalog.GetString (" Master");
		}


		row.Cells[1].Value = deviceDescription;

		// "Consistency"
		PdfColor pdfColor = DevicesHelper.GetDeviceConsistencyPdfColor (device.Consistency);
		// The background colour and the symbol together show the consistency state in a 14-point
		// cell.
		row.Cells[2].Style.BackgroundBrush = new PdfSolidBrush (pdfColor);
		DevicesHelper.SetDeviceConsistencySymbol (device.Consistency, row.Cells[2]);

		// "Unique ID"
		row.Cells[3].Value = device.UniqueIDString;

		// "Radio address"
		if (device.Address.IsEmpty)
			row.Cells[4].Value = GettextHelper.Catalog.GetString ("-");
		else
			row.Cells[4].Value = device.Address.ToString ();

		// "Virtual address"
		row.Cells[5].Value = DevicesHelper.GetVirtualAddressString (device.VirtualAddress);

		// "Field channel A / B"
		if (networkDevice != null)
		{
			// The field channels are written as integers separated by a slash: channel A 3 and
			// channel B 7 give "3 / 7".
			row.Cells[6].Value = $"{Convert.ToString ((int)networkDevice.Properties.FieldChannelA)} / {Convert.ToString ((int)networkDevice.Properties.FieldChannelB)}";
			row.Cells[7].Value = networkDevice.Properties.DevFirmwareVersion.ToString ();
		}
		else if (childDevice != null)
		{
			NetworkDeviceViewModel childNetworkDevice = null;

			if (childDevice.NetworkDeviceID.HasValue)
			{
				// A child device shows the field channels of its network device, found by
				// NetworkDeviceID among the same _devices. If there is no ID, or no device
				// matches, the cell is greyed out.
				childNetworkDevice = _devices.Where (d => ((d is NetworkDeviceViewModel) && (((NetworkDeviceViewModel)d).NetworkDeviceID == childDevice.NetworkDeviceID.GetValueOrDefault ())))
				                             .Select (d => (NetworkDeviceViewModel)d)
				                             .FirstOrDefault ();
			}

			if (childNetworkDevice != null)
				row.Cells[6].Value = $"{Convert.ToString ((int)childNetworkDevice.Properties.FieldChannelA)} / {Convert.ToString ((int)childNetworkDevice.Properties.FieldChannelB)}";
			else
				row.Cells[6].Style.BackgroundBrush = TableBuilderBase.UNAVAILABLE_BRUSH;

			// Child devices take their firmware from FirmwareVersion, while network devices use
			// DevFirmwareVersion.
			row.Cells[7].Value = childDevice.Properties.FirmwareVersion.ToString ();
		}
		else
		{
			// A device that is neither a network device nor a child device has no field channel or
			// firmware value.
			row.Cells[6].Style.BackgroundBrush = TableBuilderBase.UNAVAILABLE_BRUSH;
			row.Cells[7].Style.BackgroundBrush = TableBuilderBase.UNAVAILABLE_BRUSH;
		}

		// "Production lot"
		row.Cells[8].Value = device.Properties.ProductionLot.ToString ();

		// "Legacy behavior"
		VegaCoordinatorPropertiesViewModel coordinatorProperties = networkDevice?.Properties as VegaCoordinatorPropertiesViewModel;

		// Only network devices whose properties are VegaCoordinatorPropertiesViewModel have a
		// legacy behaviour setting.
		if (coordinatorProperties != null)
			row.Cells[9].Value = (coordinatorProperties.UseLegacyBehavior) ? "E" : "D";
		else
			row.Cells[9].Style.BackgroundBrush = TableBuilderBase.UNAVAILABLE_BRUSH;

		// "Tamper"
		if (networkDevice != null)
			row.Cells[10].Value = (networkDevice.Properties.IsTamperEnabled) ? "E" : "D";
		else
		if (childDevice != null)
			row.Cells[10].Value = (childDevice.Properties.IsTamperEnabled) ? "E" : "D";
		else
			row.Cells[10].Style.BackgroundBrush = TableBuilderBase.UNAVAILABLE_BRUSH;


		// "EN54-4/A2 | PSU | Fault - Mains failure"
		if ((networkDevice != null) && !DeviceIdentifierHelper.IsCoordinator_BridgeMCU (networkDevice.Identifier))
		{
			// Latching shows "L", Disabled shows "O", and any other mode shows "D". The BridgeMCU
			// coordinator and non-network devices get no PSU values at all.
			if (networkDevice.Properties.PSUMainsFault == PSUSignalMode.Latching)
				row.Cells[11].Value = "L";
			else
			if (networkDevice.Properties.PSUMainsFault == PSUSignalMode.Disabled)
				row.Cells[11].Value = "O";
			else
				row.Cells[11].Value = "D";
		}
		else
			row.Cells[11].Style.BackgroundBrush = TableBuilderBase.UNAVAILABLE_BRUSH;

		// "EN54-4/A2 | PSU | Fault - Battery missing"
		if ((networkDevice != null) && !DeviceIdentifierHelper.IsCoordinator_BridgeMCU (networkDevice.Identifier))
		{
			if (networkDevice.Properties.PSUBatteryFault == PSUSignalMode.Latching)
				row.Cells[12].Value = "L";
			else
			if (networkDevice.Properties.PSUBatteryFault == PSUSignalMode.Disabled)
				row.Cells[12].Value = "O";
			else
				row.Cells[12].Value = "D";
		}
		else
			row.Cells[12].Style.BackgroundBrush = TableBuilderBase.UNAVAILABLE_BRUSH;

		// "PSU | Fault - Battery High-Z"
		if ((networkDevice != null) && !DeviceIdentifierHelper.IsCoordinator_BridgeMCU (networkDevice.Identifier))
		{
			// Mark2 network devices get no battery high-impedance value, even though they do show
			// mains and battery faults.
			if (DeviceIdentifierHelper.IsNetworkDevice_Mark2 (networkDevice.Identifier))
			{
				row.Cells[13].Style.BackgroundBrush = TableBuilderBase.UNAVAILABLE_BRUSH;
			}
			else
			{
				if (networkDevice.Properties.PSUBatteryHighImpedance == PSUSignalMode.Latching)
					row.Cells[13].Value = "L";
				else
				if (networkDevice.Properties.PSUBatteryHighImpedance == PSUSignalMode.Disabled)
					row.Cells[13].Value = "O";
				else
					row.Cells[13].Value = "D";
			}
		}
		else
			row.Cells[13].Style.BackgroundBrush = TableBuilderBase.UNAVAILABLE_BRUSH;

		// "Fault - Battery charger failure"
		if ((networkDevice != null) && !DeviceIdentifierHelper.IsCoordinator_BridgeMCU (networkDevice.Identifier))
		{
			// Mark2 network devices also get no battery charger fault value.
			if (DeviceIdentifierHelper.IsNetworkDevice_Mark2 (networkDevice.Identifier))
			{
				row.Cells[14].Style.BackgroundBrush = TableBuilderBase.UNAVAILABLE_BRUSH;
			}
			else
			{
				if (networkDevice.Properties.PSUBatteryChargerFault == PSUSignalMode.Latching)
					row.Cells[14].Value = "L";
				else
				if (networkDevice.Properties.PSUBatteryChargerFault == PSUSignalMode.Disabled)
					row.Cells[14].Value = "O";
				else
					row.Cells[14].Value = "D";
			}
		}
		else
			row.Cells[14].Style.BackgroundBrush = TableBuilderBase.UNAVAILABLE_BRUSH;


		// "Default Tone"
		ConventionalExpanderPropertiesViewModel conventionalExpanderProperties = networkDevice?.Properties as ConventionalExpanderPropertiesViewModel;

		if (conventionalExpanderProperties != null)
		{
			// Only DefaultTone values 1 ("P") and 2 ("S") are shown; any other number greys the
			// cell out.
			if (conventionalExpanderProperties.DefaultTone == 1)
				row.Cells[15].Value = "P";
			else
			if (conventionalExpanderProperties.DefaultTone == 2)
				row.Cells[15].Value = "S";
			else
				row.Cells[15].Style.BackgroundBrush = TableBuilderBase.UNAVAILABLE_BRUSH;
		}
		else
		{
			row.Cells[15].Style.BackgroundBrush = TableBuilderBase.UNAVAILABLE_BRUSH;
		}

		// "Led | Enabled - Fault"
		if ((childDevice != null) && ((coordinator == null) || !DeviceIdentifierHelper.IsCoordinator_Evmeria (coordinator.Identifier)))
		{
			// The LED columns apply only to child devices, and only when the coordinator is
			// missing or is not an Evmeria coordinator.
			row.Cells[17].Value = (childDevice.Properties.IsFaultLedEnabled) ? "E" : "D";
			row.Cells[18].Value = (childDevice.Properties.IsCommunicationLedEnabled) ? "E" : "D";
		}
		else
		{
			row.Cells[17].Style.BackgroundBrush = TableBuilderBase.UNAVAILABLE_BRUSH;
			row.Cells[18].Style.BackgroundBrush = TableBuilderBase.UNAVAILABLE_BRUSH;
		}

		// "Optical sensing"
		IOpticalDetectorProperties opticalDetectorProperties = childDevice?.Properties as IOpticalDetectorProperties;

		if (opticalDetectorProperties != null)
		{
			// An OpticalSensitivity value other than High, Normal or Low is greyed out rather than
			// shown.
			if (opticalDetectorProperties.OpticalSensitivity == OpticalSensitivity.High)
				row.Cells[19].Value = "H";
			else
			if (opticalDetectorProperties.OpticalSensitivity == OpticalSensitivity.Normal)
				row.Cells[19].Value = "N";
			else
			if (opticalDetectorProperties.OpticalSensitivity == OpticalSensitivity.Low)
				row.Cells[19].Value = "L";
			else
				row.Cells[19].Style.BackgroundBrush = TableBuilderBase.UNAVAILABLE_BRUSH;
		}
		else
		{
			row.Cells[19].Style.BackgroundBrush = TableBuilderBase.UNAVAILABLE_BRUSH;
		}

		// "Outptut | Enabled | Supervised | Voltage"
		OutputModulePropertiesViewModel outputModuleProperties = childDevice?.Properties as OutputModulePropertiesViewModel;

		if (outputModuleProperties != null)
		{
			// When the output is disabled, its supervision and voltage cells are greyed out, since
			// they have no meaning then. A voltage other than 12 V or 24 V is also greyed out.
			if (outputModuleProperties.IsOutputEnabled)
			{
				row.Cells[20].Value = "E";
				row.Cells[21].Value = (outputModuleProperties.IsOutputSupervised) ? "E" : "D";

				if (outputModuleProperties.OutputVoltage == OutputVoltage.Output12V)
					row.Cells[22].Value = "12V";
				else
				if (outputModuleProperties.OutputVoltage == OutputVoltage.Output24V)
					row.Cells[22].Value = "24V";
				else
					row.Cells[22].Style.BackgroundBrush = TableBuilderBase.UNAVAILABLE_BRUSH;
			}
			else
			{
				row.Cells[20].Value = "D";
				row.Cells[21].Style.BackgroundBrush = TableBuilderBase.UNAVAILABLE_BRUSH;
				row.Cells[22].Style.BackgroundBrush = TableBuilderBase.UNAVAILABLE_BRUSH;
			}

			// The relay is handled independently of the output: a disabled relay shows "D" and
			// greys out its supervision cell.
			if (outputModuleProperties.IsRelayEnabled)
			{
				row.Cells[23].Value = "E";
				row.Cells[24].Value = (outputModuleProperties.IsRelaySupervised) ? "E" : "D";
			}
			else
			{
				row.Cells[23].Value = "D";
				row.Cells[24].Style.BackgroundBrush = TableBuilderBase.UNAVAILABLE_BRUSH;
			}
		}
		else
		{
			row.Cells[20].Style.BackgroundBrush = TableBuilderBase.UNAVAILABLE_BRUSH;
			row.Cells[21].Style.BackgroundBrush = TableBuilderBase.UNAVAILABLE_BRUSH;
			row.Cells[22].Style.BackgroundBrush = TableBuilderBase.UNAVAILABLE_BRUSH;
			row.Cells[23].Style.BackgroundBrush = TableBuilderBase.UNAVAILABLE_BRUSH;
			row.Cells[24].Style.BackgroundBrush = TableBuilderBase.UNAVAILABLE_BRUSH;
		}

		// "Notes"
		FloorViewModel assignedFloor = null;

		// A FloorID that matches no entry in _availableFloors leaves assignedFloor null, so the
		// row falls back to the comment alone.
		if (device.FloorID.HasValue)
		{
			assignedFloor = _availableFloors.Where (f => f.FloorID == device.FloorID.Value)
			                                .FirstOrDefault ();
		}

		if (assignedFloor != null)
		{
			// The floor text comes first, then a comma and the comment: a floor "Ground floor"
			// with comment "Near stairs" gives "Ground floor, Near stairs". If both are blank, the
			// cell is left unset.
			if (!string.IsNullOrWhiteSpace (assignedFloor.Description) && !string.IsNullOrWhiteSpace (device.Properties.Comment))
				row.Cells[25].Value = $"{assignedFloor.Description}, {device.Properties.Comment}";
			else
			if (!string.IsNullOrWhiteSpace (assignedFloor.Description))
				row.Cells[25].Value = assignedFloor.Description;
			else
			if (!string.IsNullOrWhiteSpace (device.Properties.Comment))
				row.Cells[25].Value = device.Properties.Comment;
		}
		else
		{
			// Without a floor, the comment is written as it stands, even when it is empty or null.
			row.Cells[25].Value = device.Properties.Comment;
		}
		

		// Handle devices with redundancy
		if ((networkDevice != null) && networkDevice.HasRedundancyEnabled ())
		{
			// The slave row starts as a copy of the master row. Only the fields that differ are
			// then overwritten.
			var cloneRow = grid.Rows.Add ();
			CloneTableRow (cloneRow, row);

			deviceDescription = DevicesHelper.GetDeviceDescription (device.Identifier);
			deviceDescription += GettextHelper.Catalog.GetString (" Slave");
			cloneRow.Cells[1].Value = deviceDescription;

			string uniqueIDString = null;
			// If the other unique ID or virtual address is not valid, the slave row keeps the
			// master's value that was copied into it.
			if (device.HasValidOtherUniqueIDValue (out uniqueIDString))
				cloneRow.Cells[3].Value = uniqueIDString;

			ushort virtualAddress = 0;
			if (device.HasValidOtherVirtualAddressValue (out virtualAddress))
				cloneRow.Cells[5].Value = DevicesHelper.GetVirtualAddressString (virtualAddress);

			// Firmware revision and production lot are cleared on the slave row, so it shows no
			// value for them.
			cloneRow.Cells[7].Value = null;
			cloneRow.Cells[8].Value = null;
		}
	}
	#endregion

	#region Protected Methods
	/// <summary>
	/// Sets ignoreCell to false only for cells 2 to 24 while _tableRowIndex is 1, that is, during
	/// the second header row. Every other cell is reported as ignored.
	/// </summary>
	protected override void
	OnCellLayout (PdfGridBeginCellLayoutEventArgs args, out bool ignoreCell)
	{
		// Once two rows have been counted, the body rows and any later cells are always ignored.
		if (_tableRowIndex >= 2)
		{
			ignoreCell = true;
		}
		else if ((args.CellIndex == 0) || (args.CellIndex == 1))
		{
			ignoreCell = true;
		}
		else if (args.CellIndex == 25)
		{
			// Cell 25 is the last column, so reaching it advances the row counter; cells with
			// index 25 are the only place the counter moves.
			_tableRowIndex++;
			ignoreCell = true;
		}
		else if (_tableRowIndex == 0)
		{
			// In the first header row, every cell from 2 to 24 is ignored.
			ignoreCell = true;
		}
		else
		{
			ignoreCell = false;
		}
	}
	#endregion
	
}

}
