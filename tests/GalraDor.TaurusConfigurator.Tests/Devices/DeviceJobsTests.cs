/*
 * Runs each device job end to end. Every test builds a fresh setup and acquires the project from
 * the coordinator, then builds a task with the channel it would use and awaits it. The test then
 * checks the project's flags, the values read back, and that no message reached the dialogs. The
 * status monitor and the network discovery keep running, so they are started without awaiting and
 * driven by polling until a condition holds. They are then cancelled or released, and only after
 * that awaited. Whatever a test's tasks write to the device file stays in that test's own copy.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GalraDor.TaurusConfigurator.Data.DataTypes;
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Data.ViewModels;
using GalraDor.TaurusConfigurator.Data.ViewModels.NetworkDevices;
using GalraDor.TaurusConfigurator.Services.Communication.PCInterface;
using GalraDor.TaurusConfigurator.Services.Tasks;
using GalraDor.TaurusConfigurator.Services.Tasks.ChildDevices;
using GalraDor.TaurusConfigurator.Services.Tasks.NetworkDevices;
using Moq;
using Xunit;

namespace GalraDor.TaurusConfigurator.Tests.Devices
{
    /// <summary>
    /// Each job's task, as the program creates it, run against the device stand-in's coordinator
    /// (Devices/coordinator.json: a redundant coordinator on USB and Bluetooth, expander #2 by
    /// radio, three child devices, one more child in link position, a dongle on USB and
    /// Bluetooth; the maintenance tasks: Devices/maintenance.json, a ZenneNo coordinator with one
    /// child). The project is first acquired from the coordinator, as the user does.
    /// </summary>
    public class DeviceJobsTests
    {
        [Fact]
        public async Task AcquireSystem_ReadsTheSystemItsDevicesAndTheRedundantSlave()
        {
            using var setup = new DeviceStandInSetup("coordinator.json");

            var system = await setup.AcquireSystem();

            // TestDialogs records every message, warning and error, so an empty list means the
            // acquisition reported nothing to the user.
            Assert.Empty(setup.Dialogs.Shown);
            Assert.Equal(0x4A, system.SystemCode);
            var coordinator = setup.DataContext.GetCoordinator(system);
            Assert.Equal(DeviceIdentifier.NetworkDevice_VegaTranslatorMark2, coordinator.Identifier);
            // The coordinator's OtherVirtualAddress is read back from the device as 9.
            Assert.Equal(9, coordinator.Properties.OtherVirtualAddress);
            // There are two network devices: the coordinator and expander #2.
            Assert.Equal(2, setup.DataContext.GetNetworkDevices(system).Count());
            // The IDs are sorted so the order the children are read in doesn't matter. Exactly
            // three are expected, so the child in link position, whose ID the link tests read as
            // 0x4444444444, is not part of the acquired project.
            Assert.Equal(new[] { 0x1111111111UL, 0x2222222222UL, 0x3333333333UL }, setup.DataContext.ChildDevices.Select(c => c.UniqueID).OrderBy(u => u));
        }

        [Fact]
        public async Task AcquireSystem_WithWrongPasswords_ReportsThem()
        {
            using var setup = new DeviceStandInSetup("coordinator.json");
            // The credentials dialog now answers 1 and 7 instead of the default 1 and 2, and the
            // coordinator refuses them.
            setup.Dialogs.PasswordEdit = 7;

            // With expectSystem false, the setup returns null without looking for an acquired
            // system.
            await setup.AcquireSystem(expectSystem: false);

            // The text is English because the setup's static constructor sets the culture to en.
            Assert.Equal(new[] { "Invalid passwords" }, setup.Dialogs.Shown);
        }

        [Fact]
        public async Task ChangeSystemPasswords_StoresThemAndMarksTheExpanderToProgram()
        {
            using var setup = new DeviceStandInSetup("coordinator.json");
            var system = await setup.AcquireSystem();
            // These are set after the acquisition, which logged in with the defaults 1 and 2; the
            // task takes the new pair from the dialog.
            setup.Dialogs.PasswordView = 5;
            setup.Dialogs.PasswordEdit = 6;

            await new ChangeSystemPasswordsTask(system, setup.GetChannel(setup.DataContext.GetCoordinator(system)), setup).Execute();

            Assert.Empty(setup.Dialogs.Shown);
            Assert.Equal(5, system.PasswordView);
            Assert.Equal(6, system.PasswordEdit);
            // Only expander #2 is left flagged to program; the coordinator the task talked to is
            // not.
            Assert.False(setup.DataContext.GetCoordinator(system).NeedProgramming);
            Assert.True(setup.DataContext.GetNetworkDevice(2).NeedProgramming);
        }

        [Fact]
        public async Task DownloadEvents_ByBluetooth_ListsTheLog()
        {
            using var setup = new DeviceStandInSetup("coordinator.json");
            var monitor = new MonitorViewModel(setup.DataContext, await setup.AcquireSystem());

            // With bluetooth true and no dongle, the channel is found by the coordinator's
            // UniqueID among the Bluetooth network devices.
            await new DownloadEventsTask(monitor, setup.GetChannel(monitor.Device, bluetooth: true), setup).Execute();

            Assert.Empty(setup.Dialogs.Shown);
            // The events are compared as lists, so they must arrive in exactly this order.
            Assert.Equal(new[] { EventType.ChildDeviceAlarm, EventType.ChildDeviceFault, EventType.ExpanderFault }.ToList(), monitor.Events.Select(e => e.EventType).ToList());
        }

        [Fact]
        public async Task ClearEvents_EmptiesTheListAndLogsTheClearing()
        {
            using var setup = new DeviceStandInSetup("coordinator.json");
            var monitor = new MonitorViewModel(setup.DataContext, await setup.AcquireSystem());

            await new ClearEventsTask(monitor, setup.GetChannel(monitor.Device), setup).Execute();
            // The monitor's list is emptied by the clearing task itself, before any new download.
            Assert.Empty(monitor.Events);
            await new DownloadEventsTask(monitor, setup.GetChannel(monitor.Device), setup).Execute();

            Assert.Empty(setup.Dialogs.Shown);
            // The log read back after clearing holds four events, and the last one is the
            // diagnostics event recording the clearing.
            Assert.Equal(4, monitor.Events.Count);
            Assert.Equal((byte)SystemDiagnosticsEventsSubtype.ClearEvents, monitor.Events.Last().EventSubtype);
        }

        [Fact]
        public async Task StatusMonitor_ReadsTheStatusAndSendsACommandToOneChild()
        {
            using var setup = new DeviceStandInSetup("coordinator.json");
            var monitor = new MonitorViewModel(setup.DataContext, await setup.AcquireSystem());
            var child = setup.DataContext.ChildDevices.Single(c => c.UniqueID == 0x1111111111UL);
            var task = new StatusMonitorTask(monitor, setup.GetChannel(monitor.Device), setup);
            var sent = new ManualResetEventSlim();
            task.MessageToChildSent += (s, e) => sent.Set();

            // This is not awaited, because the monitoring loop runs until it is cancelled.
            var running = task.Execute();
            // Polls for up to 30 s until the status of child 0x1111111111 has been read with an
            // RSSI of -75.
            Assert.True(SpinWait.SpinUntil(() => child.Status.RSSI == -75, 30000));
            task.SendMessageToOneChild(new ChildRadioMessage { DeviceAddress = child.Address, Type = ChildRadioMessage.MessageType.CMD, cmdOrAddress = (byte)ChildRadioMessage.CommandType.TEST });
            // MessageToChildSent fires once the TEST command has gone out; the wait fails the test
            // after 30 s.
            Assert.True(sent.Wait(30000));
            task.Cancel();
            // This is awaited after Cancel so the task has ended, and any exception it threw
            // surfaces, before Dispose deletes the setup's folder.
            await running;

            Assert.Empty(setup.Dialogs.Shown);
            // Besides the status, the monitor gathered three events.
            Assert.Equal(3, monitor.Events.Count);
        }

        [Fact]
        public async Task UpdateChildDeviceProperties_ThroughTheBluetoothDongle_SendsThemToTheChild()
        {
            using var setup = new DeviceStandInSetup("coordinator.json");
            await setup.AcquireSystem();
            var child = setup.DataContext.ChildDevices.Single(c => c.UniqueID == 0x3333333333UL);
            // The flag is set first, so the assertion below shows the task cleared it.
            child.Properties.NeedUpdate = true;

            // The channel is the Bluetooth dongle's only available channel; Single throws if the
            // dongle offers none or several.
            await new UpdateChildDevicePropertiesTask(child, setup.GetChannel(setup.DataContext.GetCoordinator(child.System), throughDongle: true, bluetooth: true), setup).Execute();

            Assert.Empty(setup.Dialogs.Shown);
            Assert.False(child.Properties.NeedUpdate);
        }

        [Fact]
        public async Task SynchronizeRedundantSlave_ThroughTheDongle_AlignsIt()
        {
            using var setup = new DeviceStandInSetup("coordinator.json");
            var coordinator = setup.DataContext.GetCoordinator(await setup.AcquireSystem());
            // The flag is set so that seeing it cleared afterwards shows the alignment ran.
            coordinator.Properties.NeedRedundancyAlignment = true;

            // throughDongle without bluetooth takes the USB dongle's only channel.
            var task = new SynchronizeRedundantSlavePropertiesTask(coordinator, setup.GetChannel(coordinator, throughDongle: true), setup);
            await task.Execute();

            Assert.Empty(setup.Dialogs.Shown);
            Assert.True(task.Success);
            Assert.False(coordinator.Properties.NeedRedundancyAlignment);
        }
    
        [Fact]
        public async Task ProgramNetworkDevices_ProgramsTheCoordinatorThenTheExpanderToProgram()
        {
            using var setup = new DeviceStandInSetup("coordinator.json");
            var system = await setup.AcquireSystem();
            var coordinator = setup.DataContext.GetCoordinator(system);
            var expander = setup.DataContext.GetNetworkDevice(2);
            // As after a change of the system passwords, which flags the expanders to program.
            expander.Properties.NeedProgramming = true;
            var context = new NetworkDevicesProgrammingContext(coordinator, setup.DataContext.GetNetworkDevices(system).ToList(), setup.Dispatcher);

            await new NetworkDevicesProgrammingTask(context, setup.GetChannel(coordinator), setup).Execute();

            // An empty ErrorMessage is expected; a null one would fail this comparison.
            Assert.Equal(string.Empty, context.ErrorMessage);
            Assert.True(context.HasProgrammedDevices);
            Assert.False(coordinator.NeedProgramming);
            Assert.False(expander.NeedProgramming);
        }

        [Fact]
        public async Task UpdateNetworkDeviceProperties_OfTheCoordinator_ProgramsIt()
        {
            using var setup = new DeviceStandInSetup("coordinator.json");
            var coordinator = setup.DataContext.GetCoordinator(await setup.AcquireSystem());

            // The four flags are passed as they stand; the test only checks that the coordinator
            // ends up programmed.
            var task = new UpdateNetworkDevicePropertiesTask_Local(coordinator, setup.GetChannel(coordinator), setup, true, false, false, false);
            await task.Execute();

            Assert.Empty(setup.Dialogs.Shown);
            Assert.True(task.Success);
            Assert.False(coordinator.NeedProgramming);
        }

        [Fact]
        public async Task UpdateNetworkDeviceProperties_OfAnExpanderThroughTheCoordinator_ProgramsIt()
        {
            using var setup = new DeviceStandInSetup("coordinator.json");
            var system = await setup.AcquireSystem();
            var expander = setup.DataContext.GetNetworkDevice(2);

            // The expander is not opened itself: the task goes through the coordinator's USB
            // channel.
            await new UpdateNetworkDevicePropertiesTask_Remote(expander, setup.GetChannel(setup.DataContext.GetCoordinator(system)), setup).Execute();

            Assert.Empty(setup.Dialogs.Shown);
            Assert.False(expander.NeedProgramming);
        }

        [Fact]
        public async Task LinkChildDevice_LinksTheChildInLinkPosition()
        {
            using var setup = new DeviceStandInSetup("coordinator.json");
            // A new child, device #3 of the coordinator, that so far exists only in the project.
            var child = setup.AddChildOfTheCoordinator(await setup.AcquireSystem());

            await new LinkChildDeviceTask(child, ChildDeviceLinkMode.SwitchOnCoordinator, setup.GetChannel(setup.DataContext.GetCoordinator(child.System)), setup).Execute();

            Assert.Empty(setup.Dialogs.Shown);
            // The UniqueID and firmware version come from the device in link position, so the link
            // read them in.
            Assert.Equal(0x4444444444UL, child.UniqueID);
            Assert.Equal(new Version(1, 2, 3), child.Properties.FirmwareVersion);
            Assert.False(child.NeedLink);
        }

        [Fact]
        public async Task WakeUpLink_LinksTheChildInLinkPosition()
        {
            using var setup = new DeviceStandInSetup("coordinator.json");
            var system = await setup.AcquireSystem();
            var coordinator = setup.DataContext.GetCoordinator(system);
            var child = setup.AddChildOfTheCoordinator(system);
            // The context holds only this child, and only the coordinator as its network device.
            var context = new ChildDevicesProgrammingContext(coordinator, new[] { child }, new[] { coordinator }, setup.Dispatcher);

            await new ChildDevicesWakeUpLinkTask(context, setup.GetChannel(coordinator), setup).Execute();

            Assert.Equal(string.Empty, context.ErrorMessage);
            Assert.True(context.HasProgrammedDevices);
            Assert.Equal(0x4444444444UL, child.UniqueID);
            Assert.False(child.NeedLink);
        }
    
        [Fact]
        public async Task NetworkDiscovery_CollectsTheLinkQualityAndProgramsTheTopology()
        {
            using var setup = new DeviceStandInSetup("coordinator.json");
            var system = await setup.AcquireSystem();
            var design = new Mock<IDesignViewModel>();
            // Moq matches these set-ups only when the argument is null; a call with any other
            // argument gets the loose mock's default, null.
            design.Setup(d => d.GetCoordinator(null)).Returns(setup.DataContext.GetCoordinator(system));
            design.Setup(d => d.GetNetworkDevices(null)).Returns(setup.DataContext.GetNetworkDevices(system));
            var context = new NetworkDiscoveryContext(design.Object, setup.Dispatcher);

            var running = new NetworkDiscoveryTask(context, setup.GetChannel(context.Coordinator), setup).Execute();
            // Polls for up to 60 s until the task has either collected the network data or failed.
            Assert.True(SpinWait.SpinUntil(() => context.HasCollectedNetworkData || context.HasErrors, 60000));
            // Signals UserActionCompleted in the user's place; the awaited task must then have
            // programmed the topology.
            context.UserActionCompleted.Set();
            await running;

            Assert.Equal(string.Empty, context.ErrorMessage);
            Assert.True(context.HasProgrammedTopologyData);
            // Both directions between the two network devices must show a positive link quality.
            Assert.True(context.LinkQualityMatrix[0, 1] > 0);
            Assert.True(context.LinkQualityMatrix[1, 0] > 0);
            Assert.False(system.NeedDiscovery);
        }

        [Fact]
        public async Task EnterAndLeaveMaintenanceMode_OfABridgeMCUCoordinator_SwitchesTheFlag()
        {
            using var setup = new DeviceStandInSetup("maintenance.json");
            var coordinator = setup.DataContext.GetCoordinator(await setup.AcquireSystem());
            // The cast throws if this coordinator's properties are of another type, which ties the
            // test to the maintenance.json coordinator.
            var properties = (BridgeMCUCoordinatorPropertiesViewModel)coordinator.Properties;

            await new EnterMaintenanceModeTask(coordinator, setup.GetChannel(coordinator), setup).Execute();
            Assert.True(properties.MaintenanceModeActive);
            await new LeaveMaintenanceModeTask(coordinator, setup.GetChannel(coordinator), setup).Execute();

            Assert.Empty(setup.Dialogs.Shown);
            Assert.False(properties.MaintenanceModeActive);
        }
    }
}
