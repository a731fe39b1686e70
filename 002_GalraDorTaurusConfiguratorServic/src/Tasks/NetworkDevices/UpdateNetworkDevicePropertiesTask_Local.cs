/*
 * Programs one network device directly over the local connection, including its configuration.
 * Constructor flags choose how the connection is set up: whether to ask for system parameters only
 * or also an address, whether to use a password derived from the device's unique ID, and whether
 * to skip the last-modifications consistency check. After programming, the task may wait out a
 * firmware timing issue and may reset the device. It then clears the device's NeedProgramming and
 * ConnectWithPasspartout flags on the UI thread.
 */
using GalraDor.TaurusConfigurator.Data.DataTypes;
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Data.ViewModels;
using GalraDor.TaurusConfigurator.Data.ViewModels.NetworkDevices;
using GalraDor.TaurusConfigurator.Services.Communication.Channels;
using GalraDor.TaurusConfigurator.Services.Communication.PCInterface;
using GalraDor.TaurusConfigurator.Services.KnowledgeBase;
using GalraDor.TaurusConfigurator.Services.Utilities;
using System.Diagnostics;
using System.Threading.Tasks;

namespace GalraDor.TaurusConfigurator.Services.Tasks.NetworkDevices
{
    /// <summary>
    /// This class is responsible to execute the background process to update network device data by local procedure.
    /// </summary>
    public class UpdateNetworkDevicePropertiesTask_Local : TableEditorTaskBase
    {
        private readonly NetworkDeviceViewModel _device;
        private readonly bool _checkDeviceNumber;
        private readonly bool _reset;
        private readonly bool _ignoreConsistencyCheck;
        private readonly bool _connectWithPasspartout;


        //=================================================================================================== PROPERTIES

        /// <summary>
        /// Returns a displayable string with the name of this task.
        /// </summary>
        public override string Title => Localization._("Updating network device properties (local)...");


        //========================================================================================= PUBLIC METHODS

        /// <summary>
        /// This constructor is used to update network device data.
        /// </summary>
        public UpdateNetworkDevicePropertiesTask_Local(NetworkDeviceViewModel device, Channel communicationChannel, IApplicationParameters applicationParams,
                                                       bool connectOnlyWithSystemParams, bool reset, bool ignoreConsistencyCheck, bool connectWithPasspartout) :
            base(communicationChannel, applicationParams, ConnectionMode.FailOnMissingConnection, device.System, device)
        {
            Debug.Assert(device != null);

            // The connection mode is overridden only when the caller does not limit the connection
            // to system parameters. ExpanderNumber 1 gets AskForChSys and any other number gets
            // AskForChSysAddress; otherwise the base's FailOnMissingConnection stays.
            if (!connectOnlyWithSystemParams)
            {
                _connectionMode = (device.ExpanderNumber == 1 ? ConnectionMode.AskForChSys : ConnectionMode.AskForChSysAddress);
            }
            _device = device;
            _success = false;
            _reset = reset;
            _ignoreConsistencyCheck = ignoreConsistencyCheck;
            _connectWithPasspartout = connectWithPasspartout;
            // Connecting with system parameters only is the same condition that turns on
            // identification validation in BackgroundAction.
            _checkDeviceNumber = connectOnlyWithSystemParams;
            _dbgUtils = new DebugUtilities("UpdateNetworkDevicePropertiesTask_Local");
        }

        protected override bool CheckLastModifications()
        {
            // With the flag set, the base check is skipped entirely and the task always continues.
            if (_ignoreConsistencyCheck)
            {
                return true;
            }
            else
            {
                return base.CheckLastModifications();
            }
        }

        protected override bool ExecutePreliminaryAction()
        {
            return base.ExecutePreliminaryAction();
        }

        protected override bool GetCustomPasswords(out ushort passwordView, out ushort passwordEdit)
        {
            // Both passwords are set to the value derived from the unique ID, but only if the
            // device has a unique ID and this was requested. Otherwise the base decides the
            // passwords.
            if (_device.HasUniqueID && _connectWithPasspartout)
            {
                ushort passpartout = UniqueIDHelper.GetPasspartout(_device.UniqueID);
                passwordView = passpartout;
                passwordEdit = passpartout;
                return true;
            }
            else
            {
                return base.GetCustomPasswords(out passwordView, out passwordEdit);
            }
        }

        protected override void BackgroundAction()
        {
            const int maxProgress = 3;

            TryReportProgress(1, maxProgress, Localization._("Checking identification data..."));
            // The second argument is the connect-only-with-system-parameters flag, so identity
            // validation happens only in that mode.
            IdentificationData coordinatorIdentificationData = CheckIdentificationData(_device.ExpanderNumber.Value, _checkDeviceNumber);
            AbortOtherProcedures();

            TryReportProgress(2, maxProgress, Localization._("Programming network device data..."));
            ProgramLocalNetworkDevice(_device, coordinatorIdentificationData, programConfiguration: true);

            // The bug check covers all network devices of the current system, not only this one.
            // When it matches, the task waits three times 10 seconds, with two connection checks
            // in between.
            if (HasBug(_dataContext.GetNetworkDevices(_currentSystem), FirmwareBug.Bug_202004xx_SynchronizationTiming))
            {
                // Temporary timeouts to allow devices to reset.
                Task.Delay(10000).Wait();
                CommunicationChannel.CheckConnection(); // Some firmware needs a trigger after the network sync.
                Task.Delay(10000).Wait();
                CommunicationChannel.CheckConnection(); // Some firmware needs a trigger after the network sync.
                Task.Delay(10000).Wait();
            }

            // The optional reset comes after programming and after any timing waits.
            if (_reset)
            {
                CommunicationChannel.Reset();
            }

            // The passpartout request applies to a single connection, so the flag is cleared
            // together with NeedProgramming once programming has succeeded.
            PlatformServices.Dispatcher.InvokeOnUI(() => {
                _device.NeedProgramming = false;
                _device.ConnectWithPasspartout = false;
                _dataContext.UpdateNetworkDevice(_device, refresh: true, notify: true);
            });

            _success = true;
        }
    }
}
