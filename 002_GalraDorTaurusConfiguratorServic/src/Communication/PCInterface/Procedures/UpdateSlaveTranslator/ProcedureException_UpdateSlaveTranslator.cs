/*
 * Exception for a failed slave translator update; it carries the result code and a localized
 * message for the five error results.
 */
using System;

using GetText;

namespace GalraDor.TaurusConfigurator.Services.Communication.PCInterface.Procedures.UpdateSlaveTranslator
{
    class ProcedureException_UpdateSlaveTranslator : ProcedureException
    {
        public ProcedureResult_UpdateSlaveTranslator Result { get; private set; }

        /// <summary>
        /// Success and unknown codes throw ArgumentException from the base-constructor argument, so
        /// this exception exists only for the five errors; their texts match those that
        /// ProcedureStateData_UpdateSlaveTranslator puts after its failure prefix.
        /// </summary>
        private static string _GetMessage(ProcedureResult_UpdateSlaveTranslator result)
        {
            switch (result)
            {
                case ProcedureResult_UpdateSlaveTranslator.Error_RedundancyDisabled:
                    return GettextHelper.Catalog.GetString("Redundancy disabled");
                case ProcedureResult_UpdateSlaveTranslator.Error_NotTheMaster:
                    return GettextHelper.Catalog.GetString("Device is not master");
                case ProcedureResult_UpdateSlaveTranslator.Error_SlaveNoReply:
                    return GettextHelper.Catalog.GetString("No reply from slave");
                case ProcedureResult_UpdateSlaveTranslator.Error_SlaveWrongIdentifier:
                    return GettextHelper.Catalog.GetString("Slave has the wrong identifier");
                case ProcedureResult_UpdateSlaveTranslator.Error_NotTheSlave:
                    return GettextHelper.Catalog.GetString("Device is not slave");

                case ProcedureResult_UpdateSlaveTranslator.Success:
                default:
                    break;
            }

            throw new ArgumentException(GettextHelper.Catalog.GetString("Invalid result code"));
        }

        public ProcedureException_UpdateSlaveTranslator(ProcedureResult_UpdateSlaveTranslator result)
            :
            base(_GetMessage(result))
        {
            // Exposed so that callers can switch on the code instead of on localized text, which
            // changes with the catalog language.
            this.Result = result;
        }
    }
}
