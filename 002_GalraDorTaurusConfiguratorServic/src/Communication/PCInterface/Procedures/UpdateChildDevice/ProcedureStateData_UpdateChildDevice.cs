/*
 * Typed view of a child device update status answer; it turns the internal state, and on failure
 * the result code, into a progress or error message. Result and InternalState are recomputed from
 * the raw bytes on every read. InternalMessage is set once in the constructor.
 */
using GetText;

namespace GalraDor.TaurusConfigurator.Services.Communication.PCInterface.Procedures.UpdateChildDevice
{
    public class ProcedureStateData_UpdateChildDevice : ProcedureStateData
    {
        public ProcedureResult_UpdateChildDevice Result => (ProcedureResult_UpdateChildDevice)this.RawResult;
        public ProcedureInternalState_UpdateChildDevice InternalState => (ProcedureInternalState_UpdateChildDevice)this.RawInternalState;

        public ProcedureStateData_UpdateChildDevice(byte[] answerData)
            :
            base(answerData)
        {
            // Idle and any unlisted state keep the empty message from the base constructor.
            switch (this.InternalState)
            {
                case ProcedureInternalState_UpdateChildDevice.Idle:
                    break;
                case ProcedureInternalState_UpdateChildDevice.WaitingChildAlive:
                    this.InternalMessage = GettextHelper.Catalog.GetString("Waiting child device...");
                    break;
                case ProcedureInternalState_UpdateChildDevice.WaitingFirstWrite:
                    // The embedded newline puts the hint about duration on a second line wherever
                    // the message is displayed.
                    this.InternalMessage = GettextHelper.Catalog.GetString("Waiting child device response...\n(This operation could take several seconds)");
                    break;
                case ProcedureInternalState_UpdateChildDevice.WritingChildsParam:
                    this.InternalMessage = GettextHelper.Catalog.GetString("Updating child device properties...");
                    break;
                case ProcedureInternalState_UpdateChildDevice.WaitingExpProcedureEnd:
                    this.InternalMessage = GettextHelper.Catalog.GetString("Waiting expander procedure completion...\n(This operation could take several seconds)");
                    break;
                // Adds a short reason, taken from the result byte, after a prefix; e.g.
                // Failed_ExpanderNoReply gives "Update failed: no reply from expander".
                case ProcedureInternalState_UpdateChildDevice.Failed:
                    {
                        string message = GettextHelper.Catalog.GetString("Update failed: ");

                        switch (this.Result)
                        {
                            case ProcedureResult_UpdateChildDevice.Failed_DeviceNoLink:
                                message += GettextHelper.Catalog.GetString("no link");
                                break;
                            case ProcedureResult_UpdateChildDevice.Failed_DeviceNoReply:
                                message += GettextHelper.Catalog.GetString("no reply from child device");
                                break;
                            case ProcedureResult_UpdateChildDevice.Failed_ExpanderNoReply:
                                message += GettextHelper.Catalog.GetString("no reply from expander");
                                break;
                            case ProcedureResult_UpdateChildDevice.Failed_ExpanderFailed:
                                message += GettextHelper.Catalog.GetString("expander failure");
                                break;
                            default:
                                // A failed state whose result is not one of the four Failed_ codes
                                // leaves the constructor here, so InternalMessage stays empty
                                // rather than showing the bare prefix.
                                return;
                        }

                        this.InternalMessage = message;
                    }
                    break;
                case ProcedureInternalState_UpdateChildDevice.Ended:
                    this.InternalMessage = GettextHelper.Catalog.GetString("Child device properties update completed");
                    break;
            }
        }
    }
}
