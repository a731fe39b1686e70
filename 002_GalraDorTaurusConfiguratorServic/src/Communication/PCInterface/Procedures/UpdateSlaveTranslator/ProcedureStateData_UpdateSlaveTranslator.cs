/*
 * Typed view of a slave translator update status answer; it fills InternalMessage from the
 * internal state. Progress states get a fixed text. The Ended state reports either completion or a
 * failure reason chosen from the result code. Result and InternalState are cast from the raw bytes
 * on each read.
 */
using GetText;

namespace GalraDor.TaurusConfigurator.Services.Communication.PCInterface.Procedures.UpdateSlaveTranslator
{
    public class ProcedureStateData_UpdateSlaveTranslator : ProcedureStateData
    {
        public ProcedureResult_UpdateSlaveTranslator Result => (ProcedureResult_UpdateSlaveTranslator)this.RawResult;
        public ProcedureInternalState_UpdateSlaveTranslator InternalState => (ProcedureInternalState_UpdateSlaveTranslator)this.RawInternalState;

        public ProcedureStateData_UpdateSlaveTranslator(byte[] answerData)
            :
            base(answerData)
        {
            // Idle and any unlisted state leave the empty message from the base constructor.
            switch (this.InternalState)
            {
                case ProcedureInternalState_UpdateSlaveTranslator.Idle:
                    break;
                case ProcedureInternalState_UpdateSlaveTranslator.WaitingSlave:
                    this.InternalMessage = GettextHelper.Catalog.GetString("Waiting slave...");
                    break;
                case ProcedureInternalState_UpdateSlaveTranslator.Erasing:
                    this.InternalMessage = GettextHelper.Catalog.GetString("Erasing slave properties...");
                    break;
                case ProcedureInternalState_UpdateSlaveTranslator.WritingSlave:
                    this.InternalMessage = GettextHelper.Catalog.GetString("Writing slave properties...");
                    break;
                // There is no separate failed state here: Ended covers both outcomes, and the
                // result byte decides which text is shown.
                case ProcedureInternalState_UpdateSlaveTranslator.Ended:
                    {
                        string message = string.Empty;

                        if (this.Result == ProcedureResult_UpdateSlaveTranslator.Success)
                        {
                            message = GettextHelper.Catalog.GetString("Slave properties update completed");
                        }
                        else
                        {
                            // A result that is neither Success nor one of the five listed errors
                            // matches no case below, so the message stays as the bare prefix
                            // "Update failed: ".
                            message = GettextHelper.Catalog.GetString("Update failed: ");

                            // For example, Error_NotTheSlave yields "Update failed: Device is not
                            // slave".
                            switch (this.Result)
                            {
                                case ProcedureResult_UpdateSlaveTranslator.Error_RedundancyDisabled:
                                    message += GettextHelper.Catalog.GetString("Redundancy disabled");
                                    break;
                                case ProcedureResult_UpdateSlaveTranslator.Error_NotTheMaster:
                                    message += GettextHelper.Catalog.GetString("Device is not master");
                                    break;
                                case ProcedureResult_UpdateSlaveTranslator.Error_SlaveNoReply:
                                    message += GettextHelper.Catalog.GetString("No reply from slave");
                                    break;
                                case ProcedureResult_UpdateSlaveTranslator.Error_SlaveWrongIdentifier:
                                    message += GettextHelper.Catalog.GetString("Slave has the wrong identifier");
                                    break;
                                case ProcedureResult_UpdateSlaveTranslator.Error_NotTheSlave:
                                    message += GettextHelper.Catalog.GetString("Device is not slave");
                                    break;
                            }
                        }

                        this.InternalMessage = message;
                    }
                    break;
            }
        }
    }
}
