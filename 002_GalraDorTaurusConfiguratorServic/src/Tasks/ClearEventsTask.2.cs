/*
 * Runs in the background to check the connected panel, empty the event monitor and record the
 * clearing as a new diagnostics event. It checks identification data and the system code, and
 * ValidateSystem aborts the task by throwing on a mismatch. It then clears the view model's events
 * on the UI thread. Finally it pushes a system-diagnostics event describing the monitored device
 * over the communication channel.
 */
using GalraDor.TaurusConfigurator.Data.DataTypes.Events;
using GalraDor.TaurusConfigurator.Data.ViewModels;
using GalraDor.TaurusConfigurator.Services.Communication.Channels;
using GalraDor.TaurusConfigurator.Services.Communication.PCInterface;
using System;

namespace GalraDor.TaurusConfigurator.Services.Tasks
{
    public class ClearEventsTask : EventsTaskBase
    {
		public override string Title => GettextHelper.Catalog.GetString("Clearing events...");

		public ClearEventsTask(IEventsMonitorViewModel eventsVM, Channel communicationChannel, IApplicationParameters applicationParams)
			: base(eventsVM, communicationChannel, applicationParams)
		{
		}

        protected override void BackgroundAction()
        {
            _dbgUtils.PrintInfo($"> {nameof(ClearEventsTask)}: STARTED");

            // Progress is out of three steps; this method reports only steps 1 and 2.
            TryReportProgress(1, 3, GettextHelper.Catalog.GetString("Checking identification data..."));
            var identificationData = CheckIdentificationData(1);
            _dbgUtils.PrintInfo($"> {nameof(ClearEventsTask)}: {nameof(IdentificationData)} {{ {nameof(identificationData.Number)}={ identificationData.Number.ToString()} }}");
            ValidateSystem();

            TryReportProgress(2, 3, GettextHelper.Catalog.GetString("Clearing event log..."));
            ClearEvents();

            var device = _eventsVM.Device;
            // Expander number, virtual address, device type and operational subtype come from the
            // monitored device. Device number and optional data are zero, and the timestamp is
            // local time.
            var @event = new Event
            {
                EventType = Data.DataTypes.EventType.SystemDiagnostics,
                EventSubtype = (byte)Data.DataTypes.SystemDiagnosticsEventsSubtype.ClearEvents,
                Restored = false,
                OptionalData = 0x00,
                ExpanderNumber = device.ExpanderNumber.Value,
                DeviceNumber = 0x00,
                VirtualAddress = device.VirtualAddress,
                DeviceType = Data.DataTypes.Devices.DeviceIdentifierHelper.GetDeviceType(device.Identifier),
                DeviceSubtype = Data.DataTypes.Devices.DeviceIdentifierHelper.GetDeviceSubtype_Operational(device.Identifier),
                Timestamp = DateTime.Now
            };
            CommunicationChannel.PushEvent(@event);

            _dbgUtils.PrintInfo($"> {nameof(ClearEventsTask)}: TERMINATED");
        }
    }
}
