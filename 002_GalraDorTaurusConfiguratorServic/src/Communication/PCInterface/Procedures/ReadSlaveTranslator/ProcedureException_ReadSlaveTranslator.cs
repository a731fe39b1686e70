/*
 * Exception for a failed read-slave-translator procedure; it carries the result code and a
 * localized message chosen from it.
 */
using System;

using GetText;

namespace GalraDor.TaurusConfigurator.Services.Communication.PCInterface.Procedures.ReadSlaveTranslator
{
    class ProcedureException_ReadSlaveTranslator : ProcedureException
    {
        public ProcedureResult_ReadSlaveTranslator Result { get; private set; }

        /// <summary>
        /// Success and any unlisted code throw ArgumentException. This runs inside the
        /// base-constructor argument, so the ArgumentException takes the place of the exception
        /// being built, and only the four listed errors can produce one.
        /// </summary>
        private static string _GetMessage(ProcedureResult_ReadSlaveTranslator result)
        {
            switch (result)
            {
                case ProcedureResult_ReadSlaveTranslator.Error_RedundancyDisabled:
                    return GettextHelper.Catalog.GetString("Redundancy disabled");
                case ProcedureResult_ReadSlaveTranslator.Error_NotTheMaster:
                    return GettextHelper.Catalog.GetString("Device is not master");
                case ProcedureResult_ReadSlaveTranslator.Error_SlaveNoReply:
                    return GettextHelper.Catalog.GetString("No reply from slave");
                case ProcedureResult_ReadSlaveTranslator.Error_SlaveWrongIdentifier:
                    return GettextHelper.Catalog.GetString("Slave has the wrong identifier");

                case ProcedureResult_ReadSlaveTranslator.Success:
                default:
                    break;
            }

            throw new ArgumentException(GettextHelper.Catalog.GetString("Invalid result code"));
        }

        public ProcedureException_ReadSlaveTranslator(ProcedureResult_ReadSlaveTranslator result)
            :
            base(_GetMessage(result))
        {
            // Kept so that handlers can branch on the code instead of parsing the localized
            // Message.
            this.Result = result;
        }
    }
}
