using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Media.Imaging;
using GalraDor.TaurusConfigurator.Data.DataTypes;
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Data.DataTypes.Events;
using GalraDor.TaurusConfigurator.Data.Definitions;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes;
using GalraDor.TaurusConfigurator.Data.Resources;
using GalraDor.TaurusConfigurator.Data.ViewModels;
using GalraDor.TaurusConfigurator.Services;
using GalraDor.TaurusConfigurator.WPF.Resources;
using Syncfusion.Pdf.Graphics;
using Syncfusion.Pdf.Grid;

namespace GalraDor.TaurusConfigurator.WPF.Services.Report
{
    /// <summary>
    /// Device and event texts, images and colours shared by the PDF report pages.
    /// </summary>
    internal static class DevicesHelper
    {
        /// <summary>
        /// ZapfDingbats check mark, drawn on devices whose unique ID is known.
        /// </summary>
        private const string UNIQUE_ID_SYMBOL = "4";

        public static string GetDeviceName(DeviceIdentifier identifier) => DeviceResourcesHelper.GetDeviceNameString(identifier);

        public static string GetDeviceDescription(DeviceIdentifier identifier) => DeviceResourcesHelper.GetDeviceDescriptionString(identifier);

        /// <summary>
        /// The device icon of the application resources as a GDI+ image; a blank image when the
        /// icon is missing.
        /// </summary>
        public static Image GetDeviceImage(DeviceIdentifier identifier)
        {
            BitmapImage icon = DeviceResourcesHelper.GetDeviceIcon(identifier);
            if (icon == null)
            {
                return new Bitmap(1, 1);
            }
            return new Bitmap(new MemoryStream(BitmapImageHelper.GetPngEncodedRawBytes(icon)));
        }

        /// <summary>
        /// DEFAULT_VIRTUAL_ADDRESS marks no virtual address.
        /// </summary>
        public static string GetVirtualAddressString(ushort virtualAddress) =>
            (virtualAddress == DefaultValues.Devices.DEFAULT_VIRTUAL_ADDRESS) ? "-" : virtualAddress.ToString();

        /// <summary>
        /// The colour of a consistency state, as an HTML colour name: grey to be associated, red to
        /// be discovered or linked, gold to be updated, violet to be aligned for redundancy, green
        /// (or blue with the alternative colours) when consistent.
        /// </summary>
        public static string GetDeviceConsistencyColorString(DeviceConsistency consistency)
        {
            if (consistency.IsToBeAssociated())
                return "Gray";
            if (consistency.IsToBeDiscovered() || consistency.IsToBeLinked())
                return "Firebrick";
            if (consistency.IsToBeRedundancyAligned())
                return "BlueViolet";
            if (consistency == DeviceConsistency.Consistent)
                return ((IApplicationParameters)Application.Current).UseAlternativeColors ? "DeepSkyBlue" : "ForestGreen";
            return "Gold";
        }

        public static PdfColor GetDeviceConsistencyPdfColor(DeviceConsistency consistency) =>
            PdfReportHelper.GetPdfColor(GetDeviceConsistencyColorString(consistency));

        /// <summary>
        /// Marks a consistency square of the legend when the state means the unique ID is known.
        /// </summary>
        public static void SetDeviceConsistencySymbol(DeviceConsistency consistency, PdfGraphics graphics, SizeF rectangleSize, float horizontalOffset, float verticalOffset)
        {
            if (consistency.HasUniqueID())
            {
                // The same place as PdfReportHelper.AppendRectangleHorizontal draws the square
                var rectangle = new RectangleF(new PointF(1 + horizontalOffset, verticalOffset), rectangleSize);
                graphics.DrawString(UNIQUE_ID_SYMBOL, PdfReportHelper.TableContentIconFont, PdfBrushes.Black, rectangle);
            }
        }

        /// <summary>
        /// Marks a consistency cell of the devices table when the unique ID is known.
        /// </summary>
        public static void SetDeviceConsistencySymbol(DeviceConsistency consistency, PdfGridCell cell)
        {
            if (consistency.HasUniqueID())
            {
                cell.Value = UNIQUE_ID_SYMBOL;
                cell.Style.Font = PdfReportHelper.TableContentIconFont;
            }
        }

        /// <summary>
        /// One record per device identifier of the selected systems; the identifiers that share a
        /// link subtype follow each other, and the first of them spans the group's aggregate count.
        /// </summary>
        public static IEnumerable<DeviceSummaryRecord> GetDeviceSummaryRecords(IEnumerable<DeviceViewModel> devices, IEnumerable<SystemViewModel> systems)
        {
            var systemIDs = systems.Select(s => s.SystemID).ToList();
            var records = new List<DeviceSummaryRecord>();

            var linkGroups = devices
                .Where(d => systemIDs.Contains(d.System.SystemID))
                .GroupBy(d => new { Type = d.Identifier.GetDeviceType(), Link = d.Identifier.GetDeviceSubtype_Link() })
                .OrderBy(g => g.Key.Type).ThenBy(g => g.Key.Link);

            foreach (var linkGroup in linkGroups)
            {
                var identifierGroups = linkGroup.GroupBy(d => d.Identifier).OrderBy(g => g.Key).ToList();
                for (int i = 0; i < identifierGroups.Count; i++)
                {
                    records.Add(new DeviceSummaryRecord
                    {
                        DeviceName = GetDeviceName(identifierGroups[i].Key),
                        DeviceDescription = GetDeviceDescription(identifierGroups[i].Key),
                        Count_Operational = identifierGroups[i].Count(),
                        Count_Link = linkGroup.Count(),
                        RowSpan = (i == 0) ? identifierGroups.Count : 0,
                    });
                }
            }

            return records;
        }

        public static string GetEventDescriptionString(Event record) => EventStrings.GetString(record);

        /// <summary>
        /// The row tints of the events log: green when restored, red for alarms, yellow for faults.
        /// </summary>
        public static PdfGridCellStyle GetEventPdfGridCellStyle(Event record)
        {
            Color color = Color.White;
            if (record.Restored)
                color = Color.LightGreen;
            else if (record.EventType.IsAlarm())
                color = Color.LightCoral;
            else if (record.EventType.IsFault())
                color = Color.LightGoldenrodYellow;

            return new PdfGridCellStyle
            {
                CellPadding = PdfReportHelper.EventGridStyle.CellPadding,
                BackgroundBrush = new PdfSolidBrush(new PdfColor(color)),
            };
        }
    }
}
