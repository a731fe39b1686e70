/*
 * Runs a background task that writes one network device's properties to the hardware over a local
 * connection, and then marks that device as no longer needing programming. The constructor flags
 * choose how the connection is requested, whether the consistency check is skipped, whether
 * passpartout passwords derived from the device's unique ID are used, and whether the channel is
 * reset afterwards. BackgroundAction checks identification data, stops other procedures, programs
 * the device, waits out a known firmware timing issue when needed, and finally updates the data
 * context on the UI thread.
 */
using System.Diagnostics;
using System.Threading.Tasks;
using GalraDor.TaurusConfigurator.Data.ViewModels;
using GalraDor.TaurusConfigurator.Data.DataTypes;
using GalraDor.TaurusConfigurator.Services.Communication.Channels;
using GalraDor.TaurusConfigurator.Services.Communication.PCInterface;
using GalraDor.TaurusConfigurator.Services.KnowledgeBase;


namespace GalraDor.TaurusConfigurator.Services.Tasks.NetworkDevices
{
    public class UpdateNetworkDevicePropertiesTask_Local : TableEditorTaskBase
    {
        private readonly NetworkDeviceViewModel _device;
        private readonly bool _checkDeviceNumber;
        private readonly bool _reset;
        private readonly bool _ignoreConsistencyCheck;
        private readonly bool _connectWithPasspartout;
        
        
        public override string Title { get { return GettextHelper.Catalog.GetString("Updating network device properties (local)..."); } }
        
        
        public UpdateNetworkDevicePropertiesTask_Local(NetworkDeviceViewModel device, Channel communicationChannel, IApplicationParameters applicationParams, bool connectOnlyWithSystemParams, bool reset, bool ignoreConsistencyCheck, bool connectWithPasspartout)
            : base (communicationChannel, applicationParams, ConnectionMode.FailOnMissingConnection, device.System, device)
        {
            Debug.Assert(device != null);
            
            // With connectOnlyWithSystemParams true the base mode FailOnMissingConnection is kept;
            // otherwise expander number 1 asks for AskForChSys and any other number for
            // AskForChSysAddress, which also asks for the address.
            if (!connectOnlyWithSystemParams)
            {
                if (device.ExpanderNumber == 1)
                {
                    _connectionMode = ConnectionMode.AskForChSys;
                }
                else
                {
                    _connectionMode = ConnectionMode.AskForChSysAddress;
                }
            }
            
            _device = device;
            _success = false;
            
            _reset = reset;
            _ignoreConsistencyCheck = ignoreConsistencyCheck;
            _connectWithPasspartout = connectWithPasspartout;
            
            // The device-number check in CheckIdentificationData is enabled only when connecting
            // with system parameters alone.
            _checkDeviceNumber = connectOnlyWithSystemParams;
            
            _dbgUtils = new DebugUtilities("UpdateNetworkDevicePropertiesTask_Local");
        }
        
        
        protected override bool CheckLastModifications()
        {
            // When ignoreConsistencyCheck was passed, the base check of the last modifications is
            // bypassed and treated as passed.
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
            // Both passwords are set to the same passpartout value, and only when the device has a
            // unique ID and passpartout was requested; otherwise the base class decides.
            if (_device.HasUniqueID && _connectWithPasspartout)
            {
                passwordView = UniqueIDHelper.GetPasspartout(_device.UniqueID);
                passwordEdit = passwordView;
                return true;
            }
            else
            {
                return base.GetCustomPasswords(out passwordView, out passwordEdit);
            }
        }
        
        
        protected override void BackgroundAction()
        {
            // Progress is reported as steps 1 and 2 of 3.
            var progressCount = 3;
            
            
            TryReportProgress(1, progressCount, GettextHelper.Catalog.GetString("Checking identification data..."));
            var identificationData = CheckIdentificationData(_device.ExpanderNumber.Value, _checkDeviceNumber);
            
            AbortOtherProcedures();      // After this command, no other procedures should be in execution.
            TrySetRedundancyAlignmentRequired(_device);
            
            
            TryReportProgress(2, progressCount, GettextHelper.Catalog.GetString("Programming network device data..."));
            ProgramLocalNetworkDevice(_device, identificationData, updateLastModifications: true);
            var networkDevices = _dataContext.GetNetworkDevices(_currentSystem);
            // If any device in the current system has the Bug_202004xx_SynchronizationTiming
            // issue, the task waits about 30 seconds in total, checking the connection twice
            // between the 10-second delays.
            if (HasBug(networkDevices, FirmwareBug.Bug_202004xx_SynchronizationTiming))
            {
                Task.Delay(10000).Wait();
                    CommunicationChannel.CheckConnection();
                    Task.Delay(10000).Wait();
                    CommunicationChannel.CheckConnection();
                Task.Delay(10000).Wait();
            }
            
            
            if (_reset)
            {
                CommunicationChannel.Reset();
            }
            
            
            // The flags are cleared and the data context is updated on the UI thread, after
            // programming and the optional reset.
            PlatformServices.Dispatcher.InvokeOnUI(() =>
            {
                _device.Properties.NeedProgramming = false;
                _device.Properties.ConnectWithPasspartout = false;
                _dataContext.UpdateNetworkDevice(_device, true, true);
            });
            
            // Reached only if every step above returned without throwing; otherwise _success stays
            // false, as set in the constructor.
            _success = true;
        }
    }
}
