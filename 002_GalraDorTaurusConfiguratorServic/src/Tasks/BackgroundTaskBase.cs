/*
 * Runs one device operation on a pool thread and reports its progress. Execute opens the
 * communication channel and verifies the device identity. For an IndirectChannel it then connects
 * in up to three stages: the current system parameters, default radio parameters, and finally
 * parameters the user types in. Next it lets the subclass run a preliminary step, opens a password
 * session, compares configuration checksums and, on a DirectChannel, synchronizes the RTC. Only
 * then does it call the subclass's BackgroundAction. Whatever happens, the finally block closes
 * the channel, and State and the Connected/Terminated events follow the same path.
 */
using GalraDor.TaurusConfigurator.Data.DataTypes;
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Data.Models;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes;
using GalraDor.TaurusConfigurator.Data.Models.NetworkDevices;
using GalraDor.TaurusConfigurator.Data.ViewModels;
using GalraDor.TaurusConfigurator.Data.ViewModels.NetworkDevices;
using GalraDor.TaurusConfigurator.Services.Communication;
using GalraDor.TaurusConfigurator.Services.Communication.Channels;
using GalraDor.TaurusConfigurator.Services.Communication.Channels.DongleUSB;
using GalraDor.TaurusConfigurator.Services.Communication.PCInterface;
using GalraDor.TaurusConfigurator.Services.Communication.PCInterface.Procedures;
using GalraDor.TaurusConfigurator.Services.KnowledgeBase;
using CommonServiceLocator;
using GetText;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;

namespace GalraDor.TaurusConfigurator.Services.Tasks
{
    /// <summary>
    /// Base for long-running device operations: subclasses supply Title and BackgroundAction, and
    /// may override the virtual hooks. Because it derives from Progress&lt;T&gt;, reports sent
    /// through OnReport are posted to the SynchronizationContext captured when the instance is
    /// constructed, so ProgressChanged handlers run there.
    /// </summary>
    public abstract class BackgroundTaskBase : Progress<BackgroundTaskProgress>, IBackgroundTask
    {
        protected readonly SystemViewModel _currentSystem;
        /// <summary>
        /// Passwords of the session the task opened or is about to open. ReopenLastSession and
        /// ReopenCommunicationChannel reuse them after any close/reopen cycle. They stay 0 until
        /// Execute fills them.
        /// </summary>
        private UInt16 _passwordView;
        private UInt16 _passwordEdit;
        /// <summary>
        /// Decides what Execute does when the indirect channel cannot connect with the system
        /// parameters. FailOnMissingConnection rethrows at once. The Ask* modes go on to default
        /// parameters and then the credentials dialog, with AskForChSysAddress and AskForChSysUUID
        /// setting the dialog's address or UUID flag.
        /// </summary>
        protected enum ConnectionMode
        {
            FailOnMissingConnection,
            AskForChSys,
            AskForChSysAddress,
            AskForChSysUUID
        }
        protected ConnectionMode _connectionMode;
        protected readonly NetworkDeviceViewModel _currentDevice;
        protected UInt16 _connectingTimeElapsed;
        /// <summary>
        /// Ticks once a second while a connection attempt is in progress and drives a 0..32
        /// progress bar. It is started only by ReportConnectionAttemptStart.
        /// </summary>
        protected readonly System.Timers.Timer _connectingTimer;
        /// <summary>
        /// Message repeated on every timer tick, so the bar keeps the text of the attempt currently
        /// running.
        /// </summary>
        protected String _connectingMessage;
        protected DebugUtilities _dbgUtils;
        public abstract String Title { get; }
        protected abstract void BackgroundAction();
        public String StartingMessage => CommunicationChannel.StartingMessage;
        /// <summary>
        /// Forwards the interface event to Progress&lt;T&gt;.ProgressChanged, so subscribers
        /// through IBackgroundTask receive the same reports as direct subscribers.
        /// </summary>
        event EventHandler<BackgroundTaskProgress> IBackgroundTask.ProgressChanged
        {
            add { base.ProgressChanged += value; }
            remove { base.ProgressChanged -= value; }
        }
        public virtual Boolean Success => _success;
        /// <summary>
        /// Starts true, and nothing in this class changes it; only subclasses can turn Success
        /// false.
        /// </summary>
        protected Boolean _success = true;
        public TaskState State { get; private set; }
        public event EventHandler Connected;
        /// <summary>
        /// State is set on the calling (pool) thread right away, while the event itself is raised
        /// on the UI thread through the dispatcher.
        /// </summary>
        private void OnConnected()
        {
            State = TaskState.Connected;
            PlatformServices.Dispatcher.InvokeOnUI(() =>
            {
                var e = new EventArgs();
                Connected?.Invoke(this, e);
            });
        }
        public event EventHandler Terminated;
        /// <summary>
        /// Called explicitly before each early return inside Execute's try block, because a return
        /// there also skips the OnTerminated call that follows the try/finally.
        /// </summary>
        private void OnTerminated()
        {
            State = TaskState.Terminated;
            PlatformServices.Dispatcher.InvokeOnUI(() =>
            {
                var e = new EventArgs();
                Terminated?.Invoke(this, e);
            });
        }
        /// <summary>
        /// Cancel signals this source. Only code that reads CancellationToken, such as a subclass's
        /// BackgroundAction, reacts to it.
        /// </summary>
        protected readonly CancellationTokenSource _cts;
        protected readonly DataContextViewModel _dataContext;
        protected readonly IDialogService _dialogService;
        protected readonly FrequencyBand _frequencyBand;
        /// <summary>
        /// When true, error messages get extra detail such as the found subtype, band or device
        /// number.
        /// </summary>
        protected readonly Boolean _internalRelease;
        protected Communication.Channels.Channel CommunicationChannel { get; private set; }
        protected CancellationToken CancellationToken => _cts.Token;

        /// <summary>
        /// The asserts only hold in debug builds. Any mode other than FailOnMissingConnection needs
        /// currentDevice, because the fallback connection stages read its system code, address,
        /// channels and UUID. The data context and the dialog service are resolved through the
        /// service locator rather than passed in.
        /// </summary>
        protected BackgroundTaskBase(Communication.Channels.Channel communicationChannel, IApplicationParameters applicationParams, ConnectionMode connectionMode, SystemViewModel currentSystem = null, NetworkDeviceViewModel currentDevice = null)
        {
            Debug.Assert(communicationChannel != null);
            Debug.Assert(connectionMode == ConnectionMode.FailOnMissingConnection || currentDevice != null);
            _cts = new CancellationTokenSource();
            _connectionMode = connectionMode;
            _currentSystem = currentSystem;
            _currentDevice = currentDevice;
            _frequencyBand = applicationParams.FrequencyBand;
            _internalRelease = applicationParams.InternalRelease;
            _dataContext = ServiceLocator.Current.GetInstance<DataContextViewModel>();
            _dialogService = ServiceLocator.Current.GetInstance<IDialogService>();
            CommunicationChannel = communicationChannel;
            State = TaskState.Idle;
            // 1000 ms interval: each Elapsed tick counts as one second of the connection progress.
            _connectingTimer = new System.Timers.Timer(1000);
            _connectingTimer.Elapsed += ConnectingTimerElapsed;
            _dbgUtils = new DebugUtilities(nameof(BackgroundTaskBase));
        }
        /// <summary>
        /// Runs on a timer thread. Example: the tenth tick reports 10/32 with the current message.
        /// On the 32nd tick it reports 32/32 and stops the timer, even if the attempt is still
        /// running.
        /// </summary>
        private void ConnectingTimerElapsed(Object source, ElapsedEventArgs e)
        {
            ++_connectingTimeElapsed;
            TryReportProgress(_connectingTimeElapsed, 32, _connectingMessage);
            if (_connectingTimeElapsed >= 32)
                _connectingTimer.Stop();

        }
        /// <summary>
        /// Each attempt restarts the bar at 0/32. The first tick comes a second after Start, so
        /// assigning the message after Start still reaches that tick.
        /// </summary>
        protected virtual void ReportConnectionAttemptStart(String connectingMessage)
        {
            TryReportProgress((Int32)0, (Int32)32, connectingMessage);
            _connectingTimeElapsed = 0;
            _connectingTimer.Start();
            _connectingMessage = connectingMessage;
        }
        protected virtual void ReportConnectionAttemptStop()
        {
            _connectingTimer.Stop();
        }
        /// <summary>
        /// Returns false only when the device has last-modification data, that data does not come
        /// from a factory reset, and the system has a stored checksum that differs from it. Missing
        /// data on either side leaves the result true. For BridgeMCU coordinators it also copies
        /// the device's maintenance-mode flag into the project.
        /// </summary>
        protected virtual Boolean CheckLastModifications()
        {
            var sw = new Stopwatch();
            StartAndTimestamp(nameof(CheckLastModifications), sw);
            var result = true;
            var lmod = CommunicationChannel.TryReadLastModificationData();
            if (lmod != null && lmod.LastEditSource != SystemEditSource.FactoryReset)
            {
                if (_currentSystem.LastChecksum != null && _currentSystem.LastChecksum.Value != lmod.ConfigurationChecksum)
                {
                    result = false;
                }

            }
            StopAndTimestamp(nameof(CheckLastModifications), sw);
            // The debug strings are built independently of result. Example: stored 0x1A2B vs
            // device 0x1A2C gives NOT EQUALS and false. But with no stored checksum, "0x...." vs
            // "0x1A2C" also prints NOT EQUALS while result stays true.
            var syschecksum = "0x....";
            if (_currentSystem.LastChecksum != null)
            {
                syschecksum = string.Format("0x{0:X}", _currentSystem.LastChecksum.Value);
            }
            var confchecksum = "0x....";
            if (lmod != null)
            {
                confchecksum = string.Format("0x{0:X}", lmod.ConfigurationChecksum);
            }
            var checksumComparision = syschecksum.Equals(confchecksum) ? "EQUALS" : "NOT EQUALS!";
            Debug.WriteLine("CheckLastModifications(): LAST_CHECKSUM={0}, CONFIGURATION_CHECKSUM={1} -> {2}", syschecksum, confchecksum, checksumComparision);

            // The coordinator comes from the task's own device when that device is one, and
            // otherwise from the data context for the current system.
            var coordinator = _currentDevice as CoordinatorViewModel;
            if (coordinator == null)
            {
                coordinator = _dataContext.GetCoordinator(_currentSystem);
            }
            if (DeviceIdentifierHelper.IsCoordinator_BridgeMCU(coordinator.Identifier))
            {
                //look if the maintenance mode flag is set on the connected device and properly update it
                var device = CommunicationChannel.ReadTableRow(Data.Models.DataTypes.TableID.C_CNFG_NETW_DEV, ((UInt16)0));
                var propstable = CommunicationChannel.ReadTableRow(Data.Models.DataTypes.TableID.C_CNFG_NETW_DEV_PROPS, ((UInt16)0));
                var devicemodel = NetworkDeviceModelHelper.CreateInstance((UInt16)0, device, propstable);
                if (devicemodel != null)
                {
                    var connnectedDevice = NetworkDeviceViewModelHelper.CreateDevice(_currentSystem, devicemodel);
                    var currentProperties = coordinator.Properties as BridgeMCUCoordinatorPropertiesViewModel;
                    
                    var connectedProperties = connnectedDevice.Properties as BridgeMCUCoordinatorPropertiesViewModel;
                    if (currentProperties != null && connectedProperties != null)
                    {
                        if (currentProperties.MaintenanceModeActive != connectedProperties.MaintenanceModeActive)
                        {
                            // Only on a difference: the project's view model and the data context
                            // update are changed on the UI thread, and the project's flag takes
                            // the value read from the device.
                            PlatformServices.Dispatcher.InvokeOnUI(() =>
                            {
                                currentProperties.MaintenanceModeActive = connectedProperties.MaintenanceModeActive;
                                _dataContext.UpdateNetworkDevice(coordinator, true, false);
                            });
                        }
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// Default returns false, so Execute falls back to the current system's passwords or, with
        /// no system, to the credentials dialog. An override that returns true has its out values
        /// used for OpenSession.
        /// </summary>
        protected virtual bool GetCustomPasswords(out UInt16 passwordView, out UInt16 passwordEdit)
        {
            passwordView = 0;
            passwordEdit = 0;
            return false;
        }
        /// <summary>
        /// Runs after the connection and before any session is opened. Returning false ends the
        /// task through OnTerminated without running BackgroundAction.
        /// </summary>
        protected virtual Boolean ExecutePreliminaryAction()
        {
            return true;
        }
        protected virtual void OnError(String message)
        {
            _dialogService.ShowError(message);
        }
        protected virtual void OnAbort(String message)
        {
        }
        /// <summary>
        /// Closes in reverse order of opening: the session first while the link is still up, then
        /// the indirect radio link, then the channel. Pass false when no session should be closed.
        /// </summary>
        protected void CloseCommunicationChannel(Boolean closeSession = true)
        {
            var sw = new Stopwatch();
            StartAndTimestamp(nameof(CloseCommunicationChannel), sw);

            var idc = CommunicationChannel as IndirectChannel;
            if (closeSession)
            {
                CommunicationChannel.CloseSession();
            }
            idc?.Disconnect();
            CommunicationChannel.Close();

            StopAndTimestamp(nameof(CloseCommunicationChannel), sw);
        }
        /// <summary>
        /// Mirrors CloseCommunicationChannel in opening order: channel, connection check, radio
        /// link, then the session with the stored passwords. It throws IOException when the check
        /// fails, so a caller's dialog round-trip can end the task.
        /// </summary>
        protected void ReopenCommunicationChannel()
        {
            var sw = new Stopwatch();
            StartAndTimestamp(nameof(ReopenCommunicationChannel), sw);

            var idc = CommunicationChannel as IndirectChannel;
            CommunicationChannel.Open();
            if (!CommunicationChannel.CheckConnection())
            {
                throw new IOException(GettextHelper.Catalog.GetString("Could not connect to network device on '{0}'", CommunicationChannel.GetType().Name));
            }
            idc?.Connect();
            ReopenLastSession();
            StopAndTimestamp(nameof(ReopenCommunicationChannel), sw);
        }
        /// <summary>
        /// Returns true only when it reconnected. That happens when the endpoint's channel pair or
        /// system code differs from the current device's system; for example, endpoint channels
        /// A=3/B=7 against system A=3/B=8 trigger it. It then closes, blocks this thread for 5
        /// seconds, points the endpoint at the system's code and channels, and reopens. Direct
        /// channels always return false.
        /// </summary>
        protected Boolean CheckReopenCommunicationChannel(ProgressContext progressContext = null)
        {
            var sw = new Stopwatch();
            StartAndTimestamp(nameof(CheckReopenCommunicationChannel), sw);

            Boolean result = false;
            var idc = CommunicationChannel as IndirectChannel;
            if (idc != null)
            {
                var epconf = idc.GetEndpointSettings();
                if (!(epconf.ChannelA == _currentDevice.System.NetworkChannelA && epconf.ChannelB == _currentDevice.System.NetworkChannelB) ||
                    epconf.SystemCode != _currentDevice.System.SystemCode)
                {
                    CloseCommunicationChannel();
                    var message = GettextHelper.Catalog.GetString("Waiting coordinator to apply new configuration...");
                    if (progressContext != null)
                    {
                        progressContext.ProgressMessage = message;
                    }
                    _dbgUtils.PrintInfo("GUI: " + message);
                    Task.Delay(5000).Wait();
                    result = true;
                    message = GettextHelper.Catalog.GetString("Connecting to coordinator...");
                    if (progressContext != null)
                    {
                        progressContext.ProgressMessage = message;
                    }
                    _dbgUtils.PrintInfo("GUI: " + message);
                    // The second argument takes the position of the device number (see the
                    // user-parameter attempt in Execute); 1 is also the value the
                    // default-parameter path uses for a coordinator.
                    idc.ChangeConnectionData(_currentDevice.System.SystemCode, 1, _currentDevice.System.NetworkChannelA, _currentDevice.System.NetworkChannelB);
                    ReopenCommunicationChannel();
                }
            }
            StopAndTimestamp(nameof(CheckReopenCommunicationChannel), sw);
            return result;
        }
        private void EnsureAllowedNetworkDeviceType(DeviceIdentifier identifier)
        {
            // Only identifiers listed for this OEM variant and release type are accepted. Internal
            // builds add the found subtype to the message.
            // The unrestricted list passes the BridgeMCU coordinators that the maintenance tasks
            // are written for, as well as the other coordinators.
            var l_availableTypes = DeviceIdentifierHelper.GetAvailableNetworkDeviceIdentifiers(OEMVariant.Unrestricted, _internalRelease);
            if (!l_availableTypes.Contains(identifier))
            {
                var message = GettextHelper.Catalog.GetString("Invalid network device");
                if (_internalRelease)
                {
                    message = GettextHelper.Catalog.GetString("{0}: found subtype {1}", message, DeviceIdentifierHelper.GetDeviceSubtype_Operational(identifier));
                }
                // Thrown inside Execute, this reaches the general catch, which shows ex.Message
                // through OnError.
                throw new InvalidOperationException(message);
            }
        }
        protected Boolean HasBug(FirmwareBug bug)
        {
            // Reads identification from the connected device itself, unlike the overloads below,
            // which use the data stored in a view model's Model.
            var idata = CommunicationChannel.ReadIdentificationData();
            return FirmwareBugHelper.HasBug(idata, bug);
        }
        protected Boolean HasBug(NetworkDeviceViewModel device, FirmwareBug bug)
        {
            var idata = new IdentificationData(device.Model);
            return FirmwareBugHelper.HasBug(idata, bug);
        }
        /// <summary>
        /// True as soon as any device has the bug; an empty sequence gives false.
        /// </summary>
        protected Boolean HasBug(IEnumerable<NetworkDeviceViewModel> devices, FirmwareBug bug)
        {
            foreach (var device in devices)
            {
                if (HasBug(device, bug)) return true;
            }
            return false;
        }
        /// <summary>
        /// Awaiting returns after the whole run, including the finally block. Errors are reported
        /// through OnError rather than thrown to the caller.
        /// </summary>
        public async Task Execute()
        {
            var taskWatch = new Stopwatch();
            var actionWatch = new Stopwatch();
            StartAndTimestamp(nameof(Execute), taskWatch);
            await Task.Run(() =>
            {
                // A pool thread keeps the name an earlier task gave it, and a name can be set once.
                if (Thread.CurrentThread.Name == null)
                    Thread.CurrentThread.Name = GettextHelper.Catalog.GetString("BackgroundTask: {0}", Title);
                // When set, the finally block skips closing the session and the radio link and
                // only closes the channel. Only the ChannelException and TimeoutException handlers
                // set it.
                Boolean abort = false;
                var idc = CommunicationChannel as IndirectChannel;
                try
                {
                    // Only the dongle path shows this 0/10 step; direct channels open without a
                    // progress report.
                    if (idc != null)
                    {
                        TryReportProgress((Int32)0, (Int32)10, GettextHelper.Catalog.GetString("Connecting with interface Dongle..."));
                    }
                    CommunicationChannel.Open();

                    var connSucceeded = CommunicationChannel.CheckConnection();
                    if (!connSucceeded)
                    {
                        throw new IOException(GettextHelper.Catalog.GetString("Could not connect to network device on '{0}'", CommunicationChannel.GetType().Name));
                    }
                    // Identification is checked right after opening and again after the radio link
                    // connects, so both the device reached directly and the remote one are
                    // validated.
                    var idata = CommunicationChannel.ReadIdentificationData();
                    if (DeviceIdentifierHelper.IsNetworkDevice(idata.Identifier))
                    {
                        EnsureAllowedNetworkDeviceType(idata.Identifier);
                    }
                    Boolean foundconn = false;
                    if (idc != null)
                    {
                        ReportConnectionAttemptStart(GettextHelper.Catalog.GetString("Connecting with system parameters..."));
                        try
                        {
                            idc.Connect();
                            foundconn = true;
                            idata = CommunicationChannel.ReadIdentificationData();
                            if (DeviceIdentifierHelper.IsNetworkDevice(idata.Identifier))
                            {
                                EnsureAllowedNetworkDeviceType(idata.Identifier);
                            }
                        }
                        catch (ChannelException ce)
                        {
                            _dbgUtils.PrintInfo("Cannot connect with system params (" + ce.Message + ")");
                            // For FailOnMissingConnection the failure goes to the ChannelException
                            // handler below. The timer is stopped here because the stop after this
                            // try block would be skipped.
                            if (_connectionMode == ConnectionMode.FailOnMissingConnection)
                            {
                                _dbgUtils.PrintInfo("Failing on ConnectionMode.FailOnMissingConnection");
                                ReportConnectionAttemptStop();
                                throw ce;
                            }
                        }
                        ReportConnectionAttemptStop();
                        // Without a current device there are no parameters to fall back on, so
                        // foundconn stays false and the task stops further down.
                        if (foundconn == false && _currentDevice != null) //This connection is valid in case the task is opening a system. In that case the device is not available (we're supossed to open the system first). Default parameter need to be loaded instead.
                        {
                            ReportConnectionAttemptStart(GettextHelper.Catalog.GetString("Connecting using default radio parameters..."));
                            try
                            {

                                // Passed where the device number goes, as in the user-parameter
                                // attempt below: 1 when the task targets a coordinator, 2 for any
                                // other device.
                                byte lbdt = (byte)((_currentDevice is CoordinatorViewModel) ? 1 : 2);
                                _dbgUtils.PrintInfo("Cannot connect with system params... Let's try default params");
                                // The system code literal and the band's default channel pair form
                                // the default-parameter attempt. A ChannelException here is only
                                // logged, so the flow moves on to asking the user.
                                idc.ChangeConnectionData((Byte)37, lbdt, _frequencyBand.GetDefaultNetworkChannelA(), _frequencyBand.GetDefaultNetworkChannelB());
                                idc.Connect();
                                _dbgUtils.PrintInfo("Connected with default params");
                                foundconn = true;
                            }
                            catch (ChannelException ce)
                            {
                                _dbgUtils.PrintInfo("Cannot connect with default params (" + ce.Message + "). Let's ask params");
                            }
                            ReportConnectionAttemptStop();
                            if (!foundconn)
                            {
                                _dbgUtils.PrintInfo("Cannot connect with system params... Let's ask params");
                                var id = _currentDevice.System.SystemCode;
                                var addr = _currentDevice.Address.DeviceNumber;
                                var chnA = _currentDevice.System.NetworkChannelA;
                                var chnB = _currentDevice.System.NetworkChannelB;
                                var uuidstr = _currentDevice.UniqueIDString;
                                bool askAddress = false, askUUID = false;
                                // AskForChSys, and any mode not listed, leaves both flags false.
                                switch (_connectionMode)
                                {
                                    case ConnectionMode.AskForChSysAddress:
                                        askAddress = true;
                                        askUUID = false;
                                        break;
                                    case ConnectionMode.AskForChSysUUID:
                                        askAddress = false;
                                        askUUID = true;
                                        break;
                                }
                                // The dialog is pre-filled with the device's current values, and
                                // its outputs overwrite the same locals that feed the next
                                // ChangeConnectionData.
                                var result = _dialogService.ShowEnterNetworkDeviceRemoteCredentialsDialog(id, uuidstr, addr, chnA, chnB, askAddress, askUUID, out id, out uuidstr, out addr, out chnA, out chnB);
                                // Cancelling shows "Operation cancelled" as an error and
                                // terminates. The return is still inside try, so the finally block
                                // closes the channel.
                                if (!result)
                                {
                                    OnError(GettextHelper.Catalog.GetString("Operation cancelled"));
                                    OnTerminated();
                                    return;
                                }
                                ReportConnectionAttemptStart(GettextHelper.Catalog.GetString("Connecting using user radio parameters..."));
                                try
                                {
                                    idc.ChangeConnectionData(id, addr, chnA, chnB);
                                    idc.Connect();
                                    _dbgUtils.PrintInfo("Connected with user params");
                                    foundconn = true;
                                }
                                catch (ChannelException ce)
                                {
                                    _dbgUtils.PrintInfo("Cannot connect even with user params (" + ce.Message + ")");
                                    ReportConnectionAttemptStop();
                                    throw ce;
                                }
                                ReportConnectionAttemptStop();
                            }
                        }
                    }
                    else
                    {
                        // A direct channel counts as connected once CheckConnection above has
                        // passed.
                        foundconn = true;
                    }
                    if (foundconn)
                    {
                        OnConnected();
                    }
                    else
                    {
                        _dbgUtils.PrintInfo("Cannot connect. Abort");
                        // This return skips the OnTerminated after the finally block; only the
                        // channel close in the finally block runs.
                        return;
                    }

                    StartAndTimestamp(nameof(ExecutePreliminaryAction), actionWatch);
                    var complete = ExecutePreliminaryAction();
                    StopAndTimestamp(nameof(ExecutePreliminaryAction), actionWatch);

                    if (!complete)
                    {
                        OnTerminated();
                        return;
                    }
                    // Password source order: subclass override, then the current system's
                    // passwords, then the credentials dialog. The dialog's out parameters write
                    // straight into the fields that ReopenCommunicationChannel passes to
                    // OpenSession.
                    if (GetCustomPasswords(out _passwordView, out _passwordEdit))
                    {
                        CommunicationChannel.OpenSession(_passwordView, _passwordEdit);
                    }
                    else if (_currentSystem != null)
                    {
                        _passwordView = _currentSystem.PasswordView;
                        _passwordEdit = _currentSystem.PasswordEdit;
                        CommunicationChannel.OpenSession(_passwordView, _passwordEdit);
                    }
                    else
                    {
                        // The channel stays closed while the modal dialog is open and is reopened
                        // with the entered passwords.
                        CloseCommunicationChannel();
                        if (_dialogService.ShowEnterNetworkDeviceCredentialsDialog(out _passwordView, out _passwordEdit))
                        {
                            ReopenCommunicationChannel();
                        }
                        else
                        {
                            OnTerminated();
                            return;
                        }
                    }
                    // On a checksum mismatch the channel is closed during the question. Answering
                    // Yes reopens it with the same session passwords and continues.
                    complete = CheckLastModifications();
                    if (!complete)
                    {
                        CloseCommunicationChannel();
                        var message = GettextHelper.Catalog.GetString("The current configuration in the coordinator device was NOT programmed with this project.\nTo align the project you must select NO and perform an acquire system operation (Edit systems window). Selecting YES the current operation will be completed but the project will be NOT aligned with the real system configuration (NOT RECOMMENDED).");
                        if (!_dialogService.AskQuestion(message, buttons: DialogButtons.YesNo, image: DialogImage.Exclamation))
                        {
                            OnAbort(GettextHelper.Catalog.GetString("Operation cancelled"));
                            OnTerminated();
                            return;
                        }
                        ReopenCommunicationChannel();
                    }
                    var isdc = CommunicationChannel is Communication.Channels.DirectChannel;
                    if (isdc)
                    {
                        // idata here is the one read right after opening, since the direct path
                        // never reads it again. SafeEscape network devices get false and all
                        // others true.
                        var syncrtc = !DeviceIdentifierHelper.IsNetworkDevice_SafeEscape(idata.Identifier);
                        CommunicationChannel.SynchronizeRTC(syncrtc);
                    }
                    StartAndTimestamp(nameof(BackgroundAction), actionWatch);
                    BackgroundAction();
                    StopAndTimestamp(nameof(BackgroundAction), actionWatch);

                }
                catch (AuthorizationException)
                {
                    OnError(GettextHelper.Catalog.GetString("Invalid passwords"));
                }
                catch (ChannelException ce)
                {
                    var message = GettextHelper.Catalog.GetString("Communication error");
                    // Non-generic channel errors show the channel's own message; generic ones show
                    // only "Communication error".
                    if (ce.ExceptionType != ChannelExceptionType.Generic)
                    {
                        message = GettextHelper.Catalog.GetString("{0}", ce.Message);
                    }
                    OnError(message);
                    abort = true;
                }
                catch (TimeoutException)
                {
                    var message = GettextHelper.Catalog.GetString("Communication timeout");
                    // On the USB dongle the timeout message gets a hint to reconnect the cable.
                    if (CommunicationChannel is DongleUSBChannel)
                    {
                        message = GettextHelper.Catalog.GetString("{0}: please try to disconnect and reconnect the USB cable from dongle leaving the onboard switchin ON position", message);
                    }
                    OnError(message);
                    abort = true;
                }
                catch (Exception ex)
                {
                    _dbgUtils.PrintError("BackgroundTaskBase ex:" + ex.Message);
                    _dbgUtils.PrintError("BackgroundTaskBase stack:" + ex.StackTrace);
                    OnError(ex.Message);
                }
                finally
                {
                    // An exception from CloseSession or Disconnect is only logged, so Close still
                    // runs and the channel does not stay open.
                    if (CommunicationChannel != null && CommunicationChannel.IsOpen)
                    {
                        if (!abort)
                        {
                            try
                            {
                                CommunicationChannel.CloseSession();
                                idc?.Disconnect();
                            }
                            catch (Exception ex)
                            {
                                _dbgUtils.PrintInfo("Closing channel exception: " + ex.Message);
                            }
                        }
                        CommunicationChannel.Close();
                    }
                }
                // Reached after normal completion or after any caught exception, but not after the
                // early returns inside try.
                OnTerminated();
            });
            StopAndTimestamp(nameof(Execute), taskWatch);
        }
        /// <summary>
        /// The base Execute never reads the token; cancelling affects only code that checks
        /// CancellationToken.
        /// </summary>
        public void Cancel()
        {
            if (_cts != null)
            {
                _cts.Cancel();
            }
        }
        /// <summary>
        /// Uses the passwords stored by Execute; before that both are 0.
        /// </summary>
        public void ReopenLastSession() => CommunicationChannel.OpenSession(_passwordView, _passwordEdit);
        /// <summary>
        /// Redundant devices are re-read through the redundancy variant before the checks. Band is
        /// checked first, then the device number unless checkDeviceNumber is false. Example:
        /// requiredNumber 5 and a device reporting 3 throws "Invalid network device", and internal
        /// builds append "found #3, required #5".
        /// </summary>
        protected IdentificationData CheckIdentificationData(byte requiredNumber, bool checkDeviceNumber = true)
        {
            var idata = CommunicationChannel.ReadIdentificationData();
            if (DeviceIdentifierHelper.IsRedundantNetworkDevice(idata.Identifier))
            {
                idata = CommunicationChannel.ReadIdentificationData_Redundancy();
            }
            if (idata.FrequencyBand != _frequencyBand)
            {
                var message = GettextHelper.Catalog.GetString("Invalid frequency band");
                if (_internalRelease)
                    message = GettextHelper.Catalog.GetString("{0}: found {1}, required {2}", message, idata.FrequencyBand.GetString(true), _frequencyBand.GetString(true));

                throw new InvalidOperationException(message);
            }
            if (checkDeviceNumber && idata.Number != requiredNumber)
            {
                var message = GettextHelper.Catalog.GetString("Invalid network device");
                if (_internalRelease)
                    message = GettextHelper.Catalog.GetString("{0}: found #{1}, required #{2}", message, idata.Number, requiredNumber);

                throw new InvalidOperationException(message);
            }
            return idata;
        }
        /// <summary>
        /// The same band check as CheckIdentificationData, but with no redundancy re-read and no
        /// number check.
        /// </summary>
        protected IdentificationData CheckFrequencyBand()
        {
            var idata = CommunicationChannel.ReadIdentificationData();
            if (idata.FrequencyBand != _frequencyBand)
            {
                var message = GettextHelper.Catalog.GetString("Invalid frequency band");
                if (_internalRelease)
                    message = GettextHelper.Catalog.GetString("{0}: found {1}, required {2}", message, idata.FrequencyBand.GetString(true), _frequencyBand.GetString(true));

                throw new InvalidOperationException(message);
            }
            return idata;
        }
        /// <summary>
        /// Logs, then posts the report to the captured context. With a null message the log line is
        /// just " (0/32)".
        /// </summary>
        protected void TryReportProgress(Int32 current, Int32 maximum, String message = null)
        {
            _dbgUtils.PrintInfo(message + " (" + current.ToString() + "/" + maximum.ToString() + ")");
            BackgroundTaskProgress progress = new BackgroundTaskProgress(current, maximum, message);
            OnReport(progress);
        }
        /// <summary>
        /// Aborts whatever procedure the device reports as running. For a coordinator the user is
        /// warned first, with the channel closed during the warning and reopened before the abort.
        /// Internal builds name the last procedure. Other devices are aborted without any message.
        /// </summary>
        protected void AbortOtherProcedures()
        {
            var sw = new Stopwatch();
            StartAndTimestamp(nameof(AbortOtherProcedures), sw);

            var state = CommunicationChannel.GetProcedureState();
            if (state.State != ProcedureState.None)
            {
                if (_currentDevice is CoordinatorViewModel)
                {
                    String message;
                    if (_internalRelease)
                    {
                        var description = ProcedureIDHelper.GetDescription(state.LastID);
                        message = GettextHelper.Catalog.GetString("A operation in progress on the traslator ('{0}') has been aborted.\nPlease rerun it to not compromise the system integrity.", description);
                    }
                    else
                    {
                        message = GettextHelper.Catalog.GetString("A operation in progress on the traslator has been aborted.\nPlease rerun it to not compromise the system integrity.");
                    }
                    CloseCommunicationChannel();
                    _dialogService.ShowWarning(message);
                    ReopenCommunicationChannel();
                }
                CommunicationChannel.AbortProcedure();
            }
            StopAndTimestamp(nameof(AbortOtherProcedures), sw);
        }

        /// <summary>
        /// Restart zeroes the elapsed time, so one stopwatch can time several phases in turn, as
        /// actionWatch does for the preliminary action and then BackgroundAction.
        /// </summary>
        protected void StartAndTimestamp(String methodName, Stopwatch stopwatch)
        {
            _dbgUtils.PrintInfo("Stopwatch: " + Title + "." + methodName + "(): started");
            stopwatch.Restart();
        }
        protected void StopAndTimestamp(String methodName, Stopwatch stopwatch)
        {
            stopwatch.Stop();
            _dbgUtils.PrintInfo("Stopwatch: " + Title + "." + methodName + "(): " + stopwatch.ElapsedMilliseconds.ToString() + " ms");
        }
    }
}
