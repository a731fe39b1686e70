/*
 * Decodes a read-slave procedure status reply and sets a localized message. While the slave is
 * pending it shows a waiting text, and on Ended it shows a completion or failure text chosen from
 * the result code.
 */
using GetText;

namespace GalraDor.TaurusConfigurator.Services.Communication.PCInterface.Procedures.ReadSlaveTranslator
{
    public class ProcedureStateData_ReadSlaveTranslator : ProcedureStateData
    {
        #region Public properties
        /// <summary>
        /// Result and InternalState reinterpret the base's raw values as this procedure's enums,
        /// and undefined values are kept as numbers.
        /// </summary>
        public ProcedureResult_ReadSlaveTranslator Result
        {
            get { return (ProcedureResult_ReadSlaveTranslator)RawResult; }
        }

        public ProcedureInternalState_ReadSlaveTranslator InternalState
        {
            get { return (ProcedureInternalState_ReadSlaveTranslator)RawInternalState; }
        }

        public ProcedureInternalStateData_ReadSlaveTranslator InternalStateData { get; private set; }
        #endregion
        #region Constructors
        public ProcedureStateData_ReadSlaveTranslator(byte[] answerData) : base(answerData)
        {
            InternalStateData = new ProcedureInternalStateData_ReadSlaveTranslator(RawInternalStateData);

            switch (InternalState)
            {
                // Idle and any unlisted state leave InternalMessage as the base constructor set
                // it.
                case ProcedureInternalState_ReadSlaveTranslator.Idle:
                    break;
                case ProcedureInternalState_ReadSlaveTranslator.WaitingSlave:
                    InternalMessage = GettextHelper.Catalog.GetString("Waiting slave...");
                    break;
                // The result code is interpreted only once the procedure has Ended; in
                // WaitingSlave it is not read.
                case ProcedureInternalState_ReadSlaveTranslator.Ended:
                    string resultDesc = string.Empty;
                    // Success gives the completion text, and any other result starts from a
                    // failure prefix.
                    if (Result == ProcedureResult_ReadSlaveTranslator.Success)
                    {
                        resultDesc = GettextHelper.Catalog.GetString("Slave properties read completed");
                    }
                    else
                    {
                        resultDesc = GettextHelper.Catalog.GetString("Read failed: ");
                        // The four known errors append their reason, while a failure code without
                        // a case leaves only the read-failed prefix.
                        switch (Result)
                        {
                            case ProcedureResult_ReadSlaveTranslator.Error_RedundancyDisabled:
                                resultDesc += (GettextHelper.Catalog.GetString("Redundancy disabled"));
                                break;
                            case ProcedureResult_ReadSlaveTranslator.Error_NotTheMaster:
                                resultDesc += (GettextHelper.Catalog.GetString("Device is not master"));
                                break;
                            case ProcedureResult_ReadSlaveTranslator.Error_SlaveNoReply:
                                resultDesc += (GettextHelper.Catalog.GetString("No reply from slave"));
                                break;
                            case ProcedureResult_ReadSlaveTranslator.Error_SlaveWrongIdentifier:
                                resultDesc += (GettextHelper.Catalog.GetString("Slave has the wrong identifier"));
                                break;
                        }
                    }
                    // Set in both outcomes, so an Ended state always carries a message.
                    InternalMessage = resultDesc;
                    break;
            }
        }
        #endregion
    }
}
