/*
 * Decodes a link procedure's status reply through the base class and attaches a localized progress
 * text for the reported internal state.
 */
using GetText;
using System.Text;

namespace GalraDor.TaurusConfigurator.Services.Communication.PCInterface.Procedures.Link
{
    public class ProcedureStateData_Link : ProcedureStateData
    {
        #region Public properties
        /// <summary>
        /// Both properties reinterpret the base's raw values as link enums, and values outside the
        /// enums pass through unchanged.
        /// </summary>
        public ProcedureResult_Link Result
        {
            get { return (ProcedureResult_Link)RawResult; }
        }

        public ProcedureInternalState_Link InternalState
        {
            get { return (ProcedureInternalState_Link)RawInternalState; }
        }
        #endregion
        #region Constructors
        /// <summary>
        /// Internal, so only this assembly builds these from answer data. The base constructor
        /// parses the data before the switch reads InternalState.
        /// </summary>
        internal ProcedureStateData_Link(byte[] answerData) : base(answerData)
        {
            switch (InternalState)
            {
                // Idle and any unlisted state leave InternalMessage as the base constructor set
                // it.
                case ProcedureInternalState_Link.Idle:
                    break;
                case ProcedureInternalState_Link.WaitLinkStarted:
                    InternalMessage = GettextHelper.Catalog.GetString("Waiting child device...");
                    break;
                case ProcedureInternalState_Link.AccessDeviceData_WaitDeviceAnswer:
                    InternalMessage = GettextHelper.Catalog.GetString("Sending link parameters...");
                    break;
                case ProcedureInternalState_Link.WaitLinkTerminated:
                    InternalMessage = GettextHelper.Catalog.GetString("Waiting child device communication on target channels...");
                    break;
                // Remote write and remote delete report the same programming message.
                case ProcedureInternalState_Link.WaitRemoteWrite:
                case ProcedureInternalState_Link.WaitRemoteDelete:
                    InternalMessage = GettextHelper.Catalog.GetString("Programming expander...");
                    break;
                case ProcedureInternalState_Link.Terminated:
                    InternalMessage = GettextHelper.Catalog.GetString("Terminated");
                    break;
            }
        }
        #endregion
    }
}
