/*
 * Hosts the event log grid and exports its rows to Excel or PDF when the StatusViewModel requests
 * it. When the DataContext changes, the control moves its subscriptions from the old
 * StatusViewModel to the new one: two export request events, plus change notifications of its
 * Events collection that scroll the grid to the newest entry. Both export paths let the grid
 * library build the document and hook a per-cell handler. That handler rewrites the device and
 * event columns into readable text using converters looked up from the control's resources once in
 * the constructor.
 */
using GalraDor.TaurusConfigurator.Data.DataTypes.Events;
using GalraDor.TaurusConfigurator.Shared.View;
using GalraDor.TaurusConfigurator.WPF.Converters;
using GalraDor.TaurusConfigurator.WPF.ViewModel;
using Microsoft.Win32;
using Syncfusion.UI.Xaml.Grid;
using Syncfusion.UI.Xaml.Grid.Converter;
using Syncfusion.UI.Xaml.Grid.Helpers;
using Syncfusion.XlsIO;
using System;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Globalization;
using System.Windows;

namespace GalraDor.TaurusConfigurator.WPF.View.Status
{
    /// <summary>
    /// Interaction logic for EventsLogControl.xaml
    /// </summary>
    public partial class EventsLogControl : AdaptableUserControl
    {
        #region PUBLIC METHODS

        public EventsLogControl() : base(false)
        {
            this.InitializeComponent();
            this.dateTimeColumn.HeaderText = GettextHelper.Catalog.GetString("Date/Time");
            this.deviceColumn.HeaderText = GettextHelper.Catalog.GetString("Device");
            this.eventColumn.HeaderText = GettextHelper.Catalog.GetString("Event");

            // FindResource throws when a key is missing and the casts throw on another type, so a
            // bad resource makes construction fail rather than a later export.
            _nameConverter = (DeviceIdentifierToResourceConverter)FindResource("NameConverter");
            _descriptionConverter = (DeviceIdentifierToResourceConverter)FindResource("DescriptionConverter");
            _eventConverter = (EventToResourceConverter)FindResource("EventToDescriptionConverter");
            _virtualAddressConverter = (VirtualAddressToStringConverter)FindResource("VirtualAddressConverter");
        }

        protected override void AdaptUIToInteractionMode(InteractionMode interactionMode)
        {

        }

        #endregion

        #region PRIVATE USER INTERFACE CALLBACKS

        private void AdaptableUserControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Detaching from the old context first keeps a replaced StatusViewModel from still
            // triggering exports or scrolling on this control.
            if (e.OldValue is StatusViewModel oldCtx)
            {
                oldCtx.RequestExportToExcel -= EventsLogControl_RequestExportToExcel;
                oldCtx.RequestExportToPDF -= EventsLogControl_RequestExportToPDF;
                ((INotifyCollectionChanged)oldCtx.Events).CollectionChanged -= EventsLogControl_CollectionChanged;
            }

            // The cast below requires Events to implement INotifyCollectionChanged; otherwise it
            // throws here.
            if (e.NewValue is StatusViewModel newCtx)
            {
                newCtx.RequestExportToExcel += EventsLogControl_RequestExportToExcel;
                newCtx.RequestExportToPDF += EventsLogControl_RequestExportToPDF;
                ((INotifyCollectionChanged)newCtx.Events).CollectionChanged += EventsLogControl_CollectionChanged;
            }
        }

        private void EventsLogControl_RequestExportToExcel(object? sender, EventArgs e)
        {
            Debug.WriteLine("StatusControl: EventsLogControl_RequestExportToExcel()");

            SaveFileDialog saveFileDialog = new SaveFileDialog
            {
                FilterIndex = 0,
                Filter = GettextHelper.Catalog.GetString("Excel file") + " (*.xlsx)|*.xlsx"
            };

            // ShowDialog returns a nullable bool; cancelling or closing the picker gives false and
            // nothing is exported.
            if (saveFileDialog.ShowDialog() == true)
            {
                // Value mode exports the underlying cell values, which is why
                // _Excel_CellExportingHandler replaces the device and event columns with converted
                // text.
                ExcelExportingOptions excelExportingOptions = new ExcelExportingOptions()
                {
                    ExcelVersion = ExcelVersion.Excel2013,
                    ExportMode = ExportMode.Value,
                    CellsExportingEventHandler = new GridCellExcelExportingEventHandler(_Excel_CellExportingHandler),
                };

                using ExcelEngine excelEngine = eventsGrid.ExportToExcel(eventsGrid.View, excelExportingOptions);

                // The engine returned by ExportToExcel holds the exported workbook at index 0; it
                // is saved before the using declaration disposes the engine at the end of the
                // block.
                IWorkbook workbook = excelEngine.Excel.Workbooks[0];
                workbook.SaveAs(saveFileDialog.FileName);

                string message = GettextHelper.Catalog.GetString("Excel export completed succesfully");
                WPF.Services.DialogHelper.ShowMessage(message, "");
            }
        }

        private void EventsLogControl_RequestExportToPDF(object? sender, EventArgs e)
        {
            Debug.WriteLine("StatusControl: EventsLogControl_RequestExportToPDF()");

            SaveFileDialog saveFileDialog = new SaveFileDialog
            {
                FilterIndex = 0,
                Filter = GettextHelper.Catalog.GetString("PDF file") + " (*.pdf)|*.pdf"
            };

            if (saveFileDialog.ShowDialog() == true)
            {
                // FitAllColumnsInOnePage squeezes all columns onto the page width, and
                // RepeatHeaders reprints the header row on every page.
                PdfExportingOptions pdfExportingOptions = new PdfExportingOptions()
                {
                    AutoColumnWidth = true,
                    AutoRowHeight = true,
                    RepeatHeaders = true,
                    FitAllColumnsInOnePage = true,
                    CellsExportingEventHandler = new GridCellPdfExportingEventhandler(_PDF_CellExportingHandler)
                };

                using Syncfusion.Pdf.PdfDocument document = eventsGrid.ExportToPdf(pdfExportingOptions);
                // The document is written before the using declaration disposes it when the block
                // ends.
                document.Save(saveFileDialog.FileName);

                string message = GettextHelper.Catalog.GetString("PDF export completed succesfully");
                WPF.Services.DialogHelper.ShowMessage(message, "");
            }
        }

        private void EventsLogControl_CollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
        {
            // Only additions scroll; removals and resets leave the scroll position alone, while
            // ScrollToEnd brings a newly appended event into view.
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                // When no visual container is found, nothing is scrolled.
                VisualContainer? visualContainer = GridHelper.GetVisualContainer(eventsGrid);
                visualContainer?.ScrollOwner.ScrollToEnd();
            }
        }

        private void _Excel_CellExportingHandler(object? sender, GridCellExcelExportingEventArgs e)
        {
            // Header and other non-record cells keep the grid's default export.
            if (e.CellType == ExportCellType.RecordCell)
            {
                // NodeEntry is the row's data object, taken to be an Event; another type would
                // throw here.
                Event eventObj = (Event)e.NodeEntry;
                CultureInfo culture = CultureInfo.CurrentUICulture;

                switch (e.ColumnName)
                {
                    case "DeviceIdentifier":
                        {
                            string name = (string)_nameConverter.Convert(eventObj.DeviceIdentifier, typeof(string), null, culture);
                            string description = (string)_descriptionConverter.Convert(eventObj.DeviceIdentifier, typeof(string), null, culture);
                            string address = (string)_virtualAddressConverter.Convert(eventObj.VirtualAddress, typeof(string), null, culture);

                            // Example: expander 2 and device 7 give "2:7 (address) - name,
                            // description", where address, name and description come from the
                            // three converters.
                            string deviceID = String.Format("{0}:{1} ({2}) - {3}, {4}", 
                                eventObj.ExpanderNumber, eventObj.DeviceNumber, address, name, description);

                            e.Range.Cells[0].Value = deviceID;
                            // Handled stops the exporter from writing its own value over the text
                            // just set on the range.
                            e.Handled = true;
                            break;
                        }

                    case "EventIdentifier":
                        {
                            string evt = (string)_eventConverter.Convert(eventObj, typeof(string), null, culture);
                            e.Range.Cells[0].Value = evt;
                            e.Handled = true;
                            break;
                        }

                    // Timestamp keeps the default exported value, as does any column not listed.
                    case "Timestamp":
                        break;
                }
            }
        }

        private void _PDF_CellExportingHandler(object? sender, GridCellPdfExportingEventArgs e)
        {
            if (e.CellType == ExportCellType.RecordCell)
            {
                Event eventObj = (Event)e.NodeEntry;
                CultureInfo culture = CultureInfo.CurrentUICulture;

                switch (e.ColumnName)
                {
                    case "DeviceIdentifier":
                        {
                            string name = (string)_nameConverter.Convert(eventObj.DeviceIdentifier, typeof(string), null, culture);
                            string description = (string)_descriptionConverter.Convert(eventObj.DeviceIdentifier, typeof(string), null, culture);
                            string address = (string)_virtualAddressConverter.Convert(eventObj.VirtualAddress, typeof(string), null, culture);

                            string deviceID = String.Format("{0}:{1} ({2}) - {3}, {4}",
                                eventObj.ExpanderNumber, eventObj.DeviceNumber, address, name, description);

                            // Unlike the Excel handler, the PDF path only assigns CellValue and
                            // does not set Handled.
                            e.CellValue = deviceID;
                            break;
                        }                        
 
                    case "EventIdentifier":
                        {
                            string evt = (string)_eventConverter.Convert(eventObj, typeof(string), null, culture);
                            e.CellValue = evt;
                            break;
                        }
                        
                    case "Timestamp":
                        break;
                }
            }
        }

        #endregion

        #region PRIVATE PROPERTIES

        /// <summary>
        /// Set once in the constructor and shared by both export handlers.
        /// </summary>
        private readonly DeviceIdentifierToResourceConverter _nameConverter;
        private readonly DeviceIdentifierToResourceConverter _descriptionConverter;
        private readonly EventToResourceConverter _eventConverter;
        private readonly VirtualAddressToStringConverter _virtualAddressConverter;

        #endregion
    }
}
