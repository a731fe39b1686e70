/*
 * Links one child device into its network in a background job, in one of four modes. The mode
 * chooses between the Link and RemoteLink procedures and whether the device is woken up or the
 * user must move a dip-switch. BackgroundAction checks identification, rewrites the child tables
 * on the coordinator and starts the procedure, relaying its state messages as progress. On
 * success, it reads the device's index and details rows back into the view model. A finally block
 * always records last modifications and returns the channel to operating state. The new unique ID
 * is compared with the one held before linking and with every other child device, and mismatches
 * are shown as warnings.
 */
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Data.Models;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes;
using GalraDor.TaurusConfigurator.Data.ViewModels;
using GalraDor.TaurusConfigurator.Data.ViewModels.NetworkDevices;
using GalraDor.TaurusConfigurator.Services.Communication.PCInterface.Procedures;
using GalraDor.TaurusConfigurator.Services.Communication.PCInterface.Procedures.Link;
using GalraDor.TaurusConfigurator.Services.Communication.PCInterface.Procedures.RemoteLink;
using GalaSoft.MvvmLight.Threading;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;

namespace GalraDor.TaurusConfigurator.Services.Tasks.ChildDevices
{
    /// <summary>
    /// Works on the device's own System. The procedure ID is fixed in the constructor so it matches
    /// what BackgroundAction later waits for.
    /// </summary>
    public class LinkChildDeviceTask : TableEditorTaskBase
    {
        //-------------------------------------------------------------------------------------------------
        //  Fields
        //-------------------------------------------------------------------------------------------------

        private readonly ChildDeviceViewModel _device;
        /// <summary>
        /// Must agree with the procedure started in BackgroundAction: RemoteLink only for
        /// WakeUpOnExpander, Link for the other three modes.
        /// </summary>
        private readonly ProcedureID _procedureID;
        private readonly ChildDeviceLinkMode _linkMode;


        //-------------------------------------------------------------------------------------------------
        //  Properties from TaskBase
        //-------------------------------------------------------------------------------------------------

        public override string Title
        {
            get
            {
                // A mode outside the four cases leaves the text empty, so the title shows empty
                // parentheses.
                var mode = string.Empty;
                switch (_linkMode)
                {
                    case ChildDeviceLinkMode.SwitchOnCoordinator:
                        mode = GettextHelper.Catalog.GetString("switch on coordinator");
                        break;
                    case ChildDeviceLinkMode.WakeUpOnCoordinator:
                        mode = GettextHelper.Catalog.GetString("wake-up on coordinator");
                        break;
                    case ChildDeviceLinkMode.SwitchOnExpander:
                        mode = GettextHelper.Catalog.GetString("switch on expander");
                        break;
                    case ChildDeviceLinkMode.WakeUpOnExpander:
                        mode = GettextHelper.Catalog.GetString("wake-up on expander");
                        break;
                }
                return GettextHelper.Catalog.GetString("Linking child device ({0})...", mode);
            }
        }

        
        //-------------------------------------------------------------------------------------------------
        //  Constructors
        //-------------------------------------------------------------------------------------------------

        public LinkChildDeviceTask(ChildDeviceViewModel device, ChildDeviceLinkMode linkMode,
                                   Communication.Channels.Channel communicationChannel, IApplicationParameters applicationParams) :
            base(communicationChannel, applicationParams,
                 ConnectionMode.FailOnMissingConnection, device.System, null)
        {
            Debug.Assert(device != null);

            _device = device;
            _linkMode = linkMode;

            if (linkMode == ChildDeviceLinkMode.WakeUpOnExpander)
                _procedureID = ProcedureID.RemoteLink;
            else
                _procedureID = ProcedureID.Link;

            _dbgUtils = new DebugUtilities("LinkChildDeviceTask");
        }


        //-------------------------------------------------------------------------------------------------
        //  Methods from BackgroundTaskBase
        //-------------------------------------------------------------------------------------------------

        protected override void BackgroundAction()
        {
            var uidErrors = new List<string>();

            // Progress is reported in seven steps. Step 4 is repeated for every state change of
            // the procedure.
            TryReportProgress(1, 7, GettextHelper.Catalog.GetString("Checking identification data..."));
            CheckIdentificationData(requiredNumber: 1,
                                    checkDeviceNumber: true);
            AbortOtherProcedures();

            var system = _device.System;
            // network is the network device hosting this child. Its ExpanderNumber selects which
            // index and details tables hold the device's rows.
            var network = _dataContext.GetNetworkDevice(_device);
            var coordinator = _dataContext.GetCoordinator(system);

            // get corresponding table IDs
            TableID indexTableID = TableHelper.GetChildDeviceIndexTableID(network.ExpanderNumber);
            TableID detailsTableID = TableHelper.GetChildDeviceDetailsTableID(network.ExpanderNumber);
            // Row indices come from the device model's device number (device 1 is row 0).
            ushort indexRowIndex = DeviceModelHelper.GetLocalRowIndex_IndexTable(_device.Model);
            ushort detailsRowIndex = DeviceModelHelper.GetLocalRowIndex_DetailsTable(_device.Model);

            try
            {
                // check uniqueID before link
                bool hasUniqueID = _device.HasUniqueID;
                // The unique ID is captured before linking so it can be compared with the one read
                // back afterwards. HasUniqueID is captured too, so a device that had none skips
                // that comparison.
                string uniqueID = _device.UniqueIDString;

                // set ready for programming
                CommunicationChannel.EnterConfigurationState();

                // reprogram child device data
                TryReportProgress(2, 7, GettextHelper.Catalog.GetString("Preparing child device data..."));
                // The child tables are rewritten on the coordinator before the procedure starts,
                // and the fixed delay spaces the two remote operations.
                RewriteChildDeviceTables(coordinator);
                Task.Delay(REMOTE_OPERATION_DELAY).Wait();

                // start procedure
                TryReportProgress(3, 7, GettextHelper.Catalog.GetString("Linking child device..."));
                // Both switch modes start Link with the flag false and WakeUpOnCoordinator starts
                // Link with true. WakeUpOnExpander starts RemoteLink with true, matching
                // _procedureID.
                switch (_linkMode)
                {
                    case ChildDeviceLinkMode.SwitchOnCoordinator:
                    case ChildDeviceLinkMode.SwitchOnExpander:
                        CommunicationChannel.StartProcedure_Link(_device.ExpanderNumber.Value, _device.DeviceNumber.Value, false);
                        break;
                    case ChildDeviceLinkMode.WakeUpOnCoordinator:
                        CommunicationChannel.StartProcedure_Link(_device.ExpanderNumber.Value, _device.DeviceNumber.Value, true);
                        break;
                    case ChildDeviceLinkMode.WakeUpOnExpander:
                        CommunicationChannel.StartProcedure_RemoteLink(_device.ExpanderNumber.Value, _device.DeviceNumber.Value, true);
                        break;
                    default:
                        throw new ApplicationException(GettextHelper.Catalog.GetString("Invalid link mode"));
                }

                // wait until procedure done
                ProcedureStateData state = CommunicationChannel.WaitUntilProcedureStep(
                     _procedureID, CancellationToken, isResetAllowed: false,
                     internalStateChangedCallback: (psd) =>
                     {
                         // Each state change is shown as step 4 using the procedure's own message.
                         // In the two switch modes, the WaitLinkStarted state adds the dip-switch
                         // instruction in front of it.
                         string msg = psd.InternalMessage;
                         if (psd is ProcedureStateData_Link psdLinkState)
                         {
                             if (psdLinkState.InternalState == ProcedureInternalState_Link.WaitLinkStarted &&
                                 (_linkMode == ChildDeviceLinkMode.SwitchOnCoordinator ||
                                  _linkMode == ChildDeviceLinkMode.SwitchOnExpander))
                             {
                                 msg = GettextHelper.Catalog.GetString("Please move dip-switch to link position. {0}", msg);
                             }
                         }
                         TryReportProgress(4, 7, msg);
                     });

                // check result
                bool success = false;
                // Success and Aborted are both normal outcomes, but Aborted leaves success false,
                // so the rows are read back without updating the view model. Any other result
                // throws, which skips the read-back but still runs the finally block.
                if (state is ProcedureStateData_Link psdLink)
                {
                    if (psdLink.Result == ProcedureResult_Link.Success)
                        success = true;
                    else if (psdLink.Result == ProcedureResult_Link.Aborted)
                        success = false;
                    else
                        throw new ProcedureException_Link(psdLink.Result);
                }
                else if (state is ProcedureStateData_RemoteLink psdRemoteLink)
                {
                    if (psdRemoteLink.Result == ProcedureResult_RemoteLink.Success)
                        success = true;
                    else if (psdRemoteLink.Result == ProcedureResult_RemoteLink.Aborted)
                        success = false;
                    else
                        throw new ProcedureException_RemoteLink(psdRemoteLink.Result);
                }
                else
                {
                    // State data of any other type cannot be interpreted, so it throws.
                    throw new ApplicationException(GettextHelper.Catalog.GetString("Invalid procedure state data"));
                }

                // update data
                TryReportProgress(5, 7, GettextHelper.Catalog.GetString("Reading back child device data..."));
                // Both rows are read even when the procedure was aborted.
                var indexData = CommunicationChannel.ReadTableRow(indexTableID, indexRowIndex);
                var detailsData = CommunicationChannel.ReadTableRow(detailsTableID, detailsRowIndex);
                TryReportProgress(6, 7, GettextHelper.Catalog.GetString("Updating child device data..."));
                if (success)
                {
                    PlatformServices.Dispatcher.InvokeOnUI(() =>
                    {
                        // On the UI thread, the view model is refilled from the two rows and
                        // saved, which changes _device.UniqueIDString for the checks below.
                        _device.SetData(indexData, detailsData);
                        _dataContext.UpdateChildDevice(_device, notifyCollections: true);
                    });

                    // check that the uniqueID did not change
                    if (hasUniqueID && !_device.UniqueIDString.Equals(uniqueID))
                    {
                        // Reported only when the device had a unique ID before linking and now has
                        // a different one.
                        string msg = GettextHelper.Catalog.GetString("Linked child device with UniqueID='{0}' instead of expected '{1}'", _device.UniqueIDString, uniqueID);
                        uidErrors.Add(msg);
                    }

                    // check that the device is not duplicated
                    var devices = _dataContext.GetDevices(system);
                    // Scans every device of the system. A child device with the same unique ID but
                    // a different address adds one warning per match. _device itself matches its
                    // own unique ID but is excluded by the address test.
                    foreach (var device in devices)
                    {
                        if (DeviceIdentifierHelper.IsChildDevice(device.Identifier))
                        {
                            if (device.HasUniqueID && device.UniqueIDString.Equals(_device.UniqueIDString))
                            {
                                if (!device.Address.Equals(_device.Address))
                                {
                                    var network2 = _dataContext.GetNetworkDevice((ChildDeviceViewModel)device);
                                    string msg = GettextHelper.Catalog.GetString("Linked child device with UniqueID='{0}', same as device '{1}'", _device.UniqueIDString, device.Address);
                                    uidErrors.Add(msg);
                                }
                            }
                        }
                    }
                }
            }
            finally
            {
                // update last modification dates
                UpdateLastModifications(system, isConfigurationStateActive: true);

                // restore operating mode
                CommunicationChannel.EnterOperatingState();
            }

            // close to refresh unique IDs cache if needed
            if (uidErrors.Count > 0)
            {
                // This runs only when no exception escaped the try block, after the finally block
                // has restored operating state. The channel is closed before the warnings are
                // shown and stays open when there are none.
                CommunicationChannel.Close();

                foreach (var msg in uidErrors)
                {
                    // Each mismatch is shown as a separate warning with an empty title.
                    _dialogService.ShowWarning(msg, "");
                }
            }
        }
    }
}
