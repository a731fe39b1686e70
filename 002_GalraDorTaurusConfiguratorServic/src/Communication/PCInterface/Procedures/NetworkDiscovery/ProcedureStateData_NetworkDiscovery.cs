/*
 * Decodes a network discovery status reply and builds a localized progress or failure text for it.
 * The base constructor parses the raw fields first. This constructor then parses the internal
 * state block into ProcedureInternalStateData_NetworkDiscovery and chooses a message from the
 * internal state. Countdown messages use the timer, and failure messages use the reason together
 * with the expander number or the expander bitmask.
 */
using GetText;
using System.Collections.Generic;

namespace GalraDor.TaurusConfigurator.Services.Communication.PCInterface.Procedures.NetworkDiscovery
{
    public class ProcedureStateData_NetworkDiscovery : ProcedureStateData
    {
        #region Public properties
        /// <summary>
        /// Result and InternalState reinterpret the base's raw values as network discovery enums,
        /// and undefined values are kept as numbers.
        /// </summary>
        public ProcedureResult_NetworkDiscovery Result
        {
            get { return (ProcedureResult_NetworkDiscovery)RawResult; }
        }

        public ProcedureInternalState_NetworkDiscovery InternalState
        {
            get { return (ProcedureInternalState_NetworkDiscovery)RawInternalState; }
        }

        /// <summary>
        /// Set once in the constructor from RawInternalStateData; the countdown and Failed messages
        /// read it.
        /// </summary>
        public ProcedureInternalStateData_NetworkDiscovery InternalStateData { get; private set; }
        #endregion
        #region Constructors
        public ProcedureStateData_NetworkDiscovery(byte[] answerData) : base(answerData)
        {
            // Must come before the switch, which reads the timer, reason, expander number and mask
            // from it.
            InternalStateData = new ProcedureInternalStateData_NetworkDiscovery(RawInternalStateData);

            switch (InternalState)
            {
                // States whose case is a bare break, here and below, leave InternalMessage as the
                // base constructor left it.
                case ProcedureInternalState_NetworkDiscovery.Idle:
                    break;
                // WaitForClaiming and the collection, routing and configuration stages map to
                // fixed texts with no parameters.
                case ProcedureInternalState_NetworkDiscovery.WaitForClaiming:
                    InternalMessage = GettextHelper.Catalog.GetString("Starting...");
                    break;
                case ProcedureInternalState_NetworkDiscovery.Claiming:
                    // The timer byte fills the countdown, so TimerValue 12 gives a text with 12
                    // seconds remaining; WaitingReboot is formatted the same way.
                    InternalMessage = GettextHelper.Catalog.GetString("Claiming...{0} sec remaining.",InternalStateData.TimerValue);
                    break;
                case ProcedureInternalState_NetworkDiscovery.AuditDataCollection:
                    InternalMessage = GettextHelper.Catalog.GetString("Collecting audit data...");
                    break;
                case ProcedureInternalState_NetworkDiscovery.ExpDataCollection:
                    InternalMessage = GettextHelper.Catalog.GetString("Collecting expander's data...");
                    break;
                case ProcedureInternalState_NetworkDiscovery.CalculatingRouting:
                    InternalMessage = GettextHelper.Catalog.GetString("Calculating routing...");
                    break;
                case ProcedureInternalState_NetworkDiscovery.SendingExpConfig:
                    InternalMessage = GettextHelper.Catalog.GetString("Sending configuration to expanders...");
                    break;
                case ProcedureInternalState_NetworkDiscovery.UpdatingExpChilds:
                    InternalMessage = GettextHelper.Catalog.GetString("Sending child devices data to expanders...");
                    break;
                case ProcedureInternalState_NetworkDiscovery.SendingRouting:
                    InternalMessage = GettextHelper.Catalog.GetString("Sending routing data to expanders...");
                    break;
                case ProcedureInternalState_NetworkDiscovery.WaitingReboot:
                    InternalMessage = GettextHelper.Catalog.GetString("Rebooting...{0} sec remaining.",InternalStateData.TimerValue);
                    break;
                case ProcedureInternalState_NetworkDiscovery.Failed:
                    // Starts as a generic prefix. Most reasons append a detail, but the two
                    // mask-based reasons replace the whole text, and an unlisted reason leaves
                    // just the prefix.
                    string resultDesc = GettextHelper.Catalog.GetString("Network discovery failed: ");
                    switch (InternalStateData.FailReason)
                    {
                        case ProcedureInternalStateData_NetworkDiscovery.FailureReason.ExpandersNotFound:
                            List<string> notFoundExpanders = new List<string>();
                            string notFoundExpandersRecap;
                            // Each set bit i of the 16-bit mask names expander i + 1, so mask
                            // 0x0005 has bits 0 and 2 set and lists "1, 3". A zero mask produces
                            // an empty list, and the sentence then ends with an empty name list.
                            for (int i = 0; i < 16; i++)
                            {
                                ushort bit = (ushort)((InternalStateData.ExpandersMask >> i) & 1);
                                if (bit != 0)
                                {
                                    var index = (i + 1).ToString();
                                    notFoundExpanders.Add(index);
                                }
                            }
                            notFoundExpandersRecap = string.Join(", ", notFoundExpanders);
                            // Replaces the prefix instead of appending to it.
                            resultDesc = GettextHelper.Catalog.GetString("Network discovery failed. One or more expanders not found: {0}.",notFoundExpandersRecap);
                            break;
                        case ProcedureInternalStateData_NetworkDiscovery.FailureReason.NoReplyToGetData:
                            List<string> noGetDataExpanders = new List<string>();
                            string noGetDataExpandersRecap;
                            // Same bit-to-number decoding as above, here for expanders that did
                            // not answer the get-data request.
                            for (int i = 0; i < 16; i++)
                            {
                                ushort bit = (ushort)((InternalStateData.ExpandersMask >> i) & 1);
                                if (bit != 0)
                                {
                                    var index = (i + 1).ToString();
                                    noGetDataExpanders.Add(index);
                                }
                            }
                            noGetDataExpandersRecap = string.Join(", ", noGetDataExpanders);
                            resultDesc = GettextHelper.Catalog.GetString("Network discovery failed. No reply to get data message from one or more expanders: {0}.",noGetDataExpandersRecap);
                            break;
                        case ProcedureInternalStateData_NetworkDiscovery.FailureReason.NoReplyToSendRouting:
                            // From this case on, the raw ExpanderNumber byte is inserted as is,
                            // without the +1 that the mask decoding applies.
                            resultDesc += GettextHelper.Catalog.GetString("no write done from expander #{0}.", InternalStateData.ExpanderNumber);
                            break;
                        case ProcedureInternalStateData_NetworkDiscovery.FailureReason.CannotCalculateRouting:
                            resultDesc += GettextHelper.Catalog.GetString("cannot calculate routing for expander #{0}",InternalStateData.ExpanderNumber);
                            break;
                        case ProcedureInternalStateData_NetworkDiscovery.FailureReason.CannotCalculate2ndPath:
                            resultDesc += GettextHelper.Catalog.GetString("cannot calculate 2nd path for expander #{0}.",InternalStateData.ExpanderNumber);
                            break;
                        case ProcedureInternalStateData_NetworkDiscovery.FailureReason.NoReplyToExpGetData:
                            resultDesc += GettextHelper.Catalog.GetString("no expander data reply from expander #{0}.",InternalStateData.ExpanderNumber);
                            break;
                        case ProcedureInternalStateData_NetworkDiscovery.FailureReason.NoReplyToWriteConfig:
                            resultDesc += GettextHelper.Catalog.GetString("no write configuration reply from expander #{0}.",InternalStateData.ExpanderNumber);
                            break;
                        case ProcedureInternalStateData_NetworkDiscovery.FailureReason.NoExpanders:
                            // NoExpanders and Aborted append fixed text with no numbers.
                            resultDesc += GettextHelper.Catalog.GetString("no expanders.");
                            break;
                        case ProcedureInternalStateData_NetworkDiscovery.FailureReason.Aborted:
                            resultDesc += GettextHelper.Catalog.GetString("aborted.");
                            break;
                    }
                    // Reached only in the Failed state and stores whichever text the reason branch
                    // produced.
                    InternalMessage = resultDesc;
                    break;
                case ProcedureInternalState_NetworkDiscovery.WaitingSystemData:
                    break;
                case ProcedureInternalState_NetworkDiscovery.SystemAssigned:
                    break;
                // WaitingPC is the only state after Failed in this switch that sets a message; its
                // braces only scope the case.
                case ProcedureInternalState_NetworkDiscovery.WaitingPC:
                    {
                        InternalMessage = GettextHelper.Catalog.GetString("Waiting PC...");
                        break;
                    }
                case ProcedureInternalState_NetworkDiscovery.Ended:
                    break;
            }
        }
        #endregion
    }
}
