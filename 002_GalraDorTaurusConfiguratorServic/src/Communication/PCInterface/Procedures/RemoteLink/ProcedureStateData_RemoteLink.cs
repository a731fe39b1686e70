/*
 * Typed view of a remote link status answer; it also fills InternalMessage from the internal
 * state.
 */
using GetText;

namespace GalraDor.TaurusConfigurator.Services.Communication.PCInterface.Procedures.RemoteLink
{
    public class ProcedureStateData_RemoteLink : ProcedureStateData
    {
        /// <summary>
        /// Both properties cast the raw bytes on every read; a byte that matches no member still
        /// casts without error.
        /// </summary>
        public ProcedureResult_RemoteLink Result => (ProcedureResult_RemoteLink)this.RawResult;
        public ProcedureInternalState_RemoteLink InternalState => (ProcedureInternalState_RemoteLink)this.RawInternalState;

        public ProcedureStateData_RemoteLink(byte[] answerData)
            :
            base(answerData)
        {
            // Idle and any unlisted state leave the empty message set by the base constructor.
            switch (this.InternalState)
            {
                case ProcedureInternalState_RemoteLink.Idle:
                    break;
                case ProcedureInternalState_RemoteLink.WaitingExpProcedureEnd:
                    this.InternalMessage = GettextHelper.Catalog.GetString("Waiting procedure completion on expander...");
                    break;
                case ProcedureInternalState_RemoteLink.Terminated:
                    this.InternalMessage = GettextHelper.Catalog.GetString("Terminated");
                    break;
            }
        }
    }
}
