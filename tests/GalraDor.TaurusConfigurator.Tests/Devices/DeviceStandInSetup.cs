/*
 * Builds what a device task needs around it for one test and tears it down afterwards. The
 * constructor copies a device file into a new temporary folder and points the DeviceStandIn's
 * setting and XDG_CONFIG_HOME at it. It then registers a new data context and dialogs in a static
 * map that the service locator reads. Dispose restores the variables and deletes the folder. Tests
 * call AcquireSystem first, since the other helpers work on the system it loads into the data
 * context.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CommonServiceLocator;
using GalraDor.TaurusConfigurator.Data.DataTypes;
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Data.DataTypes.Events;
using GalraDor.TaurusConfigurator.Data.ViewModels;
using GalraDor.TaurusConfigurator.Data.ViewModels.NetworkDevices;
using GalraDor.TaurusConfigurator.Localization;
using GalraDor.TaurusConfigurator.Services;
using GalraDor.TaurusConfigurator.Services.Communication;
using GalraDor.TaurusConfigurator.Services.Communication.Channels;
using GalraDor.TaurusConfigurator.Services.Tasks;

namespace GalraDor.TaurusConfigurator.Tests.Devices
{
    /// <summary>
    /// What the program joins around a task: the service locator with the data context (on a new
    /// database), the dialogs and the dispatcher; the device stand-in's setting naming a fresh copy
    /// of one of the device files beside this one; the communication service that opens channels.
    /// </summary>
    public class DeviceStandInSetup : IDisposable, IApplicationParameters
    {
        /// <summary>
        /// This is static, so all instances and every Locator share it. Each constructor replaces
        /// the data context and dialogs entries, which only works because the assembly runs its
        /// tests one at a time.
        /// </summary>
        private static readonly Dictionary<Type, object> Services = new Dictionary<Type, object>();
        /// <summary>
        /// A new folder per instance keeps the file copies and logs of two tests apart.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Kept so Dispose can put it back; it is null when the variable was not set, and setting
        /// null then removes the variable.
        /// </summary>
        private readonly string _configHome = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");

        static DeviceStandInSetup()
        {
            // Messages come out in English, so tests can compare them with fixed texts.
            GettextHelper.SetCulture(new CultureInfo("en"));
            Services[typeof(IDispatcherService)] = new InlineDispatcher();
            // Each lookup builds a new Locator, but they all read the same static map, including
            // the dispatcher registered once here.
            ServiceLocator.SetLocatorProvider(() => new Locator());
        }

        public DeviceStandInSetup(string deviceFile)
        {
            Directory.CreateDirectory(_folder);
            string copy = Path.Combine(_folder, deviceFile);
            // A copy is used so that what a task writes to the device file stays out of the file
            // the next test copies.
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Devices", deviceFile), copy);
            Environment.SetEnvironmentVariable(DeviceStandIn.AttachedDevices.SETTING, copy);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", _folder);

            // The data context is registered before CreateSite, so code that resolves it through
            // the locator during that call gets this instance, not the previous test's.
            Services[typeof(DataContextViewModel)] = DataContext = new DataContextViewModel(new SQLiteService(FrequencyBand));
            Services[typeof(IDialogService)] = Dialogs;
            DataContext.CreateSite();
            Communication = new CommunicationService(Dispatcher);
        }

        public DataContextViewModel DataContext { get; }

        public TestDialogs Dialogs { get; } = new TestDialogs();

        public CommunicationService Communication { get; }

        public IDispatcherService Dispatcher => (IDispatcherService)Services[typeof(IDispatcherService)];

        /// <summary>
        /// At 868 MHz the network channels are 9 to 16 on A and 45 to 52 on B, per the channel
        /// plan.
        /// </summary>
        public FrequencyBand FrequencyBand => FrequencyBand.ISM_868_MHz;

        public bool InternalRelease => false;

        public bool UseAlternativeColors => false;

        public int LogSystemID { get; private set; }

        public string LogFilePath { get; private set; }

        /// <summary>
        /// The system ID is only recorded: every system logs to the same log.db in the setup's
        /// folder.
        /// </summary>
        public void RefreshLogFilePath(int systemID)
        {
            LogSystemID = systemID;
            LogFilePath = Path.Combine(_folder, "log.db");
        }

        /// <summary>
        /// Acquires the system from the coordinator on USB, as the systems dialog does.
        /// </summary>
        public async Task<SystemViewModel> AcquireSystem(bool expectSystem = true)
        {
            // Looks up the coordinator among the USB network devices and opens its channel for
            // this setup's band.
            var channelInfo = CommunicationDeviceHelper.TryGetUSBDeviceInfo_Coordinator(Communication.NetworkDeviceUSB);
            await new AcquireSystemTask(Communication.GetChannel(new TargetEndpointInfo(channelInfo, new TargetEndpointSettings(FrequencyBand))), this).Execute();
            // Single throws unless the acquisition left exactly one system.
            return expectSystem ? DataContext.Systems.Single() : null;
        }

        /// <summary>
        /// A new optical detector, device #3 of the coordinator, not linked yet.
        /// </summary>
        public ChildDeviceViewModel AddChildOfTheCoordinator(SystemViewModel system)
        {
            var coordinator = DataContext.GetCoordinator(system);
            var child = DataContext.CreateChildDevice(system, DeviceIdentifier.FireDetector_Optical, ApplicationDataHelper.OEM_VARIANT);
            // ExpanderNumber 1 is the coordinator, as DeviceValuesTests also assumes when it picks
            // the coordinator.
            child.Properties.NetworkDeviceID = coordinator.NetworkDeviceID;
            child.Properties.ExpanderNumber = 1;
            child.Properties.DeviceNumber = 3;
            return child;
        }

        /// <summary>
        /// The channel to the device as the program opens it: the network device itself or through
        /// the dongle, on USB or by Bluetooth.
        /// </summary>
        public Channel GetChannel(NetworkDeviceViewModel device, bool throughDongle = false, bool bluetooth = false)
        {
            // bluetooth chooses between the Bluetooth and USB lookups. throughDongle chooses
            // between a dongle's only channel, where Single throws unless there is exactly one,
            // and the network device itself. The device is found by UniqueID over Bluetooth, or by
            // expander number over USB, where Value throws if the device has no expander number.
            var channelInfo = bluetooth
                ? throughDongle
                    ? Communication.DongleBLE.GetAvailableChannels().Single()
                    : CommunicationDeviceHelper.TryGetBLEDeviceInfo_Coordinator(Communication.NetworkDeviceBLE, device.UniqueID)
                : throughDongle
                    ? Communication.DongleUSB.GetAvailableChannels().Single()
                    : CommunicationDeviceHelper.TryGetUSBDeviceInfo_NetworkDevice(Communication.NetworkDeviceUSB, device.ExpanderNumber.Value);
            // The endpoint carries the band and both the system's and the device's model.
            return Communication.GetChannel(CommunicationDeviceHelper.GetTargetEndpointInfo(channelInfo, FrequencyBand, device.System.Model, device.Model));
        }

        public void Dispose()
        {
            // Puts the variables back before deleting the folder they pointed into.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", _configHome);
            Environment.SetEnvironmentVariable(DeviceStandIn.AttachedDevices.SETTING, null);
            Directory.Delete(_folder, true);
        }

        private class Locator : ServiceLocatorImplBase
        {
            /// <summary>
            /// The key is ignored, and a type that was never registered gives null.
            /// </summary>
            protected override object DoGetInstance(Type serviceType, string key) => Services.TryGetValue(serviceType, out var service) ? service : null;

            protected override IEnumerable<object> DoGetAllInstances(Type serviceType) => Services.Values.Where(serviceType.IsInstanceOfType);
        }

        /// <summary>
        /// Runs every callback at once on the calling thread and reports that thread as its own, so
        /// the tasks need no UI thread.
        /// </summary>
        private class InlineDispatcher : IDispatcherService
        {
            public Thread Thread => Thread.CurrentThread;

            public void InvokeOnUI(Action callback) => callback();

            public void CheckBeginInvokeOnUI(Action callback) => callback();

            public void RunAsyncAndWait(Action callback) => callback();
        }
    }

    /// <summary>
    /// The user at the dialogs: says yes, enters the passwords given, and the errors and warnings
    /// shown are kept.
    /// </summary>
    public class TestDialogs : IDialogService
    {
        /// <summary>
        /// These defaults are what the acquisition's credentials dialog returns; tests change them
        /// before a task asks.
        /// </summary>
        public ushort PasswordView { get; set; } = 1;

        public ushort PasswordEdit { get; set; } = 2;

        /// <summary>
        /// Holds messages, warnings and errors in the order shown; questions are not recorded.
        /// </summary>
        public List<string> Shown { get; } = new List<string>();

        public void ShowMessage(string message, string title = "") => Shown.Add(message);

        /// <summary>
        /// Every question is answered yes, whatever the buttons.
        /// </summary>
        public bool AskQuestion(string message, string title = "", DialogButtons buttons = DialogButtons.YesNo, DialogImage image = DialogImage.Question) => true;

        public bool? AskQuestionOptional(string message, string title = "") => true;

        public void ShowWarning(string message, string title = "") => Shown.Add(message);

        public void ShowError(string message, string title = "") => Shown.Add(message);

        /// <summary>
        /// Picks the first of the offered systems or behaviours; First throws on an empty list.
        /// </summary>
        public SystemViewModel ShowSelectSystemDialog(IEnumerable<SystemViewModel> systems, string message = null) => systems.First();

        public DeviceIdentifier ShowSelectDeviceBehaviorDialog(IEnumerable<DeviceIdentifier> identifiers) => identifiers.First();

        public bool ShowEnterNetworkDeviceCredentialsDialog(out ushort passwordView, out ushort passwordEdit)
        {
            passwordView = PasswordView;
            passwordEdit = PasswordEdit;
            return true;
        }

        public bool ShowEnterNetworkDeviceRemoteCredentialsDialog(byte syscode, string uniqueID, byte radioAddress, RadioChannel channelA, RadioChannel channelB, bool showAddress, bool showUUID, out byte syscodeOut, out string uniqueIDOut, out byte radioAddressOut, out RadioChannel channelAOut, out RadioChannel channelBOut)
        {
            syscodeOut = syscode;
            uniqueIDOut = uniqueID;
            radioAddressOut = radioAddress;
            channelAOut = channelA;
            channelBOut = channelB;
            return true;
        }

        public string ShowSavePDFDialog(string initialDirectory, string fileName) => null;
    }

    /// <summary>
    /// The events and status monitor of the coordinator (the program's are WPF view models): it
    /// keeps the events, and monitors every device of the project.
    /// </summary>
    public class MonitorViewModel : IStatusMonitorViewModel
    {
        private readonly DataContextViewModel _dataContext;

        public MonitorViewModel(DataContextViewModel dataContext, SystemViewModel system)
        {
            _dataContext = dataContext;
            System = system;
            // Device and Coordinator are the same object: the system's coordinator.
            Device = Coordinator = dataContext.GetCoordinator(system);
        }

        public List<Event> Events { get; } = new List<Event>();

        public SiteViewModel Site => System.Site;

        public SystemViewModel System { get; }

        public NetworkDeviceViewModel Device { get; }

        public CoordinatorViewModel Coordinator { get; }

        public bool IsConnectedToRedundantSlave { get; set; }

        public int PreviousEventsCount => -1;

        public bool AllDevicesProgrammed => true;

        public void ClearEvents() => Events.Clear();

        public void AddEvent(Event newEvent) => Events.Add(newEvent);

        public void AddEvents(IEnumerable<Event> newEvents) => Events.AddRange(newEvents);

        /// <summary>
        /// Builds items for the system's network devices, then for every child in the data context
        /// whatever its system; with one acquired system that is the same set.
        /// </summary>
        public IList<DeviceStatusMonitorItem> GetItems(bool local)
        {
            return _dataContext.GetNetworkDevices(System).Select(d => (DeviceStatusMonitorItem)new NetworkDeviceStatusMonitorItem(d, local))
                .Concat(_dataContext.ChildDevices.Select(c => new ChildDeviceStatusMonitorItem(c, local))).ToList();
        }

        public void TryUpdateNetworkDeviceLinkQualityValues(NetworkDeviceViewModel networkDevice)
        {
        }

        public void RestoreUnknownNetworkDeviceLinkQualityValues()
        {
        }
    }
}
