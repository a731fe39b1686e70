/*
 * Runs in the background to empty the event monitor and record an operational-status event saying
 * the event log was cleared. It first checks the connected unit's identification data and that its
 * system code matches the monitor's system. Only then does it empty the monitor's list on the UI
 * thread and push the new event through the communication channel. A system-code mismatch throws
 * before anything is cleared or pushed.
 */
using System;
using GalraDor.TaurusConfigurator.Data.ViewModels;
using GalraDor.TaurusConfigurator.Data.Models;
using GetText;
using GalraDor.TaurusConfigurator.Services.Communication.PCInterface;
using GalraDor.TaurusConfigurator.Data.DataTypes.Events;
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Data.DataTypes;
using GalraDor.TaurusConfigurator.Services.Communication.Channels;

namespace GalraDor.TaurusConfigurator.Services.Tasks
{
    public class ClearEventsTask : EventsTaskBase
    {
        public override string Title
        {
            get { return GettextHelper.Catalog.GetString("Clearing events..."); }
        }

        public ClearEventsTask(IEventsMonitorViewModel eventsVM, Channel communicationChannel, IApplicationParameters applicationParams)
            : base(eventsVM, communicationChannel, applicationParams)
        { }

        protected override void BackgroundAction()
        {
            _dbgUtils.PrintInfo("> ClearEventsTask: STARTED");

            //-> IdentificationData (1/3)
            TryReportProgress(1, 3, GettextHelper.Catalog.GetString("Checking identification data..."));
            // The returned data is used here only for the debug trace of its Number.
            IdentificationData id = CheckIdentificationData(modelsCount: 1, greaterOrEqual: true);
            _dbgUtils.PrintInfo($"> ClearEventsTask: IdentificationData {{ Number={id.Number} }}");

            //-> Model validation
            ValidateSystem();

            //-> Clear events
            TryReportProgress(2, 3, GettextHelper.Catalog.GetString("Clearing event log..."));
            // This empties only the monitor's list, on the UI thread; the event built below is
            // what records the clearing.
            ClearEvents();

            //-> Create event
            NetworkDeviceViewModel device = _eventsVM.Device;
            // The event describes the monitor's device at expander level (DeviceNumber 0) and is
            // stamped with the current local time. ExpanderNumber must have a value, or reading
            // Value throws InvalidOperationException.
            Event evt = new Event()
            {
                EventType = EventType.OperationalStatus,
                EventSubtype = (byte)ExpanderOperationalStatus.EventLogCleared,
                Restored = false,
                OptionalData = 0x0000,
                ExpanderNumber = device.ExpanderNumber.Value,
                DeviceNumber = 0x00,
                VirtualAddress = device.VirtualAddress,
                DeviceType = DeviceIdentifierHelper.GetDeviceType(device.Identifier),
                DeviceSubtype = DeviceIdentifierHelper.GetDeviceSubtype_Operational(device.Identifier),
                Timestamp = DateTime.Now
            };

            //-> Push event
            CommunicationChannel.PushEvent(evt);

            _dbgUtils.PrintInfo("> ClearEventsTask: TERMINATED");
        }
    }
}
